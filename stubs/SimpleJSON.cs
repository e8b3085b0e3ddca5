// Stands in for the SimpleJSON library: a thin node tree over System.Text.Json. A missing key gives a
// lazy node that equals null and adds itself to its parent once given a value.
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        public virtual JSONNode this[string key] { get { return new JSONLazyCreator(this, key); } set { } }

        public virtual JSONNode this[int index] { get { return new JSONLazyCreator(null, null); } }

        public virtual int Count { get { return 0; } }

        public virtual string Value { get { return ""; } }

        public virtual int AsInt
        {
            get { int.TryParse(Value, out int n); return n; }
            set { }
        }

        public virtual void Add(string key, JSONNode item) { }

        public static implicit operator JSONNode(string s) { return new JSONData(s, false); }

        public static implicit operator string(JSONNode node) { return node == null ? null : node.Value; }

        public static bool operator ==(JSONNode a, object b)
        {
            return b == null && a is JSONLazyCreator || ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b) { return !(a == b); }

        public static JSONNode Parse(string json)
        {
            using JsonDocument document = JsonDocument.Parse(json);
            return From(document.RootElement);
        }

        static JSONNode From(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONClass obj = new JSONClass();
                    foreach (JsonProperty p in element.EnumerateObject())
                        obj.Add(p.Name, From(p.Value));
                    return obj;
                case JsonValueKind.Array:
                    JSONArray array = new JSONArray();
                    foreach (JsonElement e in element.EnumerateArray())
                        array.Add(null, From(e));
                    return array;
                case JsonValueKind.String:
                    return new JSONData(element.GetString(), false);
                default:
                    return new JSONData(element.GetRawText(), true);
            }
        }

        protected static string Quote(string s) { return JsonSerializer.Serialize(s); }
    }

    public class JSONClass : JSONNode
    {
        readonly Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            get { return items.TryGetValue(key, out JSONNode n) ? n : new JSONLazyCreator(this, key); }
            set { items[key] = value; }
        }

        public override int Count { get { return items.Count; } }

        public override void Add(string key, JSONNode item) { items[key] = item; }

        public override string ToString()
        {
            return "{" + string.Join(",", items.Select(p => Quote(p.Key) + ":" + p.Value.ToString())) + "}";
        }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> items = new List<JSONNode>();

        public override JSONNode this[int index] { get { return items[index]; } }

        public override int Count { get { return items.Count; } }

        public override void Add(string key, JSONNode item) { items.Add(item); }

        public override string ToString() { return "[" + string.Join(",", items) + "]"; }
    }

    // A string, or a number / true / false / null kept as its JSON text.
    public class JSONData : JSONNode
    {
        readonly string value;
        readonly bool isNumber;

        public JSONData(string value, bool isNumber)
        {
            this.value = value;
            this.isNumber = isNumber;
        }

        public override string Value { get { return value; } }

        public override string ToString() { return isNumber ? value : Quote(value); }
    }

    // What a missing key gives: equal to null until given a value, which adds it to its parent.
    public class JSONLazyCreator : JSONNode
    {
        readonly JSONNode parent;
        readonly string key;

        public JSONLazyCreator(JSONNode parent, string key)
        {
            this.parent = parent;
            this.key = key;
        }

        /// <summary>
        /// Only setting AsInt adds the node to its parent; setting a key on a lazy node, or AsInt
        /// on a node below one, is dropped, whereas SimpleJSON's lazy creator builds the missing
        /// object in its parent.
        /// </summary>
        public override int AsInt { set { parent?.Add(key, new JSONData(value.ToString(), true)); } }

        public override string ToString() { return ""; }
    }
}
