// Stand-in for iTween: Hashtable-driven tweens on GameObjects, advanced every frame by a hidden object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class iTween
{
    public enum EaseType { easeInSine }
    public enum LoopType { none, pingPong }

    static readonly List<iTween> tweens = new List<iTween>();
    static GameObject host;

    GameObject target;
    string type, onComplete;
    float time, delay, elapsed;
    int born;
    bool linear, started, killed;
    LoopType loop;
    Action start;
    Action<float> apply;

    iTween() { }

    class Runner : MonoBehaviour
    {
        void Update()
        {
            foreach (var t in tweens.ToArray())
                if (t.born != Time.frameCount && !t.Advance()) tweens.Remove(t);
        }
    }

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        var h = Clean(args);
        var tr = target.transform;
        bool local = h["islocal"] is true;
        var path = new List<Vector3> { default };
        if (h["path"] is Vector3[] p) path.AddRange(p); else path.Add((Vector3)h["position"]);
        var points = path.ToArray();
        Add(target, "move", h, () => points[0] = local ? tr.localPosition : tr.position, e =>
        {
            // With a path, the points here are joined by straight segments at even speed, unlike
            // iTween, which follows a curved spline through them.
            var v = OnPath(points, e);
            if (local) tr.localPosition = v; else tr.position = v;
        });
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        var h = Clean(args);
        var tr = target.transform;
        var by = new Vector3(F(h["x"], 0), F(h["y"], 0), F(h["z"], 0));
        Vector3 from = default;
        Add(target, "move", h, () => from = tr.position, e => tr.position = from + by * e);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        var h = Clean(args);
        var tr = target.transform;
        var to = (Vector3)h["scale"];
        Vector3 from = default;
        Add(target, "scale", h, () => from = tr.localScale, e => tr.localScale = Vector3.Lerp(from, to, e));
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        var h = Clean(args);
        float from = F(h["from"], 0), to = F(h["to"], 0);
        var method = h["onupdate"] as string;
        Add(target, "value", h, () => { }, e => Send(target, method, from + (to - from) * e));
    }

    /// <summary>
    /// DrawPath and DrawPathGizmos have empty bodies here, whereas iTween draws the path as gizmos.
    /// </summary>
    public static void DrawPath(Transform[] path) { }

    public static void DrawPathGizmos(Vector3[] path, Color color) { }

    static void Add(GameObject target, string type, Hashtable h, Action start, Action<float> apply)
    {
        if (host == null)
        {
            foreach (var t in tweens) t.killed = true;
            tweens.Clear();
            host = new GameObject("[iTween]", typeof(Runner));
            UnityEngine.Object.DontDestroyOnLoad(host);
        }
        foreach (var t in tweens)
            if (t.target == target && t.type == type) t.killed = true;
        tweens.Add(new iTween
        {
            target = target, type = type, start = start, apply = apply, born = Time.frameCount,
            time = F(h["time"], 1), delay = F(h["delay"], 0), onComplete = h["oncomplete"] as string,
            linear = h["easetype"]?.ToString() == "linear",
            loop = h["looptype"] == null ? LoopType.none : (LoopType)Enum.Parse(typeof(LoopType), h["looptype"].ToString(), true)
        });
    }

    bool Advance()
    {
        if (killed || target == null) return false;
        elapsed += Time.deltaTime;
        if (elapsed < delay) return true;
        if (!started) { started = true; start(); }
        float p = time > 0 ? (elapsed - delay) / time : 1;
        if (loop == LoopType.pingPong) p = 1 - Math.Abs(1 - p % 2);
        else p = Math.Min(p, 1);
        // Every ease type other than linear, and a missing one, gets the same in-out sine curve
        // here. iTween defaults to easeOutExpo and gives each named type its own curve, so
        // easeInSine slows only the start there.
        apply(linear ? p : (1 - MathF.Cos(MathF.PI * p)) / 2);
        if (loop != LoopType.none || p < 1) return true;
        Send(target, onComplete, null);
        return false;
    }

    static Vector3 OnPath(Vector3[] points, float e)
    {
        float length = 0;
        for (int i = 1; i < points.Length; i++) length += MathF.Sqrt((points[i] - points[i - 1]).sqrMagnitude);
        float d = e * length;
        for (int i = 1; i < points.Length && e < 1; i++)
        {
            float s = MathF.Sqrt((points[i] - points[i - 1]).sqrMagnitude);
            if (d < s) return Vector3.Lerp(points[i - 1], points[i], d / s);
            d -= s;
        }
        return points[points.Length - 1];
    }

    static void Send(GameObject target, string method, object arg)
    {
        if (method == null) return;
        foreach (var b in target.GetComponents<MonoBehaviour>())
            foreach (var m in b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var ps = m.GetParameters();
                if (m.Name == method && ps.Length == (arg == null ? 0 : 1))
                    m.Invoke(b, arg == null ? null : new[] { Convert.ChangeType(arg, ps[0].ParameterType) });
            }
    }

    static Hashtable Clean(Hashtable args)
    {
        var h = new Hashtable();
        foreach (DictionaryEntry e in args) h[e.Key.ToString().ToLowerInvariant()] = e.Value;
        return h;
    }

    static float F(object v, float fallback) => v == null ? fallback : Convert.ToSingle(v);
}
