// Stand-in for the SimpleJSON plugin: JSON.Parse to a JSONNode tree; the parsing itself is System.Text.Json's.
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        // Like SimpleJSON, text that is not a JSON object or array gives null.
        public static JSONNode Parse(string aJSON)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(aJSON ?? ""))
                {
                    JsonValueKind kind = doc.RootElement.ValueKind;
                    return kind == JsonValueKind.Object || kind == JsonValueKind.Array ? JSONNode.From(doc.RootElement) : null;
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }

    // An object (named members in order), an array, or a value kept as its text (as SimpleJSON keeps values).
    public class JSONNode
    {
        readonly List<KeyValuePair<string, JSONNode>> members = new List<KeyValuePair<string, JSONNode>>();
        readonly string value = "";

        JSONNode() { }
        JSONNode(string value) { this.value = value; }

        internal static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                case JsonValueKind.Array:
                    var node = new JSONNode();
                    if (e.ValueKind == JsonValueKind.Object)
                        foreach (JsonProperty p in e.EnumerateObject()) node.members.Add(new KeyValuePair<string, JSONNode>(p.Name, From(p.Value)));
                    else
                        foreach (JsonElement item in e.EnumerateArray()) node.members.Add(new KeyValuePair<string, JSONNode>(null, From(item)));
                    return node;
                case JsonValueKind.String:
                    return new JSONNode(e.GetString());
                default:
                    return new JSONNode(e.GetRawText());
            }
        }

        // A missing key gives an empty node; with a repeated key the last one counts (as SimpleJSON).
        public JSONNode this[string aKey]
        {
            get
            {
                for (int i = members.Count - 1; i >= 0; i--)
                    if (members[i].Key == aKey) return members[i].Value;
                return new JSONNode();
            }
        }

        // The i-th item of an array, or the i-th member's value of an object (as SimpleJSON); out of range: empty node.
        public JSONNode this[int aIndex]
        {
            get { return aIndex >= 0 && aIndex < members.Count ? members[aIndex].Value : new JSONNode(); }
        }

        public int Count { get { return members.Count; } }

        public string Value { get { return value; } }

        public static implicit operator string(JSONNode d) { return d == null ? null : d.value; }

        public override string ToString() { return value; }
    }
}
