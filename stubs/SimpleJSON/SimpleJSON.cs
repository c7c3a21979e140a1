// Stand-in for SimpleJSON: flat JSON objects whose values are strings, numbers or booleans.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SimpleJSON
{
    public class JSONNode
    {
        public virtual string Value { get; set; } = "";
        /// <summary>
        /// Any key read on a plain node gives a new empty node here, where SimpleJSON's base node
        /// gives null; writes are dropped in both.
        /// </summary>
        public virtual JSONNode this[string aKey] { get => new JSONNode(); set { } }
        public virtual float AsFloat => float.TryParse(Value, NumberStyles.Float, CultureInfo.CurrentCulture, out var f) ? f : 0;
        public virtual bool AsBool => bool.TryParse(Value, out var b) && b;

        public static implicit operator JSONNode(string s) => new JSONNode { Value = s };

        public override string ToString() => Quote(Value);

        internal static string Quote(string s) =>
            "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t") + "\"";
    }

    public class JSONClass : JSONNode
    {
        readonly Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get => items.TryGetValue(aKey, out var n) ? n : new JSONNode();
            set => items[aKey] = value;
        }

        public override string ToString() => "{" + string.Join(",", items.Select(kv => Quote(kv.Key) + ":" + kv.Value)) + "}";
    }

    public static class JSON
    {
        const string Separators = "{}:, \t\r\n";

        public static JSONNode Parse(string aJSON)
        {
            var obj = new JSONClass();
            string key = null;
            for (int i = 0; i < aJSON.Length; i++)
            {
                if (Separators.IndexOf(aJSON[i]) >= 0) continue;
                var sb = new StringBuilder();
                if (aJSON[i] == '"')
                    for (i++; aJSON[i] != '"'; i++)
                        sb.Append(aJSON[i] != '\\' ? aJSON[i] : aJSON[++i] switch { 'n' => '\n', 'r' => '\r', 't' => '\t', var c => c });
                else
                    for (; i < aJSON.Length && Separators.IndexOf(aJSON[i]) < 0; i++) sb.Append(aJSON[i]);
                if (key == null) key = sb.ToString();
                else { obj[key] = sb.ToString(); key = null; }
            }
            return obj;
        }
    }
}
