// Replacement for the SimpleJSON library's JSONArray (old "JSONClass" API): a JSON array.
// A stand-in written for this project's build from what the game's code calls.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SimpleJSON
{
    /// <summary>A JSON array. Enumerates its items as JSONNode.</summary>
    public class JSONArray : JSONNode, IEnumerable<JSONNode>
    {
        readonly List<JSONNode> m_list = new List<JSONNode>();

        /// <summary>Set on the empty array read from a missing key: it still compares equal to null.</summary>
        internal bool m_missing;

        internal override bool IsNullLike
        {
            get { return m_missing && m_list.Count == 0; }
        }

        /// <summary>An index out of range gives a placeholder that compares equal to null.</summary>
        public override JSONNode this[int index]
        {
            get
            {
                if (index < 0 || index >= m_list.Count)
                {
                    return new JSONLazyCreator(this, null);
                }
                return m_list[index];
            }
            set
            {
                if (index < 0 || index >= m_list.Count)
                {
                    Add(value);
                }
                else
                {
                    m_list[index] = value ?? new JSONData(null);
                }
            }
        }

        /// <summary>Arrays have no keys: reading gives a placeholder, setting appends.</summary>
        public override JSONNode this[string key]
        {
            get { return new JSONLazyCreator(this, null); }
            set { Add(value); }
        }

        public override int Count
        {
            get { return m_list.Count; }
        }

        public override IEnumerable<JSONNode> Childs
        {
            get { return m_list.ToArray(); }
        }

        /// <summary>Appends the item; the key is ignored.</summary>
        public override void Add(string key, JSONNode item)
        {
            m_list.Add(item ?? new JSONData(null));
        }

        public IEnumerator<JSONNode> GetEnumerator()
        {
            foreach (JSONNode node in m_list.ToArray())
            {
                yield return node;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < m_list.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                m_list[i].WriteTo(sb);
            }
            sb.Append(']');
        }

        internal override void WriteBinary(BinaryWriter writer)
        {
            writer.Write(TagArray);
            writer.Write(m_list.Count);
            foreach (JSONNode node in m_list)
            {
                node.WriteBinary(writer);
            }
        }
    }
}
