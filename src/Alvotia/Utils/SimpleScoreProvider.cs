/*
 * Maps integer thresholds to per-threshold settings; the base version returns the "score" of the
 * highest threshold at or below the value.
 */
using System;
using System.Collections.Generic;


namespace Alvotia.Utils
{
    public class SimpleScoreProvider : IScoreProvider
    {
        private const string k_score = "score";

        protected Dictionary<int, Dictionary<string, float>> m_scores = new Dictionary<int, Dictionary<string, float>>();
        protected List<int> m_orderedTargets;
        
        /// <summary>
        /// Keeps the caller's dictionary itself. The sorted key list is built only here, so
        /// thresholds added to the dictionary afterwards are never searched.
        /// </summary>
        public SimpleScoreProvider(Dictionary<int, Dictionary<string, float>> scores)
        {
            m_scores = scores;
            m_orderedTargets = new List<int>(scores.Keys);
            m_orderedTargets.Sort();
        }

        public virtual float GetScoreForValue(float baseScore, int value)
        {
            // Scans from the largest threshold down. With thresholds 0→10 and 5→20, value 7 gives
            // 20, value 3 gives 10, and value -1 matches nothing and returns baseScore.
            for (int i = m_orderedTargets.Count - 1; i >= 0; i--)
            {
                int target = m_orderedTargets[i];
                if (value >= target)
                {
                    return m_scores[target][k_score];
                }
            }

            return baseScore;
        }
    }
}
