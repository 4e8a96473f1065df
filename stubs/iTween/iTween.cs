// Stand-in for the iTween tween library (library not available here): a component on the target that tweens position, rotation, scale or a value over frames.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A tween component that the static launchers add to the target. Update waits out the delay, reads
/// both ends in Begin, applies eased values each frame, then destroys itself and sends oncomplete.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, easeInOutSine, easeOutExpo, easeInBack, easeOutBounce }

    // "move", "rotate", "scale" or "value"; method "to" or "from".
    public string type;
    public string method;
    public Hashtable tweenArguments;
    public float time = 1f;
    public float delay;
    public EaseType easeType = EaseType.easeOutExpo;
    public bool isLocal;
    public bool isRunning;
    public float runningTime;

    bool stopped;
    Vector3 startV, endV;
    float startF, endF;

    // ---- launching ----
    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0) { Debug.LogError("Tween Error: Hash requires an even number of arguments!"); return null; }
        for (int i = 0; i < args.Length; i += 2) h.Add(args[i], args[i + 1]);
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, "move", "from"); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", "to"); }
    public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, args, "rotate", "from"); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }
    public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, "scale", "from"); }
    public static void ScaleFrom(GameObject target, Vector3 scale, float time) { ScaleFrom(target, Hash("scale", scale, "time", time)); }

    // Needs "from", "to" (numbers) and "onupdate", which receives each value.
    public static void ValueTo(GameObject target, Hashtable args)
    {
        if (args == null || !args.Contains("onupdate") || !args.Contains("from") || !args.Contains("to"))
        {
            Debug.LogError("iTween Error: ValueTo() requires an 'onupdate' callback function and a 'from' and 'to' property.");
            return;
        }
        Launch(target, args, "value", "to");
    }

    // Stops every tween on that object (not its children).
    public static void Stop(GameObject target)
    {
        if (target == null) return;
        foreach (iTween t in target.GetComponents<iTween>()) t.Dispose();
    }

    static void Launch(GameObject target, Hashtable args, string type, string method)
    {
        if (target == null) return;
        var clean = new Hashtable();
        if (args != null)
            foreach (DictionaryEntry e in args)
                clean[e.Key] = e.Value is int || e.Value is double || e.Value is long ? Convert.ToSingle(e.Value) : e.Value;
        // Unlike the library, whose ValueTo also tweens vectors, colours and rects, this stub
        // accepts only numeric from and to values.
        if (type == "value" && !(clean["from"] is float && clean["to"] is float))
        {
            Debug.LogError("iTween Error: ValueTo() here interpolates numbers only.");
            return;
        }
        iTween t = (iTween)target.AddComponent(typeof(iTween));
        t.type = type;
        t.method = method;
        t.tweenArguments = clean;
        if (clean["time"] is float tm) t.time = tm;
        if (clean["delay"] is float dl) t.delay = dl;
        if (clean["islocal"] is bool il) t.isLocal = il;
        object ease = clean["easetype"];
        if (ease is EaseType et) t.easeType = et;
        else if (ease is string es)
        {
            EaseType parsed;
            if (Enum.TryParse(es, true, out parsed)) t.easeType = parsed;
            else Debug.LogWarning("iTween: unknown easetype '" + es + "', using easeOutExpo.");
        }
    }

    // ---- running ----
    void Update()
    {
        if (stopped) return;
        float dt = Time.deltaTime;
        if (!isRunning)
        {
            if (delay > 0f) { delay -= dt; if (delay > 0f) return; dt = -delay; delay = 0f; }
            Begin();
        }
        runningTime += dt;
        float p = time <= 0f ? 1f : Mathf.Clamp01(runningTime / time);
        Apply(p >= 1f ? 1f : Ease(easeType, p));
        if (stopped) return;
        if (p >= 1f) Complete();
    }

    void Begin()
    {
        isRunning = true;
        // A newer tween of the same kind replaces a running one on the object.
        if (type != "value")
            foreach (iTween other in GetComponents<iTween>())
                if (other != this && other.isRunning && !other.stopped && other.type == type) other.Dispose();
        Transform tr = transform;
        Hashtable a = tweenArguments;
        switch (type)
        {
            case "move":
                startV = isLocal ? tr.localPosition : tr.position;
                // Only the Vector3 under position, rotation or scale is read; the library's x, y,
                // z, speed and looptype arguments are ignored here.
                endV = a["position"] is Vector3 pos ? pos : startV;
                break;
            case "rotate":
                startV = isLocal ? tr.localEulerAngles : tr.eulerAngles;
                endV = a["rotation"] is Vector3 rot ? rot : startV;
                break;
            case "scale":
                startV = tr.localScale;
                endV = a["scale"] is Vector3 sc ? sc : startV;
                break;
            default:
                startF = (float)a["from"];
                endF = (float)a["to"];
                return;
        }
        // The from methods swap the ends only when the tween begins, after its delay. The library
        // instead puts the object at the from value as soon as it is called.
        if (method == "from") { Vector3 s = startV; startV = endV; endV = s; }
        if (type == "rotate")
            endV = new Vector3(startV.x + Mathf.DeltaAngle(startV.x, endV.x), startV.y + Mathf.DeltaAngle(startV.y, endV.y), startV.z + Mathf.DeltaAngle(startV.z, endV.z));
    }

    void Apply(float e)
    {
        Transform tr = transform;
        Vector3 v = startV + (endV - startV) * e;
        switch (type)
        {
            case "move": if (isLocal) tr.localPosition = v; else tr.position = v; break;
            case "rotate": if (isLocal) tr.localEulerAngles = v; else tr.eulerAngles = v; break;
            case "scale": tr.localScale = v; break;
            default: Callback("onupdate", startF + (endF - startF) * e); return;
        }
        if (tweenArguments.Contains("onupdate")) Callback("onupdate", tweenArguments["onupdateparams"]);
    }

    void Complete()
    {
        Dispose();
        if (tweenArguments.Contains("oncomplete")) Callback("oncomplete", tweenArguments["oncompleteparams"]);
    }

    // Calls the named method on the "<name>target" object (default: the tweened one), as SendMessage does.
    void Callback(string name, object value)
    {
        object method = tweenArguments[name];
        if (!(method is string methodName)) return;
        GameObject target = tweenArguments[name + "target"] as GameObject;
        if (target == null) target = gameObject;
        if (target != null) target.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
    }

    void Dispose()
    {
        if (stopped) return;
        stopped = true;
        isRunning = false;
        Destroy(this);
    }

    static float Ease(EaseType ease, float t)
    {
        switch (ease)
        {
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return t * (2f - t);
            case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
            case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
            case EaseType.easeInBack: { const float s = 1.70158f; return t * t * ((s + 1f) * t - s); }
            case EaseType.easeOutBounce:
                if (t < 1f / 2.75f) return 7.5625f * t * t;
                if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
            default: return 1f - (float)Math.Pow(2.0, -10.0 * t);
        }
    }
}

// The namespace the previewer's copy of the library was kept under (its `using` names it; the calls bind to iTween above).
namespace ELVEVIO.ITween
{
}
