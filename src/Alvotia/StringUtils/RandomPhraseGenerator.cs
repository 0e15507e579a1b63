/*
 * Collects phrases added one by one and returns one picked uniformly at random, using Unity's
 * Random.Range, whose integer upper bound is exclusive, or an empty string when none exist.
 */
using WELRIVEX;
using System.Collections.Generic;
using UnityEngine;

namespace Alvotia.StringUtils
{
    public class RandomPhraseGenerator : ILoadable<string>, IPhraseGenerator
	{
        protected List<string> m_phrases = new List<string>();

        public void Add( string phrase )
        {
            m_phrases.Add( phrase );
        }

        public string GeneratePhrase()
        {
            int _phrasesCount = m_phrases.Count;
            string _phrase = (_phrasesCount > 0) ? m_phrases[Random.Range(0, m_phrases.Count)] : string.Empty;
            return _phrase;
        }
    }
}
