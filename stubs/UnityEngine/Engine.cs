// Stand-in for Unity's player loop: the object registry, lifecycle messages, the frame, coroutines, Invoke and destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
        internal Coroutine() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Only isDone here; Unity's AsyncOperation also has progress, allowSceneActivation and a
        /// completed event.
        /// </summary>
        public bool isDone { get; internal set; }
    }

    internal static class Engine
    {
        internal class Invocation { internal MonoBehaviour owner; internal string name; internal float due, rate; }

        internal static int building;
        static float fixedTime;
        internal static GameObject owner;
        internal static readonly List<Object> all = new List<Object>();
        internal static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(Object obj, float due)> delayed = new List<(Object, float)>();
        internal static readonly Dictionary<string, (int index, Action build)> scenes = new Dictionary<string, (int, Action)>();
        internal static readonly List<(string name, AsyncOperation op)> loads = new List<(string, AsyncOperation)>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void Log(string line)
        {
            Console.WriteLine(line);
            Host.log.Add(line);
        }

        /// <summary>
        /// Only the type and message are logged here; Unity's Debug.LogException also logs the
        /// stack trace.
        /// </summary>
        internal static void LogException(Exception e) => Log($"Exception: {e.GetType().Name}: {e.Message}");

        internal static GameObject GO(Object o) => o as GameObject ?? (o as Component)?.go;
        internal static bool InScene(Object o) => GO(o) is GameObject g ? g.activeInHierarchy && !g.isAsset : !o.isAsset;

        // Objects and components

        internal static Component Create(GameObject go, Type t)
        {
            var prev = owner;
            owner = go;
            try { var c = (Component)Activator.CreateInstance(t, true); Fill(c, 0); return c; }
            finally { owner = prev; }
        }

        internal static Component Add(GameObject go, Type t)
        {
            var c = Create(go, t);
            go.comps.Add(c);
            if (c is MonoBehaviour b && !go.isAsset)
            {
                if (building > 0) { b.deferred = true; pending.Add(b); }
                else Enable(b);
            }
            return c;
        }

        internal static void Defer(Action action)
        {
            building++;
            try { action(); }
            finally { building--; }
            if (building > 0) return;
            var list = pending.ToArray();
            pending.Clear();
            foreach (var b in list) b.deferred = false;
            foreach (var b in list) Enable(b);
        }

        internal static void Enable(MonoBehaviour b)
        {
            if (b.deferred || !b || b.go.isAsset || !b.go.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.m_Enabled && !b.live && b && b.go.activeInHierarchy) { b.live = true; Call(b, "OnEnable"); }
        }

        internal static void Disable(MonoBehaviour b)
        {
            if (!b.live) return;
            b.live = false;
            Call(b, "OnDisable");
        }

        internal static void Changed(GameObject g, bool was)
        {
            if (g.activeInHierarchy == was || g.isAsset) return;
            if (was) Deactivate(g); else Activate(g);
        }

        static void Activate(GameObject g)
        {
            foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour b) Enable(b);
            foreach (var t in g.transform.children.ToArray()) if (t.go.m_Active) Activate(t.go);
        }

        static void Deactivate(GameObject g)
        {
            foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour b) { Disable(b); b.StopAllCoroutines(); }
            foreach (var t in g.transform.children.ToArray()) if (t.go.m_Active) Deactivate(t.go);
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Deactivate(g);
                g.transform.parentT?.children.Remove(g.transform);
                Kill(g);
            }
            else if (o is Component c)
            {
                // A Transform is left in place silently here; Unity also refuses to destroy it but
                // logs an error.
                if (c is Transform) return;
                if (c is MonoBehaviour b) Disable(b);
                c.go.comps.Remove(c);
                Drop(c);
            }
            else Drop(o);
        }

        static void Kill(GameObject g)
        {
            foreach (var t in g.transform.children.ToArray()) Kill(t.go);
            foreach (var c in g.comps) Drop(c);
            Drop(g);
        }

        internal static void Drop(Object o)
        {
            if (o is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
            o.destroyed = true;
            all.Remove(o);
        }

        // Messages

        internal static object Call(Object target, string name, object arg = null)
        {
            var key = (target.GetType(), name, arg?.GetType());
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = key.Item1; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(Declared).FirstOrDefault(x => x.Name == name && Fits(x.GetParameters(), key.Item3));
                methods[key] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }

        // As in Unity, a contact message's parameter is declared as Collider or Collision exactly.
        static bool Fits(ParameterInfo[] ps, Type arg) => ps.Length == 0 || arg != null && ps.Length == 1
            && ps[0].ParameterType == (typeof(Collider).IsAssignableFrom(arg) ? typeof(Collider) : arg);

        // Serialized fields

        internal static FieldInfo[] Fields(Type type)
        {
            if (!fields.TryGetValue(type, out var fs))
            {
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                    list.AddRange(t.GetFields(Declared).Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType)));
                fields[type] = fs = list.ToArray();
            }
            return fs;
        }

        /// <summary>
        /// Every value type passes here, as do arrays and lists nested in each other, whereas Unity
        /// serializes a custom struct only when it is marked [Serializable] and skips nested
        /// containers and multidimensional arrays.
        /// </summary>
        static bool Serializable(Type t) => !typeof(Delegate).IsAssignableFrom(t) && (t.IsValueType || t == typeof(string)
            || typeof(Object).IsAssignableFrom(t) || IsEvent(t) || IsPlain(t)
            || t.IsArray && Serializable(t.GetElementType()) || IsList(t) && Serializable(t.GetGenericArguments()[0]));

        static bool IsEvent(Type t)
        {
            for (var b = t; b != null; b = b.BaseType) if (b.Namespace == "UnityEngine.Events") return New(t);
            return false;
        }
        static bool IsPlain(Type t) => t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly
            && t.IsDefined(typeof(SerializableAttribute), false) && New(t);
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static bool New(Type t) => !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null;

        internal static void Fill(object o, int depth)
        {
            foreach (var f in Fields(o.GetType()))
            {
                var t = f.FieldType;
                if (t.IsValueType || f.GetValue(o) != null) continue;
                // A null field of a plain serializable class is filled only while depth is under
                // 7, so nesting stops sooner than at Unity's serialization depth limit of 10.
                var v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0)
                    : IsEvent(t) || IsList(t) || IsPlain(t) && depth < 7 ? Activator.CreateInstance(t) : null;
                if (v != null && IsPlain(t)) Fill(v, depth + 1);
                f.SetValue(o, v);
            }
        }

        static object Copy(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map), i);
                    return r;
            }
            var t = v.GetType();
            if (IsList(t))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) l.Add(Copy(x, map));
                return l;
            }
            if (IsEvent(t)) return Activator.CreateInstance(t);
            if (!IsPlain(t)) return v;
            var p = Activator.CreateInstance(t);
            CopyFields(v, p, map);
            return p;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject s)
            {
                var copy = ScriptableObject.CreateInstance(s.GetType());
                CopyFields(s, copy, new Dictionary<Object, Object>());
                copy.name = s.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            Defer(() =>
            {
                var root = GO(original);
                var clone = CloneTree(root, null, map);
                foreach (var kv in map)
                    if (kv.Key is Component c && !(c is Transform))
                    {
                        CopyFields(c, kv.Value, map);
                        if (c is Behaviour b) ((Behaviour)kv.Value).m_Enabled = b.m_Enabled;
                    }
                clone.m_Name = root.m_Name + "(Clone)";
                if (position != null) { clone.transform.position = position.Value; clone.transform.rotation = rotation; }
            });
            return map[original];
        }

        static GameObject CloneTree(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            var n = new GameObject(g.m_Name) { tag = g.tag, layer = g.layer, m_Active = g.m_Active };
            if (g.transform is RectTransform) n.transform.ToRect();
            var t = n.transform;
            (t.lpos, t.lrot, t.lscale, t.parentT) = (g.transform.lpos, g.transform.lrot, g.transform.lscale, parent);
            parent?.children.Add(t);
            map[g] = n;
            map[g.transform] = t;
            foreach (var c in g.comps) if (!(c is Transform)) map[c] = Add(n, c.GetType());
            foreach (var child in g.transform.children) CloneTree(child.go, t, map);
            return n;
        }

        // Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            var c = new Coroutine { owner = owner, name = name };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (c.stack.Count > 0 && !c.done)
            {
                var e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception x) { LogException(x); break; }
                if (c.done) return;
                if (!more) { c.stack.Pop(); continue; }
                if (e.Current is IEnumerator sub) { c.stack.Push(sub); continue; }
                c.wait = e.Current;
                c.frame = Time.frameCount;
                if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
                return;
            }
            c.done = true;
        }

        static void Resume(bool fixedStep)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (!c.owner) c.done = true;
                if (c.done || Time.frameCount <= c.frame) continue;
                bool ready = c.wait is WaitForFixedUpdate ? fixedStep : !fixedStep && (c.wait is WaitForSeconds ? Time.time >= c.until
                    : c.wait is Coroutine o ? o.done : !(c.wait is AsyncOperation a) || a.isDone);
                if (ready) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // Scenes and the frame

        internal static AsyncOperation RequestLoad(string name)
        {
            if (name == null || !scenes.ContainsKey(name))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = new AsyncOperation();
            loads.Add((name, op));
            return op;
        }

        internal static void Load(string name)
        {
            foreach (var g in all.OfType<GameObject>().Where(g => !g.transform.parentT && !g.keep && !g.isAsset).ToArray()) DestroyNow(g);
            Defer(scenes[name].build);
        }

        static MonoBehaviour[] Behaviours() => all.OfType<MonoBehaviour>().ToArray();

        internal static void Frame(float dt)
        {
            var requested = loads.ToArray();
            loads.Clear();
            // A requested load always finishes at the start of the next Step, before that frame's
            // Start calls; Unity's asynchronous loads can take several frames.
            foreach (var (name, op) in requested) { Load(name); op.isDone = true; }

            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.m_DeltaTime = dt * Time.timeScale;
            Time.time += Time.m_DeltaTime;
            Time.unscaledTime += dt;

            foreach (var b in Behaviours()) if (b.live && !b.started) { b.started = true; Call(b, "Start"); }

            // Fixed steps run for all accumulated scaled time with no cap like Unity's
            // Time.maximumDeltaTime, so one long dt can run many FixedUpdates in a row.
            for (fixedTime += Time.m_DeltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
            {
                Time.inFixed = true;
                foreach (var b in Behaviours()) if (b.live && b.started) Call(b, "FixedUpdate");
                // No physics simulation follows the fixed step here; contacts happen only when
                // Host raises them.
                Resume(true);
                Time.inFixed = false;
            }

            foreach (var b in Behaviours()) if (b.live && b.started) Call(b, "Update");
            Resume(false);

            // No LateUpdate message is sent anywhere in this frame, though Unity calls it after
            // Update and the coroutines resumed there.
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || i.due > Time.time) continue;
                if (i.rate > 0 && i.owner) i.due += i.rate; else invokes.Remove(i);
                // A missing method is skipped silently here, where Unity's Invoke logs an error
                // that the method couldn't be called.
                if (i.owner) Call(i.owner, i.name);
            }

            for (int i = 0; i < delayed.Count; i++)
                if (delayed[i].due <= Time.time) { var o = delayed[i].obj; delayed.RemoveAt(i--); DestroyNow(o); }

            Input.down.Clear();
            Input.up.Clear();
        }

        internal static void Reset()
        {
            foreach (var o in all) o.destroyed = true;
            all.Clear();
            pending.Clear();
            coroutines.Clear();
            invokes.Clear();
            delayed.Clear();
            scenes.Clear();
            loads.Clear();
            building = 0;
            fixedTime = 0;
        }

        internal static FieldInfo Field(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
                if (t.GetField(name, Declared | BindingFlags.Static) is FieldInfo f) return f;
            throw new MissingFieldException(type.Name, name);
        }

        internal static object To(object v, Type t) => v == null || t.IsInstanceOfType(v) ? v
            : t.IsEnum ? (v is string s ? Enum.Parse(t, s) : Enum.ToObject(t, v))
            : Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
    }
}
