// Stand-in for SimpleJSON, the JSON kit the game uses: parsing and writing go through
// System.Text.Json. A missing key (or a JSON null) gives a node that compares equal to null and
// reads as "" or 0.
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        // Null for a missing key or a JSON null.
        private readonly JsonNode m_node;

        private JSONNode(JsonNode node)
        {
            m_node = node;
        }

        public static JSONNode Parse(string text)
        {
            return new JSONNode(JsonNode.Parse(text));
        }

        public JSONNode this[string key]
        {
            get
            {
                JsonObject members = m_node as JsonObject;
                JsonNode member;
                return new JSONNode(members != null && members.TryGetPropertyValue(key, out member) ? member : null);
            }
        }

        // An array's element, or a missing node.
        public JSONNode this[int index]
        {
            get
            {
                JsonArray elements = m_node as JsonArray;
                return new JSONNode(elements != null && index >= 0 && index < elements.Count ? elements[index] : null);
            }
        }

        // How many elements or members the node has.
        public int Count
        {
            get { return m_node is JsonArray ? m_node.AsArray().Count : m_node is JsonObject ? m_node.AsObject().Count : 0; }
        }

        /// <summary>
        /// A string's text, a number or boolean as written, "" when missing.
        /// </summary>
        public string Value
        {
            get
            {
                string text;
                if (m_node == null)
                {
                    return "";
                }
                return m_node is JsonValue && m_node.AsValue().TryGetValue(out text) ? text : m_node.ToJsonString();
            }
        }

        /// <summary>
        /// The value as a whole number, 0 when it is missing or not a number.
        /// </summary>
        public int AsInt
        {
            get
            {
                double number;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? (int)number : 0;
            }
        }

        /// <summary>
        /// An object's members by name (the game's addition); null for anything else.
        /// </summary>
        public Dictionary<string, JSONNode> ChildrenDict
        {
            get
            {
                JsonObject members = m_node as JsonObject;
                if (members == null)
                {
                    return null;
                }
                Dictionary<string, JSONNode> children = new Dictionary<string, JSONNode>();
                foreach (KeyValuePair<string, JsonNode> member in members)
                {
                    children[member.Key] = new JSONNode(member.Value);
                }
                return children;
            }
        }

        public static implicit operator string(JSONNode node)
        {
            return node == null ? "" : node.Value;
        }

        public static bool operator ==(JSONNode a, object b)
        {
            bool aNull = (object)a == null || a.m_node == null;
            return b == null ? aNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return this == other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return m_node == null ? "" : m_node.ToJsonString();
        }
    }
}
