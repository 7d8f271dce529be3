// The host's part, played by this console program: it starts the game at Home, then reads typed
// commands, one a line, each followed by at least one frame (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Example
{
    public static class Host
    {
        public static void Main()
        {
            Start("Home");
            string line;
            while (!Application.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                Execute(line);
            }
        }

        /// <summary>Builds the named scene as the player starts its first one, and runs a frame.</summary>
        public static void Start(string scene)
        {
            SceneBuilders.Register();
            Engine.LoadNow(scene);
            Frames();
        }

        // Runs a frame; a scene loaded in a frame gets its first frame too, so its Start has run.
        static void Frames()
        {
            for (int loaded = -1; loaded != Engine.scenesLoaded;)
            {
                loaded = Engine.scenesLoaded;
                Engine.Frame();
            }
        }

        public static void Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
            string command = words.Length > 0 ? words[0] : "";
            string name = words.Length > 1 ? words[1] : null;
            GameObject target = name == null ? null : Find(name);
            if (command == "wait")
            {
                double.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds);
                for (int i = 1; i < Math.Round(seconds * 60); i++) Engine.Frame();
            }
            else if (command != "click" && command != "tap" && command != "send" && command != "show") Console.WriteLine("unknown command: " + command);
            else if (target == null && (name != null || command != "show")) Console.WriteLine("no active object " + name);
            else if (command == "show") Console.Write(Show(target));
            else if (command == "click") Click(target);
            else if (command == "tap")
            {
                Input.Press(target.transform.position);
                Engine.Frame();
                Input.Release();
            }
            else Send(target, words.Length > 2 ? words[2] : "", words.Length > 3 ? words[3] : null);
            Frames();
        }

        static void Click(GameObject target)
        {
            Button button = target.GetComponent<Button>();
            if (button == null) Console.WriteLine("no button " + target.name);
            else if (button.interactable)
            {
                try { button.onClick.Invoke(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        // What an editor-bound event does: the argument goes as a string, or as an int where the method takes one.
        static void Send(GameObject target, string method, string arg)
        {
            object value = arg;
            foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = Engine.FindMethod(mb.GetType(), method);
                ParameterInfo[] parameters = m == null ? new ParameterInfo[0] : m.GetParameters();
                if (arg != null && parameters.Length == 1 && parameters[0].ParameterType == typeof(int)) value = int.Parse(arg);
            }
            target.SendMessage(method, value);
        }

        /// <summary>The active objects in scene order: roots in creation order, each followed by its children.</summary>
        public static IEnumerable<GameObject> Active(GameObject root = null)
        {
            IEnumerable<GameObject> roots = root != null ? new[] { root } : Engine.objects.Where(o => o.transform.parent == null && o.activeSelf && Engine.InScene(o));
            foreach (GameObject go in roots)
            {
                yield return go;
                foreach (Transform child in go.transform)
                {
                    if (!child.gameObject.activeSelf) continue;
                    foreach (GameObject below in Active(child.gameObject)) yield return below;
                }
            }
        }

        /// <summary>NAME, or NAME#2 for the second active object of that name.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('#');
            int index = parts.Length > 1 ? int.Parse(parts[1]) - 1 : 0;
            return Active().Where(o => o.name == parts[0]).Skip(index).FirstOrDefault();
        }

        public static string Show(GameObject root)
        {
            var text = new StringBuilder();
            foreach (GameObject go in Active(root))
            {
                int depth = 0;
                for (Transform t = go.transform; t.parent != null && t != root?.transform; t = t.parent) depth++;
                text.Append(new string(' ', 2 * depth)).Append(go.name).Append(Describe(go)).Append('\n');
            }
            return text.ToString();
        }

        /// <summary>What an object shows: its text, button, sprite and alpha, animator values, playing clip.</summary>
        public static string Describe(GameObject go)
        {
            var parts = new List<string>();
            Text label = go.GetComponent<Text>();
            TextMeshProUGUI tmp = go.GetComponent<TextMeshProUGUI>();
            if (label != null || tmp != null) parts.Add("\"" + (label != null ? label.text : tmp.text) + "\"");
            Selectable selectable = go.GetComponent<Selectable>();
            if (selectable is Button) parts.Add("button");
            if (selectable != null && !selectable.interactable) parts.Add("disabled");
            Image image = go.GetComponent<Image>();
            SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
            Sprite sprite = image != null ? image.sprite : renderer?.sprite;
            float alpha = image != null ? image.color.a : renderer != null ? renderer.color.a : 1;
            if (sprite != null) parts.Add("sprite " + sprite.name);
            if (alpha < 1) parts.Add("alpha " + alpha.ToString("0.##", CultureInfo.InvariantCulture));
            Animator animator = go.GetComponent<Animator>();
            if (animator != null) parts.AddRange(animator.parameters.Select(p => p.Key + "=" + p.Value));
            AudioSource source = go.GetComponent<AudioSource>();
            if (source != null && source.isPlaying) parts.Add("playing " + source.clip.name);
            return parts.Count == 0 ? "" : " " + string.Join(" ", parts);
        }
    }
}
