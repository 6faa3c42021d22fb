// Stand-in for SimpleJSON (Bunny83's script, not available from a registry here): JSON.Parse and JSONNode, parsed by System.Text.Json.
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        // Empty text gives null, as SimpleJSON does; text that is not JSON throws JsonException.
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON)) return null;
            using (JsonDocument doc = JsonDocument.Parse(aJSON, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                return JSONNode.From(doc.RootElement);
        }
    }

    // Objects and arrays hold children; every leaf (string, number, true/false/null) holds its text,
    // and ToString quotes it, as SimpleJSON's JSONData does. A repeated key keeps the last value. A missing key gives an empty node
    // whose Value and ToString are "" and whose own keys are empty too.
    public class JSONNode
    {
        readonly JsonValueKind kind;
        readonly string value = "";
        readonly List<KeyValuePair<string, JSONNode>> children = new List<KeyValuePair<string, JSONNode>>();

        JSONNode(JsonValueKind kind, string value) { this.kind = kind; this.value = value ?? ""; }

        internal static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var obj = new JSONNode(JsonValueKind.Object, "");
                    foreach (JsonProperty p in e.EnumerateObject()) obj.children.Add(new KeyValuePair<string, JSONNode>(p.Name, From(p.Value)));
                    return obj;
                case JsonValueKind.Array:
                    var arr = new JSONNode(JsonValueKind.Array, "");
                    foreach (JsonElement item in e.EnumerateArray()) arr.children.Add(new KeyValuePair<string, JSONNode>(null, From(item)));
                    return arr;
                case JsonValueKind.String: return new JSONNode(JsonValueKind.String, e.GetString());
                default: return new JSONNode(e.ValueKind, e.GetRawText());
            }
        }

        public JSONNode this[string aKey]
        {
            get
            {
                if (kind == JsonValueKind.Object)
                    for (int i = children.Count - 1; i >= 0; i--) if (children[i].Key == aKey) return children[i].Value;
                return new JSONNode(JsonValueKind.Undefined, "");
            }
        }

        public string Value { get { return kind == JsonValueKind.Object || kind == JsonValueKind.Array ? "" : value; } }

        public override string ToString()
        {
            if (kind == JsonValueKind.Undefined) return "";
            if (kind != JsonValueKind.Object && kind != JsonValueKind.Array) return "\"" + Escape(value) + "\"";
            var sb = new StringBuilder(kind == JsonValueKind.Object ? "{" : "[");
            for (int i = 0; i < children.Count; i++)
            {
                if (i > 0) sb.Append(", ");
                if (kind == JsonValueKind.Object) sb.Append('"').Append(Escape(children[i].Key)).Append("\":");
                sb.Append(children[i].Value.ToString());
            }
            return sb.Append(kind == JsonValueKind.Object ? "}" : "]").ToString();
        }

        static string Escape(string s)
        {
            var sb = new StringBuilder();
            foreach (char c in s)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }
    }
}
