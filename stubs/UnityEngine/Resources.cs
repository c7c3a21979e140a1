// Stand-in for Unity's Resources: assets read once from <base>/Resources/<name>.json, a ScriptableObject ("type", "fields") or a GameObject tree ("components", "children"; {"ref": "child/path"} links inside it).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            var o = Load(path);
            return o as T ?? (o is GameObject g ? g.GetComponent<T>() : null);
        }

        public static Object Load(string path)
        {
            if (cache.TryGetValue(path, out var o)) return o;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            using var doc = JsonDocument.Parse(File.ReadAllText(file));
            return cache[path] = Asset(doc.RootElement);
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Engine.all.OfType<T>().ToArray();

        static Object Asset(JsonElement e)
        {
            if (e.TryGetProperty("type", out var type))
            {
                var so = ScriptableObject.CreateInstance(TypeOf(type.GetString()));
                so.isAsset = true;
                so.name = Str(e, "name");
                SetFields(so, e, null);
                return so;
            }
            var comps = new List<(Component, JsonElement)>();
            var root = Tree(e, null, comps);
            foreach (var (c, f) in comps) SetFields(c, f, root);
            return root;
        }

        static GameObject Tree(JsonElement e, Transform parent, List<(Component, JsonElement)> comps)
        {
            var g = new GameObject(Str(e, "name")) { isAsset = true };
            g.transform.SetParent(parent, false);
            if (e.TryGetProperty("tag", out var v)) g.tag = v.GetString();
            if (e.TryGetProperty("active", out v)) g.m_Active = v.GetBoolean();
            if (e.TryGetProperty("position", out v)) g.transform.localPosition = (Vector3)Value(v, typeof(Vector3), null);
            if (e.TryGetProperty("components", out v))
                foreach (var c in v.EnumerateArray())
                {
                    var t = TypeOf(c.GetProperty("type").GetString());
                    comps.Add((g.GetComponent(t) ?? g.AddComponent(t), c));
                }
            if (e.TryGetProperty("children", out v))
                foreach (var c in v.EnumerateArray()) Tree(c, g.transform, comps);
            return g;
        }

        static void SetFields(object o, JsonElement e, GameObject root)
        {
            if (!e.TryGetProperty("fields", out var fs)) return;
            foreach (var p in fs.EnumerateObject())
            {
                var f = Engine.Field(o.GetType(), p.Name);
                f.SetValue(o, Value(p.Value, f.FieldType, root));
            }
        }

        static object Value(JsonElement v, Type t, GameObject root)
        {
            switch (v.ValueKind)
            {
                case JsonValueKind.Null: return null;
                case JsonValueKind.String: return Engine.To(v.GetString(), t);
                case JsonValueKind.Number: return Engine.To(v.GetDouble(), t);
                case JsonValueKind.True:
                case JsonValueKind.False: return v.GetBoolean();
                case JsonValueKind.Array:
                    var el = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                    var items = v.EnumerateArray().Select(x => Value(x, el, root)).ToArray();
                    var list = t.IsArray ? Array.CreateInstance(el, items.Length) : (IList)Activator.CreateInstance(t);
                    for (int i = 0; i < items.Length; i++) if (t.IsArray) list[i] = items[i]; else list.Add(items[i]);
                    return list;
            }
            if (v.TryGetProperty("ref", out var r))
            {
                var g = r.GetString().Split('/', StringSplitOptions.RemoveEmptyEntries)
                    .Aggregate(root, (p, n) => p?.transform.children.Select(c => c.gameObject).FirstOrDefault(c => c.name == n));
                return t.IsInstanceOfType(g) ? g : g?.GetComponent(t);
            }
            if (v.TryGetProperty("type", out _)) return Asset(v);
            float F(string n, float d = 0) => v.TryGetProperty(n, out var x) ? x.GetSingle() : d;
            if (t == typeof(Color)) return new Color(F("r"), F("g"), F("b"), F("a", 1));
            if (t == typeof(Vector2)) return new Vector2(F("x"), F("y"));
            return new Vector3(F("x"), F("y"), F("z"));
        }

        static string Str(JsonElement e, string name) => e.TryGetProperty(name, out var v) ? v.GetString() : "";

        static Type TypeOf(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null) ?? throw new TypeLoadException(name);
    }
}
