/*
 * Models reward-multiplier brackets on a score scale. Each ScoreBracket covers a score range and
 * maps a score inside it onto named value ranges. DecorConfig keeps its brackets sorted by upper
 * bound, with each lower bound chained to the previous upper bound. It finds the bracket for a
 * score and turns a score into stars in proportion to that bracket's position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Beldabex
{
    public class ScoreBracket
    {
        public MinMax scoreRange;
        /// <summary>
        /// Output range per key; GetValue returns its default for any key missing here.
        /// </summary>
        private Dictionary<string, MinMax> valueRanges;

        public ScoreBracket()
        {
            scoreRange = new MinMax();
            valueRanges = new Dictionary<string, MinMax>();
        }

        public ScoreBracket(float min, float max)
        {
            scoreRange = new MinMax(min, max);
            valueRanges = new Dictionary<string, MinMax>();
        }

        public void SetValueRange(string key, float min, float max)
        {
            if (!valueRanges.ContainsKey(key))
                valueRanges.Add(key, new MinMax(min, max));
            else
                valueRanges[key] = new MinMax(min, max);
        }

        public float GetValue(string key, float score, float defaultValue = 0)
        {
            if (!valueRanges.ContainsKey(key))
                return defaultValue;

            // The score's fraction within scoreRange, as GetPercentage gives it, drives Lerp over
            // the key's range.
            float t = scoreRange.GetPercentage(score);
            return valueRanges[key].Lerp(t);
        }

    }

    public class DecorConfig
    {
        private List<ScoreBracket> m_rewardsMultiplierBrackets;

        // constants
        private readonly float m_maxStarCount;

        // you can't create a DecorConfig until you know how many stars the player can earn
        private DecorConfig() { }

        public DecorConfig(float maxStarCount)
        {
            m_rewardsMultiplierBrackets = new List<ScoreBracket>();
            m_maxStarCount = maxStarCount;
        }

        public IList<ScoreBracket> GetRewardsMultiplierBrackets()
        {
            return m_rewardsMultiplierBrackets.AsReadOnly();
        }

        public ScoreBracket GetRewardsMultiplierBracket(float score)
        {
            int index = GetRewardsMultiplierBracketIndex(score);

            return (index < 0) ? null : m_rewardsMultiplierBrackets[index];
        }

        /// <summary>
        /// Returns -1 only with no brackets; otherwise negative scores map to the first bracket and
        /// uncontained scores to the last.
        /// </summary>
        public int GetRewardsMultiplierBracketIndex(float score)
        {
            if (m_rewardsMultiplierBrackets.Count == 0)
                return -1;

            if (score < 0)
                return 0;

            for (int i = 0; i < m_rewardsMultiplierBrackets.Count; i++)
            {
                if (m_rewardsMultiplierBrackets[i].scoreRange.Contains(score))
                    return i;
            }

            return m_rewardsMultiplierBrackets.Count - 1;
        }

        /// <summary>
        /// AddScoreBracket keeps the list sorted by max, so the last bracket's max is the top of
        /// the scale.
        /// </summary>
        public float GetMaxScore()
        {
            if (m_rewardsMultiplierBrackets.Count > 0)
                return m_rewardsMultiplierBrackets[m_rewardsMultiplierBrackets.Count - 1].scoreRange.max;

            return 0;
        }

        public float GetStarCount(float score)
        {
            float maxscore = GetMaxScore();

            if (maxscore > 0)
            {
                int bracketIndex = GetRewardsMultiplierBracketIndex(score);
                int count = m_rewardsMultiplierBrackets.Count;
                // Stars follow bracket position, not the score within it: with 3 brackets and
                // m_maxStarCount 3, the second bracket gives 3 * 2/3 = 2.
                float diff = bracketIndex + 1;
                float count2 = count;
                return m_maxStarCount * (diff / count2);
            }
            else
                return 0;
        }

        /// <summary>
        /// After sorting by max, each min is reset to the previous max: adding 100, 50, 200 in any
        /// order yields 0..50, 50..100, 100..200.
        /// </summary>
        public ScoreBracket AddScoreBracket(float score)
        {
            ScoreBracket bracket = new ScoreBracket(0, score);

            m_rewardsMultiplierBrackets.Add(bracket);
            m_rewardsMultiplierBrackets.Sort((a, b) => a.scoreRange.max.CompareTo(b.scoreRange.max));
            
            for(int i = 0; i < m_rewardsMultiplierBrackets.Count; i++)
            {
                MinMax range = m_rewardsMultiplierBrackets[i].scoreRange;
                range.min = (i > 0) ? m_rewardsMultiplierBrackets[i - 1].scoreRange.max : 0;
                m_rewardsMultiplierBrackets[i].scoreRange = range;
            }

            return bracket;
        }

    }
}
