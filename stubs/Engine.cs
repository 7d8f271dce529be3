// Stand-in for the Unity engine's player loop: scene loading, Awake/Start/Update, coroutines,
// Invoke, deferred Destroy and Instantiate's copy of serialized fields. The host builds each scene
// in code (AddScene) and drives it frame by frame (Frame), 60 frames a game second.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static long counter;
        internal static long NextOrder() { return ++counter; }

        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static string pendingScene;
        static AsyncOperation pendingOperation;
        static bool loading;

        public static int frameCount { get; private set; }
        public static int scenesLoaded { get; private set; }
        public static string sceneName { get; private set; }
        /// <summary>Exceptions thrown by the scripts; the engine logs them and goes on, as Unity does.</summary>
        public static int exceptions;

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
        }

        public static void AddScene(string name, Action builder) { scenes[name] = builder; }

        /// <summary>False for prefabs, their children and destroyed objects.</summary>
        public static bool InScene(GameObject go) { return go.inScene; }

        /// <summary>An asset that scenes hand to Instantiate: not in the scene, never awoken.</summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name) { prefab = true };
        }

        internal static AsyncOperation Load(string name)
        {
            var operation = new AsyncOperation();
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return operation;
            }
            pendingScene = name;
            pendingOperation = operation;
            return operation;
        }

        /// <summary>Loads a scene at once, as the player does with the first scene.</summary>
        public static void LoadNow(string name)
        {
            Load(name);
            EndOfFrame();
        }

        /// <summary>Destroys every object, DontDestroyOnLoad ones too, and forgets pending work.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) DestroyNow(go);
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingScene = null;
            sceneName = null;
            exceptions = 0;
            Input.EndFrame();
            Application.quitRequested = false;
        }

        /// <summary>
        /// A frame here runs only Start, Update, coroutines and Invoke; unlike Unity, there is no
        /// FixedUpdate, LateUpdate, OnEnable or OnGUI call.
        /// </summary>
        public static void Frame()
        {
            frameCount++;
            List<Component> live = components.Where(Running).ToList();
            foreach (Component c in live)
            {
                if (c.started || !Running(c)) continue;
                c.started = true;
                CallByName(c, "Start");
            }
            foreach (Component c in live)
            {
                if (c.started && Running(c)) CallByName(c, "Update");
            }
            foreach (Coroutine co in coroutines.ToList()) co.Resume();
            foreach (Invocation inv in invokes.ToList())
            {
                if (inv.owner.destroyed) invokes.Remove(inv);
                else if (Time.time + 0.0001f >= inv.at)
                {
                    invokes.Remove(inv);
                    MethodInfo m = FindMethod(inv.owner.GetType(), inv.method);
                    if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                    else Call(inv.owner, m, new object[0]);
                }
            }
            EndOfFrame();
            Input.EndFrame();
        }

        static bool Running(Component c)
        {
            return c is MonoBehaviour mb && !c.destroyed && c.awoken && mb.enabled && c.gameObject.activeInHierarchy;
        }

        static void EndOfFrame()
        {
            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            if (pendingScene == null) return;
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.persistent).ToList()) DestroyNow(go);
            loading = true;
            try { scenes[name](); }
            finally { loading = false; }
            sceneName = name;
            scenesLoaded++;
            foreach (Component c in components.ToList()) Awake(c);
            pendingOperation.isDone = true;
        }

        /// <summary>
        /// Scripts get no OnDisable or OnDestroy call when their object or component is removed
        /// here, while Unity calls both.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components) { c.destroyed = true; components.Remove(c); }
                go.transform.SetParent(null);
                objects.Remove(go);
                go.destroyed = true;
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                components.Remove(c);
            }
        }

        internal static void Awake(Component c)
        {
            if (c.awoken || loading || c.destroyed || !c.gameObject.inScene || !c.gameObject.activeInHierarchy) return;
            c.awoken = true;
            CallByName(c, "Awake");
        }

        /// <summary>A method of that name, private ones and those of base classes too.</summary>
        public static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            }
            methods[key] = found;
            return found;
        }

        static void CallByName(Component c, string name)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m != null && m.GetParameters().Length == 0) Call(c, m, new object[0]);
        }

        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public class AsyncOperation : YieldInstruction
    {
        bool done;
        public virtual bool isDone { get { return done; } internal set { done = value; } }
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        object waitingOn;
        int yieldFrame;
        float until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Step()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { Stop(); return; }
            waitingOn = routine.Current;
            yieldFrame = Engine.frameCount;
            if (waitingOn is WaitForSeconds wait) until = Time.time + wait.seconds;
        }

        internal void Stop()
        {
            done = true;
            Engine.coroutines.Remove(this);
        }

        // Stops with its object; resumes once what it waits on is over, never in the frame it yielded.
        internal void Resume()
        {
            if (done) return;
            if (owner.destroyed) { Stop(); return; }
            if (Engine.frameCount <= yieldFrame) return;
            bool ready = true;
            if (waitingOn is WaitForSeconds) ready = Time.time + 0.0001f >= until;
            else if (waitingOn is WaitUntil condition) ready = condition.predicate();
            else if (waitingOn is AsyncOperation operation) ready = operation.isDone;
            else if (waitingOn is Coroutine other) ready = other.done;
            if (ready) Step();
        }
    }

    // What Unity's serializer copies into an Instantiate clone, and the events it creates.
    static class Serializer
    {
        /// <summary>
        /// Public readonly fields are also picked up here, while Unity never serializes readonly
        /// fields.
        /// </summary>
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if ((f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute))) || f.IsDefined(typeof(SerializeField))) yield return f;
                }
            }
        }

        internal static void NewEvents(Component c)
        {
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType) && f.GetValue(c) == null)
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }

        internal static void CopyFields(Component source, Component clone, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(source.GetType()))
            {
                if (Copy(f.FieldType, f.GetValue(source), map, out object value)) f.SetValue(clone, value);
            }
        }

        /// <summary>
        /// Unlike Unity, a UnityEvent field in the clone gets a new empty event, so listeners set
        /// in the Inspector are not copied. A field of any other class or struct, such as a
        /// [Serializable] class, keeps the clone's own initial value, where Unity would copy it.
        /// </summary>
        static bool Copy(Type t, object value, Dictionary<Object, Object> map, out object result)
        {
            result = value;
            if (typeof(Events.UnityEventBase).IsAssignableFrom(t)) { result = Activator.CreateInstance(t); return true; }
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color)) return true;
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (value != null && map.TryGetValue((Object)value, out Object inClone)) result = inClone;
                return true;
            }
            if (value == null) return false;
            Type element = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (element == null) return false;
            var items = new List<object>();
            foreach (object item in (IEnumerable)value)
            {
                if (!Copy(element, item, map, out object copied)) return false;
                items.Add(copied);
            }
            if (t.IsArray)
            {
                Array array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                result = array;
            }
            else
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in items) list.Add(item);
                result = list;
            }
            return true;
        }
    }
}
