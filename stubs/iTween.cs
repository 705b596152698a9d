// Small working replacement for the iTween tweening plugin, written from the game's calls: Hash,
// Init, Stop, MoveTo (position), ScaleTo (localScale) and RotateTo (euler angles). A tween is a
// behaviour on the tweened object, so it runs only while that object is active and ends with it.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    string kind;
    Hashtable args;
    float age;
    bool running;
    Vector3 from;

    public static Hashtable Hash(params object[] keysAndValues)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
        {
            hash[keysAndValues[i]] = keysAndValues[i + 1];
        }
        return hash;
    }

    /// <summary>Nothing needs warming up here.</summary>
    public static void Init(GameObject target)
    {
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            Destroy(tween);
        }
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, "move", args);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, "scale", args);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, "rotate", args);
    }

    /// <summary>A new tween stops the one of the same kind running on the object.</summary>
    static void Launch(GameObject target, string kind, Hashtable args)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            if (tween.kind == kind)
            {
                Destroy(tween);
            }
        }
        iTween added = target.AddComponent<iTween>();
        added.kind = kind;
        added.args = args;
    }

    Vector3 Value
    {
        get
        {
            switch (kind)
            {
                case "move": return transform.position;
                case "scale": return transform.localScale;
                default: return transform.rotation.eulerAngles;
            }
        }
        set
        {
            switch (kind)
            {
                case "move": transform.position = value; break;
                case "scale": transform.localScale = value; break;
                default: transform.rotation = Quaternion.Euler(value.x, value.y, value.z); break;
            }
        }
    }

    float Number(string key, float fallback)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    /// <summary>After "delay", moves the named axes from where they were then over "time" seconds.</summary>
    void Update()
    {
        age += Engine.FrameTime;
        float delay = Number("delay", 0), time = Number("time", 1);
        if (age < delay)
        {
            return;
        }
        if (!running)
        {
            running = true;
            from = Value;
        }
        float t = time <= 0 ? 1 : Math.Min((age - delay) / time, 1);
        float eased = t >= 1 ? 1 : Ease(args["easetype"] as string, t);
        Vector3 value = Value;
        value.x = Axis("x", from.x, value.x, eased);
        value.y = Axis("y", from.y, value.y, eased);
        value.z = Axis("z", from.z, value.z, eased);
        Value = value;
        Send("onupdate", "onupdatetarget");
        if (t >= 1)
        {
            Destroy(this);
            Send("oncomplete", "oncompletetarget");
        }
    }

    float Axis(string axis, float start, float current, float eased)
    {
        return args.ContainsKey(axis) ? start + (Number(axis, 0) - start) * eased : current;
    }

    void Send(string message, string target)
    {
        if (args[message] is string method)
        {
            ((args[target] as GameObject) ?? gameObject).SendMessage(method);
        }
    }

    static float Ease(string easetype, float t)
    {
        switch (easetype)
        {
            case "linear": return t;
            case "easeInQuad": return t * t;
            case "easeOutBounce": return Bounce(t);
            default: return 1 - (float)Math.Pow(2, -10 * t);
        }
    }

    /// <summary>
    /// A ball dropped onto the end that keeps half its speed at each of three bounces: the fall
    /// takes 1/2.75 of the time and each bounce, up and down, half as long as the one before.
    /// </summary>
    static float Bounce(float t)
    {
        float fall = 1 / 2.75f;
        if (t < fall)
        {
            return t / fall * (t / fall);
        }
        float end = fall, half = fall;
        while (true)
        {
            half /= 2;
            float top = end + half;
            if (t <= top + half || half <= fall / 8)
            {
                float u = (t - top) / half;
                return 1 - half * half / (fall * fall) * (1 - u * u);
            }
            end = top + half;
        }
    }
}
