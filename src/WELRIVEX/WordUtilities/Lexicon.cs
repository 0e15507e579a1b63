/*
 * Word list backed by a trie for fragment lookups. The Infix search type selects a SuffixTrie
 * built with a minimum suffix length of 2; any other type selects a plain Trie. Populate must load
 * the words before Search can find anything, and Search wraps the hits in a LexicalSearchResult.
 */
using System;
using Gma.DataStructures.StringSearch;
using System.Linq;

namespace WELRIVEX.WordUtilities
{
    public class Lexicon
    {
        #region Private Consts

        const int m_minSuffixLength = 2;

        #endregion
        
        #region Private Props

        ITrie<string> m_wordContainer;

        #endregion
        
        #region Constructor
        
        public Lexicon(LexicalSearchType searchType = LexicalSearchType.Infix)
        {
            m_wordContainer =
                            ( searchType == LexicalSearchType.Infix )
                            ? ( ITrie<string> )new SuffixTrie<string>( m_minSuffixLength )
                            : new Trie<string>();
        }

        #endregion

        #region Public Methods

        public void Populate( string[] words )
        {
            foreach( var word in words )
            {
                // Each word is both key and value, so the trie's hits come back as the words
                // themselves.
                m_wordContainer.Add( word, word );
            }
        }

        public LexicalSearchResult Search( string query )
        {
            // ToArray evaluates the trie query once, so the Contains check and the stored result
            // read the same array.
            var searchResult = m_wordContainer.Retrieve( query ).ToArray();

            var result =
                new LexicalSearchResult()
                {
                    Query = query,
                    ExactMatch = searchResult.Contains( query ),
                    SuffixInWords = searchResult
                };

            return result;
        }
        
        #endregion

    }
}
