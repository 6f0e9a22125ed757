// Small working replacement for iTween, not the original; written from the game's calls.
// A tween is an iTween component on the target GameObject. It advances in Update by Time.deltaTime
// (or by real time with "ignoretimescale"), calls "onupdate" and "oncomplete" by name through
// SendMessage, and destroys itself when done. Hash keys are read in any case.
// MoveBy, PunchScale and ShakePosition add their change frame by frame, so they can run alongside
// other movement (and two punches on one object end where they began). Stop takes back what a
// punch or shake has still added, so the object is left at rest. A call with the same arguments
// as a tween already running on the object is dropped, as the pickups call MoveBy every frame.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// The real iTween's EaseType also has spring and punch. Both are missing here, so an easetype
    /// string naming either makes Enum.Parse in Setup throw.
    /// </summary>
    public enum EaseType
    {
        linear,
        easeInQuad, easeOutQuad, easeInOutQuad,
        easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart,
        easeInQuint, easeOutQuint, easeInOutQuint,
        easeInSine, easeOutSine, easeInOutSine,
        easeInExpo, easeOutExpo, easeInOutExpo,
        easeInBack, easeOutBack, easeInOutBack,
        easeInBounce, easeOutBounce, easeInOutBounce,
        easeInElastic, easeOutElastic, easeInOutElastic
    }

    public enum LoopType { none, loop, pingPong }

    enum Kind { MoveTo, MoveBy, ScaleTo, RotateTo, PunchScale, ShakePosition, ValueTo }

    Kind kind;
    Hashtable args;
    float duration = 1f;
    float delay;
    float speed;
    EaseType easeType = EaseType.easeOutExpo;
    LoopType loopType = LoopType.none;
    bool isLocal;
    bool useRealTime;
    bool worldSpace;

    bool started;
    bool stopped;
    bool reverse;
    float elapsed;
    float lastRealTime;

    Vector3 from;
    Vector3 to;
    Vector3 added;           // what MoveBy, PunchScale and ShakePosition have added so far
    object valueFrom;
    object valueTo;

    /// <summary>Makes the argument table; keys are read in any case.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        // An odd count drops the last argument here, whereas the real iTween.Hash logs an error
        // and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i].ToString()] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.MoveTo, args);
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        Launch(target, Kind.MoveBy, args);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        ScaleTo(target, Hash("scale", scale, "time", time));
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.ScaleTo, args);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.RotateTo, args);
    }

    public static void PunchScale(GameObject target, Vector3 amount, float time)
    {
        PunchScale(target, Hash("amount", amount, "time", time));
    }

    public static void PunchScale(GameObject target, Hashtable args)
    {
        Launch(target, Kind.PunchScale, args);
    }

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        ShakePosition(target, Hash("amount", amount, "time", time));
    }

    public static void ShakePosition(GameObject target, Hashtable args)
    {
        Launch(target, Kind.ShakePosition, args);
    }

    /// <summary>Runs a value (float, Vector2, Vector3 or Color) from "from" to "to", sending it to "onupdate".</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.ValueTo, args);
    }

    /// <summary>Stops every tween on the object; punches and shakes take back what they added.</summary>
    public static void Stop(GameObject target)
    {
        if (target == null)
        {
            return;
        }
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.Finish(true);
        }
    }

    /// <summary>Number of tweens still running on the object.</summary>
    public static int Count(GameObject target)
    {
        if (target == null)
        {
            return 0;
        }
        int count = 0;
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            if (!tween.stopped)
            {
                count++;
            }
        }
        return count;
    }

    static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        if (target == null)
        {
            return;
        }
        args = new Hashtable(args ?? new Hashtable(), StringComparer.OrdinalIgnoreCase);
        foreach (iTween running in target.GetComponents<iTween>())
        {
            // A running tween is kept and the call dropped when the kind and arguments match. On a
            // call of the same type with different arguments, the real iTween removes the tween
            // already running, but here both run side by side.
            if (!running.stopped && running.kind == kind && SameArgs(running.args, args))
            {
                return;
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.Setup(kind, args);
    }

    static bool SameArgs(Hashtable a, Hashtable b)
    {
        if (a.Count != b.Count)
        {
            return false;
        }
        foreach (DictionaryEntry entry in a)
        {
            if (!b.ContainsKey(entry.Key) || !Equals(entry.Value, b[entry.Key]))
            {
                return false;
            }
        }
        return true;
    }

    void Setup(Kind kind, Hashtable args)
    {
        this.kind = kind;
        this.args = args;
        if (args.ContainsKey("time"))
        {
            duration = ToFloat(args["time"]);
        }
        delay = args.ContainsKey("delay") ? ToFloat(args["delay"]) : 0f;
        speed = args.ContainsKey("speed") ? ToFloat(args["speed"]) : 0f;
        isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        useRealTime = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
        worldSpace = args.ContainsKey("space") && args["space"].ToString().ToLowerInvariant() == "world";
        if (kind == Kind.PunchScale || kind == Kind.ShakePosition)
        {
            easeType = EaseType.linear;
        }
        if (args.ContainsKey("easetype"))
        {
            // An unknown name throws from Enum.Parse here, whereas the real iTween logs a warning
            // and falls back to its default ease.
            easeType = (EaseType)Enum.Parse(typeof(EaseType), args["easetype"].ToString(), true);
        }
        if (args.ContainsKey("looptype"))
        {
            loopType = (LoopType)Enum.Parse(typeof(LoopType), args["looptype"].ToString(), true);
        }
        lastRealTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        if (stopped)
        {
            return;
        }
        float step = Time.deltaTime;
        if (useRealTime)
        {
            float now = Time.realtimeSinceStartup;
            step = now - lastRealTime;
            lastRealTime = now;
        }
        if (delay > 0f)
        {
            delay -= step;
            if (delay > 0f)
            {
                return;
            }
            step = -delay;
        }
        if (!started)
        {
            started = true;
            // No onstart callback is sent here, unlike the real iTween, which sends it when the
            // tween begins.
            Begin();
        }
        elapsed += step;
        bool ended = duration <= 0f || elapsed >= duration;
        float t = ended ? 1f : elapsed / duration;
        Apply(reverse ? 1f - t : t);
        if (!ended)
        {
            return;
        }
        if (loopType == LoopType.pingPong)
        {
            reverse = !reverse;
            elapsed = 0f;
        }
        else if (loopType == LoopType.loop)
        {
            elapsed = 0f;
            Apply(0f);
        }
        else
        {
            Finish(false);
            string method = GetString("oncomplete");
            if (method != null)
            {
                GameObject receiver = args["oncompletetarget"] as GameObject ?? gameObject;
                if (receiver)
                {
                    receiver.SendMessage(method, args["oncompleteparams"]);
                }
            }
        }
    }

    /// <summary>Takes the starting values once the delay has passed.</summary>
    void Begin()
    {
        Transform tr = transform;
        switch (kind)
        {
            case Kind.MoveTo:
                from = isLocal ? tr.localPosition : tr.position;
                to = Target("position", from);
                if (speed > 0f)
                {
                    duration = Vector3.Distance(from, to) / speed;
                }
                break;
            case Kind.MoveBy:
                to = Target("amount", Vector3.zero);
                if (speed > 0f)
                {
                    duration = to.magnitude / speed;
                }
                break;
            case Kind.ScaleTo:
                from = tr.localScale;
                to = Target("scale", from);
                break;
            case Kind.RotateTo:
                from = isLocal ? tr.localEulerAngles : tr.eulerAngles;
                Vector3 goal = Target("rotation", from);
                to = new Vector3(from.x + DeltaAngle(from.x, goal.x), from.y + DeltaAngle(from.y, goal.y), from.z + DeltaAngle(from.z, goal.z));
                break;
            case Kind.PunchScale:
            case Kind.ShakePosition:
                to = Target("amount", Vector3.zero);
                break;
            case Kind.ValueTo:
                valueFrom = args["from"];
                valueTo = args["to"];
                break;
        }
    }

    void Apply(float t)
    {
        Transform tr = transform;
        float e = Ease(easeType, t);
        switch (kind)
        {
            case Kind.MoveTo:
                if (isLocal)
                {
                    tr.localPosition = Lerp(from, to, e);
                }
                else
                {
                    tr.position = Lerp(from, to, e);
                }
                break;
            case Kind.MoveBy:
                Vector3 moveStep = to * e - added;
                added = to * e;
                tr.position += worldSpace ? moveStep : tr.rotation * moveStep;
                break;
            case Kind.ScaleTo:
                tr.localScale = Lerp(from, to, e);
                break;
            case Kind.RotateTo:
                if (isLocal)
                {
                    tr.localEulerAngles = Lerp(from, to, e);
                }
                else
                {
                    tr.eulerAngles = Lerp(from, to, e);
                }
                break;
            case Kind.PunchScale:
                // A quick swing out that dies away to nothing at the end.
                Vector3 punch = t >= 1f ? Vector3.zero : to * (Mathf.Sin(t * Mathf.PI * 5f) * (1f - t));
                tr.localScale += punch - added;
                added = punch;
                break;
            case Kind.ShakePosition:
                Vector3 shake = Vector3.zero;
                if (t < 1f)
                {
                    float fade = 1f - t;
                    shake = new Vector3(UnityEngine.Random.Range(-to.x, to.x), UnityEngine.Random.Range(-to.y, to.y), UnityEngine.Random.Range(-to.z, to.z)) * fade;
                }
                if (isLocal)
                {
                    tr.localPosition += shake - added;
                }
                else
                {
                    tr.position += shake - added;
                }
                added = shake;
                break;
            case Kind.ValueTo:
                object value = LerpValue(valueFrom, valueTo, e);
                // Here onupdate is sent by ValueTo alone, whereas the real iTween sends it every
                // frame for any tween that names it.
                string method = GetString("onupdate");
                if (method != null)
                {
                    GameObject receiver = args["onupdatetarget"] as GameObject ?? gameObject;
                    if (receiver)
                    {
                        receiver.SendMessage(method, value);
                    }
                }
                break;
        }
    }

    /// <summary>Ends the tween: stopped from outside, a punch or shake takes back what it added.</summary>
    void Finish(bool fromOutside)
    {
        if (stopped)
        {
            return;
        }
        stopped = true;
        if (fromOutside && started && added != Vector3.zero)
        {
            if (kind == Kind.PunchScale)
            {
                transform.localScale -= added;
            }
            else if (kind == Kind.ShakePosition)
            {
                if (isLocal)
                {
                    transform.localPosition -= added;
                }
                else
                {
                    transform.position -= added;
                }
            }
        }
        enabled = false;
        Destroy(this);
    }

    /// <summary>The Vector3 under key, or under "x", "y", "z" one by one over fallback.</summary>
    Vector3 Target(string key, Vector3 fallback)
    {
        if (args.ContainsKey(key))
        {
            object value = args[key];
            if (value is Transform)
            {
                Transform other = (Transform)value;
                if (key == "position")
                {
                    return isLocal ? other.localPosition : other.position;
                }
                return key == "scale" ? other.localScale : other.eulerAngles;
            }
            return (Vector3)value;
        }
        Vector3 result = fallback;
        if (args.ContainsKey("x"))
        {
            result.x = ToFloat(args["x"]);
        }
        if (args.ContainsKey("y"))
        {
            result.y = ToFloat(args["y"]);
        }
        if (args.ContainsKey("z"))
        {
            result.z = ToFloat(args["z"]);
        }
        return result;
    }

    string GetString(string key)
    {
        return args.ContainsKey(key) && args[key] != null ? args[key].ToString() : null;
    }

    static float ToFloat(object value)
    {
        return Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
    }

    static Vector3 Lerp(Vector3 a, Vector3 b, float e)
    {
        return a + (b - a) * e;
    }

    static float DeltaAngle(float current, float target)
    {
        float delta = (target - current) % 360f;
        if (delta > 180f)
        {
            delta -= 360f;
        }
        if (delta < -180f)
        {
            delta += 360f;
        }
        return delta;
    }

    static object LerpValue(object a, object b, float e)
    {
        if (a is Vector3)
        {
            return Lerp((Vector3)a, (Vector3)b, e);
        }
        if (a is Vector2)
        {
            Vector2 va = (Vector2)a;
            Vector2 vb = (Vector2)b;
            return new Vector2(va.x + (vb.x - va.x) * e, va.y + (vb.y - va.y) * e);
        }
        if (a is Color)
        {
            Color ca = (Color)a;
            Color cb = (Color)b;
            return new Color(ca.r + (cb.r - ca.r) * e, ca.g + (cb.g - ca.g) * e, ca.b + (cb.b - ca.b) * e, ca.a + (cb.a - ca.a) * e);
        }
        float fa = ToFloat(a);
        float fb = ToFloat(b);
        return fa + (fb - fa) * e;
    }

    /// <summary>Eased progress for t in 0..1: each "In" curve, mirrored for "Out", joined for "InOut".</summary>
    public static float Ease(EaseType type, float t)
    {
        if (type == EaseType.linear)
        {
            return t;
        }
        string name = type.ToString();
        if (name.StartsWith("easeInOut"))
        {
            string curve = name.Substring(9);
            return t < 0.5f ? EaseIn(curve, t * 2f) * 0.5f : 1f - EaseIn(curve, (1f - t) * 2f) * 0.5f;
        }
        if (name.StartsWith("easeOut"))
        {
            return 1f - EaseIn(name.Substring(7), 1f - t);
        }
        return EaseIn(name.Substring(6), t);
    }

    static float EaseIn(string curve, float t)
    {
        switch (curve)
        {
            case "Quad": return t * t;
            case "Cubic": return t * t * t;
            case "Quart": return t * t * t * t;
            case "Quint": return t * t * t * t * t;
            case "Sine": return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
            case "Expo": return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
            case "Back": return t * t * (2.70158f * t - 1.70158f);
            case "Bounce": return 1f - BounceOut(1f - t);
            case "Elastic":
                if (t <= 0f || t >= 1f)
                {
                    return t;
                }
                return -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * 2f * Mathf.PI / 0.3f);
        }
        return t;
    }

    static float BounceOut(float t)
    {
        if (t < 1f / 2.75f)
        {
            return 7.5625f * t * t;
        }
        if (t < 2f / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return 7.5625f * t * t + 0.75f;
        }
        if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return 7.5625f * t * t + 0.9375f;
        }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }
}
