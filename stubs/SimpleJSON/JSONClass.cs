// Replacement for the SimpleJSON library's JSONClass (old "JSONClass" API, with Keys): a JSON
// object keeping its keys in insertion order. A stand-in written for this project's build from
// what the game's code calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SimpleJSON
{
    /// <summary>A JSON object. Enumerates as KeyValuePair&lt;string, JSONNode&gt; in key order.</summary>
    public class JSONClass : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
    {
        /// <summary>Set on the empty object read from a missing key: it still compares equal to null.</summary>
        internal bool m_missing;

        readonly List<string> m_keys = new List<string>();
        readonly Dictionary<string, JSONNode> m_items = new Dictionary<string, JSONNode>();

        internal override bool IsNullLike
        {
            get { return m_missing && m_keys.Count == 0; }
        }

        /// <summary>A missing key gives a placeholder that compares equal to null.</summary>
        public override JSONNode this[string key]
        {
            get
            {
                JSONNode node;
                if (key != null && m_items.TryGetValue(key, out node))
                {
                    return node;
                }
                return new JSONLazyCreator(this, key);
            }
            set { Add(key, value); }
        }

        /// <summary>The value at a position in key order; out of range gives a placeholder.</summary>
        public override JSONNode this[int index]
        {
            get
            {
                if (index < 0 || index >= m_keys.Count)
                {
                    return new JSONLazyCreator(this, null);
                }
                return m_items[m_keys[index]];
            }
            set
            {
                if (index >= 0 && index < m_keys.Count)
                {
                    m_items[m_keys[index]] = value ?? new JSONData(null);
                }
            }
        }

        public override int Count
        {
            get { return m_keys.Count; }
        }

        public override IEnumerable<string> Keys
        {
            get { return m_keys.ToArray(); }
        }

        public override IEnumerable<JSONNode> Childs
        {
            get
            {
                List<JSONNode> values = new List<JSONNode>(m_keys.Count);
                foreach (string key in m_keys)
                {
                    values.Add(m_items[key]);
                }
                return values;
            }
        }

        /// <summary>Sets the key (replacing an existing value). An empty or null key gets a fresh unique key.</summary>
        public override void Add(string key, JSONNode item)
        {
            if (string.IsNullOrEmpty(key))
            {
                key = Guid.NewGuid().ToString();
            }
            if (!m_items.ContainsKey(key))
            {
                m_keys.Add(key);
            }
            m_items[key] = item ?? new JSONData(null);
        }

        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            foreach (string key in m_keys.ToArray())
            {
                yield return new KeyValuePair<string, JSONNode>(key, m_items[key]);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append('{');
            for (int i = 0; i < m_keys.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                WriteString(sb, m_keys[i]);
                sb.Append(':');
                m_items[m_keys[i]].WriteTo(sb);
            }
            sb.Append('}');
        }

        internal override void WriteBinary(BinaryWriter writer)
        {
            writer.Write(TagObject);
            writer.Write(m_keys.Count);
            foreach (string key in m_keys)
            {
                writer.Write(key);
                m_items[key].WriteBinary(writer);
            }
        }
    }
}
