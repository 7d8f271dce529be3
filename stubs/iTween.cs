// A small working replacement for the iTween tweening plug-in, written from the scripts' calls: a
// tween is a component on the tweened object, driven frame by frame by its Update. It honours
// time, delay, easetype, looptype and name, sends "onupdate" (ValueTo) with each value and
// "oncomplete" at its end, by SendMessage to "onupdatetarget"/"oncompletetarget" or the tweened object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only seven of iTween's ease curves exist here, and "easetype" must be given as one of these
    /// enum values, where iTween also accepts the curve's name as a string.
    /// </summary>
    public enum EaseType { linear, easeInCubic, easeInExpo, easeOutExpo, easeInCirc, easeOutSine, easeOutBounce }
    public enum LoopType { none, loop, pingPong }

    Dictionary<string, object> args;
    Action<float> apply;
    float time, delay, elapsed;
    bool backwards, stopped;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        // A trailing unpaired argument is silently dropped here; iTween's own Hash logs an error
        // and returns null when the count is odd.
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    static iTween Launch(GameObject target, Hashtable hash)
    {
        var args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry entry in hash) args[(string)entry.Key] = entry.Value;
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        // Only time, delay, easetype, looptype, name and the callback keys are read; iTween
        // options such as speed, islocal or ignoretimescale have no effect here.
        tween.time = Math.Max(Number(args, "time", 1f), 0.0001f);
        tween.delay = Number(args, "delay", 0f);
        return tween;
    }

    static float Number(Dictionary<string, object> args, string key, float value)
    {
        return args.TryGetValue(key, out object v) ? Convert.ToSingle(v) : value;
    }

    public static void ValueTo(GameObject target, Hashtable hash)
    {
        iTween tween = Launch(target, hash);
        object from = tween.args["from"], to = tween.args["to"];
        tween.apply = p =>
        {
            object value;
            if (from is float) value = (float)from + ((float)to - (float)from) * p;
            else if (from is Vector2) value = (Vector2)from + ((Vector2)to - (Vector2)from) * p;
            else value = (Vector3)from + ((Vector3)to - (Vector3)from) * p;
            tween.Send("onupdate", value);
        };
    }

    static void Scale(GameObject target, Hashtable hash, Vector3 from, Vector3 to)
    {
        target.transform.localScale = from;
        Launch(target, hash).apply = p => target.transform.localScale = from + (to - from) * p;
    }

    public static void ScaleTo(GameObject target, Hashtable hash)
    {
        Scale(target, hash, target.transform.localScale, (Vector3)hash["scale"]);
    }

    public static void ScaleFrom(GameObject target, Hashtable hash)
    {
        Scale(target, hash, (Vector3)hash["scale"], target.transform.localScale);
    }

    public static void ScaleFrom(GameObject target, Vector3 scale, float time)
    {
        ScaleFrom(target, Hash("scale", scale, "time", time));
    }

    public static void MoveFrom(GameObject target, Hashtable hash)
    {
        Vector3 to = target.transform.position, from = (Vector3)hash["position"];
        target.transform.position = from;
        Launch(target, hash).apply = p => target.transform.position = from + (to - from) * p;
    }

    public static void MoveFrom(GameObject target, Vector3 position, float time)
    {
        MoveFrom(target, Hash("position", position, "time", time));
    }

    /// <summary>The alpha of the object's SpriteRenderer.</summary>
    public static void FadeTo(GameObject target, Hashtable hash)
    {
        // Only this object's own SpriteRenderer alpha changes, whereas iTween's FadeTo also fades
        // the children by default.
        SpriteRenderer renderer = target.GetComponent<SpriteRenderer>();
        float from = renderer.color.a, to = Convert.ToSingle(hash["alpha"]);
        Launch(target, hash).apply = p =>
        {
            Color c = renderer.color;
            renderer.color = new Color(c.r, c.g, c.b, from + (to - from) * p);
        };
    }

    /// <summary>"z" counts whole turns.</summary>
    public static void RotateBy(GameObject target, Hashtable hash)
    {
        Vector3 from = target.transform.localEulerAngles;
        float turns = Convert.ToSingle(hash["z"]);
        Launch(target, hash).apply = p => target.transform.localEulerAngles = new Vector3(from.x, from.y, from.z + 360f * turns * p);
    }

    public static void StopByName(string name)
    {
        foreach (iTween tween in Engine.components.OfType<iTween>().Where(t => t.Named(name)).ToList()) tween.Stop();
    }

    public static void StopByName(GameObject target, string name)
    {
        foreach (iTween tween in target.GetComponents<iTween>().Where(t => t.Named(name))) tween.Stop();
    }

    bool Named(string name)
    {
        return !stopped && args.TryGetValue("name", out object n) && (string)n == name;
    }

    void Stop()
    {
        stopped = true;
        Destroy(this);
    }

    void Send(string key, object value = null)
    {
        if (!args.TryGetValue(key, out object method)) return;
        GameObject target = args.TryGetValue(key + "target", out object t) ? (GameObject)t : gameObject;
        target.SendMessage((string)method, value);
    }

    void Update()
    {
        if (stopped) return;
        if (delay > 0)
        {
            delay -= Time.deltaTime;
            return;
        }
        elapsed += Time.deltaTime;
        float p = Math.Min(elapsed / time, 1f);
        apply(Ease(backwards ? 1f - p : p));
        if (p < 1f) return;
        // A "looptype" given as a string fails this cast, while iTween also accepts the name.
        LoopType loop = args.TryGetValue("looptype", out object l) ? (LoopType)l : LoopType.none;
        if (loop == LoopType.none) Stop();
        elapsed = 0;
        if (loop == LoopType.pingPong) backwards = !backwards;
        Send("oncomplete");
    }

    float Ease(float p)
    {
        EaseType ease = args.TryGetValue("easetype", out object e) ? (EaseType)e : EaseType.easeOutExpo;
        switch (ease)
        {
            case EaseType.linear: return p;
            case EaseType.easeInCubic: return p * p * p;
            case EaseType.easeInExpo: return p == 0 ? 0 : (float)Math.Pow(2, 10 * (p - 1));
            case EaseType.easeOutExpo: return p == 1 ? 1 : 1 - (float)Math.Pow(2, -10 * p);
            case EaseType.easeInCirc: return 1 - (float)Math.Sqrt(1 - p * p);
            case EaseType.easeOutSine: return (float)Math.Sin(p * Math.PI / 2);
            default: return Bounce(p);
        }
    }

    static float Bounce(float p)
    {
        if (p < 1 / 2.75f) return 7.5625f * p * p;
        if (p < 2 / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + .75f; }
        if (p < 2.5 / 2.75) { p -= 2.25f / 2.75f; return 7.5625f * p * p + .9375f; }
        p -= 2.625f / 2.75f;
        return 7.5625f * p * p + .984375f;
    }
}
