// Stand-in for the TrieNet library (Gma.DataStructures.StringSearch), written for this build: a
// prefix trie (Retrieve gives every value whose key starts with the query) and a suffix trie
// (Retrieve gives every value whose key contains the query, from minSuffixLength characters on).
using System.Collections.Generic;
using System.Linq;

namespace Gma.DataStructures.StringSearch
{
    public interface ITrie<TValue>
    {
        IEnumerable<TValue> Retrieve(string query);

        void Add(string key, TValue value);
    }

    /// <summary>A trie node: the values of keys ending here and a child per next character.</summary>
    public class TrieNode<TValue>
    {
        private readonly Dictionary<char, TrieNode<TValue>> m_children = new Dictionary<char, TrieNode<TValue>>();
        private readonly List<TValue> m_values = new List<TValue>();

        /// <summary>The values of all keys that continue the query from the given position.</summary>
        public IEnumerable<TValue> Retrieve(string query, int position)
        {
            TrieNode<TValue> node = this;
            for (int i = position; i < query.Length; ++i)
            {
                if (!node.m_children.TryGetValue(query[i], out node))
                {
                    return Enumerable.Empty<TValue>();
                }
            }
            return node.Subtree();
        }

        /// <summary>Adds the value under the part of the key from the given position.</summary>
        public void Add(string key, int position, TValue value)
        {
            TrieNode<TValue> node = this;
            for (int i = position; i < key.Length; ++i)
            {
                TrieNode<TValue> child;
                if (!node.m_children.TryGetValue(key[i], out child))
                {
                    child = new TrieNode<TValue>();
                    node.m_children[key[i]] = child;
                }
                node = child;
            }
            node.m_values.Add(value);
        }

        private IEnumerable<TValue> Subtree()
        {
            Stack<TrieNode<TValue>> stack = new Stack<TrieNode<TValue>>();
            stack.Push(this);
            while (stack.Count > 0)
            {
                TrieNode<TValue> node = stack.Pop();
                foreach (TValue v in node.m_values)
                {
                    yield return v;
                }
                foreach (TrieNode<TValue> child in node.m_children.Values)
                {
                    stack.Push(child);
                }
            }
        }
    }

    public class SuffixTrie<TValue> : ITrie<TValue>
    {
        private readonly TrieNode<TValue> m_root = new TrieNode<TValue>();
        private readonly int m_minSuffixLength;

        public SuffixTrie(int minSuffixLength)
        {
            m_minSuffixLength = minSuffixLength;
        }

        public IEnumerable<TValue> Retrieve(string query)
        {
            return m_root.Retrieve(query, 0).Distinct();
        }

        public void Add(string key, TValue value)
        {
            for (int start = 0; key.Length - start >= m_minSuffixLength && start < key.Length; ++start)
            {
                m_root.Add(key, start, value);
            }
        }
    }
}
