// Stand-in for the iTween animation library (iTween): each call adds a tween component to its target that runs on the frame clock (Time.deltaTime per Update) and then calls its oncomplete method by name.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeOutExpo, easeInOutExpo, easeInOutQuad, easeInOutCubic, easeInQuint, linear, spring }
    public enum LoopType { none, loop, pingPong }

    private enum Kind { Move, Scale, Rotate, Fade, Color, Value }

    private Kind kind;
    private Hashtable args;
    private float duration = 1f;
    private float delay;
    private float elapsed;
    private EaseType easeType = EaseType.easeOutExpo;
    private LoopType loopType = LoopType.none;
    private bool isLocal;
    private bool started;
    private bool stopped;
    private bool paused;
    private bool reverse;

    private Vector3[] points;          // Move/Scale/Rotate: the way from start to end
    private Renderer[] renderers;      // Fade/Color
    private Color[] fromColors, toColors;
    private float fromValue, toValue;  // Value
    private Func<Vector3[]> makePoints; // computes the way when the tween starts (after its delay)

    /// <summary>The tween's "name" argument, if any.</summary>
    public string tweenName;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    // ---- public tweens -------------------------------------------------------------------------

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, args, Kind.Move);
        if (t != null) t.makePoints = t.MovePoints;
    }

    public static void MoveFrom(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, args, Kind.Move);
        if (t == null) return;
        Vector3 original = t.GetPosition();
        Vector3[] way = t.MovePoints();
        Vector3 from = way[way.Length - 1];
        t.SetPosition(from);
        t.points = new Vector3[] { from, original };
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, args, Kind.Scale);
        if (t != null) t.makePoints = delegate { return new Vector3[] { t.transform.localScale, t.TargetVector("scale", t.transform.localScale, false) }; };
    }

    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, args, Kind.Scale);
        if (t == null) return;
        Vector3 original = t.transform.localScale;
        Vector3 from = t.TargetVector("scale", original, false);
        t.transform.localScale = from;
        t.points = new Vector3[] { from, original };
    }

    public static void ScaleBy(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, args, Kind.Scale);
        if (t == null) return;
        t.makePoints = delegate
        {
            Vector3 s = t.transform.localScale;
            Vector3 by = t.TargetVector("amount", Vector3.one, false);
            return new Vector3[] { s, new Vector3(s.x * by.x, s.y * by.y, s.z * by.z) };
        };
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, args, Kind.Rotate);
        // Tweens each Euler angle straight from start to end, so 350 to 10 sweeps through 340
        // degrees; iTween's RotateTo takes the shorter way round.
        if (t != null) t.makePoints = delegate { Vector3 r = t.GetAngles(); return new Vector3[] { r, t.TargetVector("rotation", r, false) }; };
    }

    public static void FadeTo(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, args, Kind.Fade);
        if (t != null) t.makePoints = delegate { t.PrepareColors(t.FadeAlpha()); return null; };
    }

    public static void FadeFrom(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, args, Kind.Fade);
        if (t == null) return;
        float alpha = t.FadeAlpha();
        t.PrepareColors(alpha);
        // Starts at the given alpha and goes back to the colours it had.
        Color[] original = t.fromColors;
        t.fromColors = t.toColors;
        t.toColors = original;
        t.ApplyColors(0f);
        t.makePoints = null;
    }

    public static void ColorTo(GameObject target, Color color, float time)
    {
        ColorTo(target, Hash("color", color, "time", time));
    }

    public static void ColorTo(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, args, Kind.Color);
        if (t != null) t.makePoints = delegate { t.PrepareColors(null); return null; };
    }

    /// <summary>Tweens a number from "from" to "to", sending it to "onupdate" on "onupdatetarget" every frame.</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, args, Kind.Value);
        if (t == null) return;
        t.fromValue = ToFloat(t.Arg("from"));
        t.toValue = ToFloat(t.Arg("to"));
    }

    /// <summary>Readies a GameObject for tweening; this stand-in needs no warming up.</summary>
    public static void Init(GameObject target)
    {
    }

    public static void Stop()
    {
        foreach (UnityEngine.Object o in FindObjectsOfType(typeof(iTween))) ((iTween)o).Dispose();
    }

    public static void Stop(GameObject target)
    {
        if (target == null) return;
        foreach (iTween t in target.GetComponents<iTween>()) t.Dispose();
    }

    public static void Pause(GameObject target)
    {
        if (target == null) return;
        foreach (iTween t in target.GetComponents<iTween>()) t.paused = true;
    }

    public static void Resume(GameObject target)
    {
        if (target == null) return;
        foreach (iTween t in target.GetComponents<iTween>()) t.paused = false;
    }

    // ---- set-up --------------------------------------------------------------------------------

    private static iTween Launch(GameObject target, Hashtable raw, Kind kind)
    {
        if (target == null) return null;
        Hashtable args = new Hashtable();
        if (raw != null) foreach (DictionaryEntry e in raw) args[e.Key.ToString().ToLowerInvariant()] = e.Value;
        // A new tween of a kind replaces the one of that kind already running on the object.
        foreach (iTween old in target.GetComponents<iTween>()) if (old.kind == kind && !old.stopped) old.Dispose();

        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.args = args;
        // Only "time" sets the length here: "speed", which iTween turns into a duration, is
        // ignored, and so are "ignoretimescale", "orienttopath" and "looktarget".
        if (args.ContainsKey("time")) t.duration = ToFloat(args["time"]);
        if (args.ContainsKey("delay")) t.delay = ToFloat(args["delay"]);
        if (args.ContainsKey("easetype")) t.easeType = ToEnum<EaseType>(args["easetype"], EaseType.easeOutExpo);
        if (args.ContainsKey("looptype")) t.loopType = ToEnum<LoopType>(args["looptype"], LoopType.none);
        if (args.ContainsKey("islocal")) t.isLocal = (bool)args["islocal"];
        if (args.ContainsKey("name")) t.tweenName = (string)args["name"];
        return t;
    }

    private object Arg(string key)
    {
        return args.ContainsKey(key) ? args[key] : null;
    }

    private static float ToFloat(object o)
    {
        return o == null ? 0f : Convert.ToSingle(o, System.Globalization.CultureInfo.InvariantCulture);
    }

    private static T ToEnum<T>(object o, T fallback) where T : struct
    {
        if (o is T) return (T)o;
        T value;
        if (o != null && Enum.TryParse<T>(o.ToString(), true, out value)) return value;
        return fallback;
    }

    /// <summary>The vector under <paramref name="key"/> (a Vector3 or a Transform), else <paramref name="current"/> with any x/y/z given.</summary>
    private Vector3 TargetVector(string key, Vector3 current, bool position)
    {
        object v = Arg(key);
        if (v is Vector3) return (Vector3)v;
        Transform tr = v as Transform;
        if (tr != null) return position ? (isLocal ? tr.localPosition : tr.position) : (kind == Kind.Rotate ? tr.eulerAngles : tr.localScale);
        if (args.ContainsKey("x")) current.x = ToFloat(args["x"]);
        if (args.ContainsKey("y")) current.y = ToFloat(args["y"]);
        if (args.ContainsKey("z")) current.z = ToFloat(args["z"]);
        return current;
    }

    private Vector3 GetPosition()
    {
        return isLocal ? transform.localPosition : transform.position;
    }

    private void SetPosition(Vector3 p)
    {
        if (isLocal) transform.localPosition = p; else transform.position = p;
    }

    private Vector3 GetAngles()
    {
        return isLocal ? transform.localEulerAngles : transform.eulerAngles;
    }

    private Vector3[] MovePoints()
    {
        Vector3 current = GetPosition();
        object path = Arg("path");
        if (path != null)
        {
            List<Vector3> way = new List<Vector3>();
            // By default the object first travels from where it is to the path's first node.
            if (!args.ContainsKey("movetopath") || (bool)args["movetopath"]) way.Add(current);
            Vector3[] nodes = path as Vector3[];
            if (nodes != null) way.AddRange(nodes);
            Transform[] trs = path as Transform[];
            if (trs != null) foreach (Transform tr in trs) way.Add(tr.position);
            if (way.Count == 0) way.Add(current);
            if (way.Count == 1) way.Add(way[0]);
            return way.ToArray();
        }
        return new Vector3[] { current, TargetVector("position", current, true) };
    }

    private float FadeAlpha()
    {
        return ToFloat(args.ContainsKey("alpha") ? args["alpha"] : Arg("amount"));
    }

    /// <summary>Collects the renderers (children too unless includechildren is false) and their start and end colours.</summary>
    private void PrepareColors(float? alpha)
    {
        bool children = !args.ContainsKey("includechildren") || (bool)args["includechildren"];
        Renderer own = GetComponent<Renderer>();
        // Only renderer material colours are tweened, whereas iTween's FadeTo and ColorTo also
        // work on lights and on GUI texts and textures.
        renderers = children ? GetComponentsInChildren<Renderer>() : (own != null ? new Renderer[] { own } : new Renderer[0]);
        fromColors = new Color[renderers.Length];
        toColors = new Color[renderers.Length];
        for (int i = 0; i < renderers.Length; i++)
        {
            Color c = renderers[i].material.color;
            fromColors[i] = c;
            Color to = c;
            if (alpha.HasValue) to.a = alpha.Value;
            else
            {
                object v = Arg("color");
                if (v is Color) to = (Color)v;
                if (args.ContainsKey("r")) to.r = ToFloat(args["r"]);
                if (args.ContainsKey("g")) to.g = ToFloat(args["g"]);
                if (args.ContainsKey("b")) to.b = ToFloat(args["b"]);
                if (args.ContainsKey("a")) to.a = ToFloat(args["a"]);
            }
            toColors[i] = to;
        }
    }

    // ---- running on the frame clock -----------------------------------------------------------

    public void Update()
    {
        if (args == null) { Dispose(); return; } // a copy made by Instantiate carries no tween
        if (stopped || paused) return;
        float dt = Time.deltaTime;
        if (!started)
        {
            if (delay > 0f)
            {
                delay -= dt;
                if (delay > 0f) return;
                dt = -delay;
            }
            started = true;
            if (makePoints != null) { Vector3[] p = makePoints(); if (p != null) points = p; }
            Call("onstart", "onstarttarget", "onstartparams", null);
        }
        elapsed += dt;
        float progress = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
        Apply(Ease(easeType, reverse ? 1f - progress : progress));
        if (progress < 1f) return;

        switch (loopType)
        {
            case LoopType.loop:
                elapsed = 0f;
                break;
            case LoopType.pingPong:
                elapsed = 0f;
                reverse = !reverse;
                break;
            default:
                // A looping tween never reaches this branch, so "oncomplete" is sent only when a
                // tween with no loop ends; iTween also sends it at the end of each loop or
                // ping-pong cycle.
                Dispose();
                Call("oncomplete", "oncompletetarget", "oncompleteparams", null);
                break;
        }
    }

    private void Apply(float f)
    {
        switch (kind)
        {
            case Kind.Move: SetPosition(PointOnWay(f)); break;
            case Kind.Scale: transform.localScale = PointOnWay(f); break;
            case Kind.Rotate:
                if (isLocal) transform.localEulerAngles = PointOnWay(f); else transform.eulerAngles = PointOnWay(f);
                break;
            case Kind.Fade:
            case Kind.Color: ApplyColors(f); break;
            case Kind.Value:
                Call("onupdate", "onupdatetarget", null, fromValue + (toValue - fromValue) * f);
                break;
        }
    }

    private void ApplyColors(float f)
    {
        if (renderers == null) return;
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i] == null) continue;
            Color a = fromColors[i], b = toColors[i];
            renderers[i].material.color = new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f);
        }
    }

    /// <summary>The point at fraction f of the way, each leg taking an equal share.</summary>
    private Vector3 PointOnWay(float f)
    {
        if (points == null || points.Length == 0) return kind == Kind.Scale ? transform.localScale : GetPosition();
        int legs = points.Length - 1;
        if (legs <= 0) return points[0];
        // Each leg is a straight line, so the motion turns sharply at path nodes; iTween instead
        // follows a smooth curve through the nodes.
        float pos = f * legs;
        int i = Mathf.Clamp((int)Math.Floor(pos), 0, legs - 1);
        float u = pos - i;
        Vector3 a = points[i], b = points[i + 1];
        return new Vector3(a.x + (b.x - a.x) * u, a.y + (b.y - a.y) * u, a.z + (b.z - a.z) * u);
    }

    private void Call(string methodKey, string targetKey, string paramsKey, object value)
    {
        string method = Arg(methodKey) as string;
        if (string.IsNullOrEmpty(method)) return;
        GameObject target = Arg(targetKey) as GameObject;
        if (target == null) target = gameObject;
        if (target == null) return;
        object param = paramsKey != null ? Arg(paramsKey) : value;
        if (param != null) target.SendMessage(method, param);
        else target.SendMessage(method);
    }

    private void Dispose()
    {
        if (stopped) return;
        stopped = true;
        Destroy(this);
    }

    private static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.linear: return t;
            case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) / 2f;
            case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(2f - 2f * t, 3) / 2f;
            case EaseType.easeInQuint: return t * t * t * t * t;
            case EaseType.easeInOutExpo:
                if (t <= 0f) return 0f;
                if (t >= 1f) return 1f;
                return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2f : (2f - (float)Math.Pow(2, -20 * t + 10)) / 2f;
            case EaseType.spring:
                // Overshoots and settles: 0 at the start, exactly 1 at the end.
                return 1f - (float)(Math.Cos(t * Math.PI * 2.5) * Math.Exp(-6 * t));
            default: // easeOutExpo
                return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
        }
    }
}
