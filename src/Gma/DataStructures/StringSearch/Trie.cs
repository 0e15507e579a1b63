/*
 * Generic trie whose public Retrieve and Add hide the TrieNode versions and start the inherited
 * node methods at position 0 of the key, meeting the ITrie contract.
 */
using System.Collections.Generic;

namespace Gma.DataStructures.StringSearch
{
    public class Trie<TValue> : TrieNode<TValue>, ITrie<TValue>
    {
        public new IEnumerable<TValue> Retrieve(string query)
        {
            return Retrieve(query, 0);
        }

        public new void Add(string key, TValue value)
        {
            Add(key, 0, value);
        }
    }
}
