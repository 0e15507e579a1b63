// Replacement for the SimpleJSON library's placeholder node for a missing key (old "JSONClass"
// API). A stand-in written for this project's build from what the game's code calls.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SimpleJSON
{
    /// <summary>
    /// What reading a missing key or index gives. It compares equal to null and reads as empty
    /// (Value "", numbers 0). AsArray/AsObject give an empty, unattached array/object that still
    /// compares equal to null: loaders read a missing list as empty, and those that test the
    /// result for null still see it missing, as their comments expect. Setting anything through it makes the real
    /// node (a value, an object for a key, an array for an index or Add) and attaches that to the
    /// parent, so <c>node["a"]["b"] = x</c> and <c>node["v"].AsInt = 1</c> build the tree. Later
    /// calls on the same placeholder go to the node it made.
    /// </summary>
    internal sealed class JSONLazyCreator : JSONNode
    {
        readonly JSONNode m_parent;
        readonly string m_key;
        JSONNode m_made;

        public JSONLazyCreator(JSONNode parent, string key)
        {
            m_parent = parent;
            m_key = key;
        }

        JSONNode Make(JSONNode node)
        {
            if (m_made == null)
            {
                m_made = node;
                if (m_key == null)
                {
                    m_parent.Add(node);
                }
                else
                {
                    m_parent.Add(m_key, node);
                }
            }
            return m_made;
        }

        public override JSONNode this[string key]
        {
            get { return m_made != null ? m_made[key] : new JSONLazyCreator(this, key); }
            set { (m_made ?? Make(new JSONClass()))[key] = value; }
        }

        public override JSONNode this[int index]
        {
            get { return m_made != null ? m_made[index] : new JSONLazyCreator(this, null); }
            set { (m_made ?? Make(new JSONArray()))[index] = value; }
        }

        public override string Value
        {
            get { return m_made != null ? m_made.Value : string.Empty; }
            set
            {
                if (m_made == null)
                {
                    Make(new JSONData(value));
                }
                else
                {
                    m_made.Value = value;
                }
            }
        }

        public override int Count
        {
            get { return m_made != null ? m_made.Count : 0; }
        }

        public override IEnumerable<string> Keys
        {
            get { return m_made != null ? m_made.Keys : base.Keys; }
        }

        public override IEnumerable<JSONNode> Childs
        {
            get { return m_made != null ? m_made.Childs : base.Childs; }
        }

        public override void Add(string key, JSONNode item)
        {
            (m_made ?? Make(key == null ? (JSONNode)new JSONArray() : new JSONClass())).Add(key, item);
        }

        public override void Add(JSONNode item)
        {
            (m_made ?? Make(new JSONArray())).Add(item);
        }

        public override JSONArray AsArray
        {
            get { return m_made != null ? m_made.AsArray : new JSONArray { m_missing = true }; }
        }

        public override JSONClass AsObject
        {
            get { return m_made != null ? m_made.AsObject : new JSONClass { m_missing = true }; }
        }

        internal override bool IsNullLike
        {
            get { return m_made == null || m_made.IsNullLike; }
        }

        /// <summary>A missing key prints as an empty string.</summary>
        public override string ToString()
        {
            return m_made != null ? m_made.ToString() : string.Empty;
        }

        internal override void WriteTo(StringBuilder sb)
        {
            if (m_made != null)
            {
                m_made.WriteTo(sb);
            }
            else
            {
                base.WriteTo(sb);
            }
        }

        internal override void WriteBinary(BinaryWriter writer)
        {
            if (m_made != null)
            {
                m_made.WriteBinary(writer);
            }
            else
            {
                base.WriteBinary(writer);
            }
        }
    }
}
