/*
 * Scores a value from the highest threshold at or below it: that threshold's "score" plus "add"
 * for each step past the threshold.
 */
using System.Collections.Generic;

namespace Alvotia.Utils
{
    public class AdditiveScoreProvider : SimpleScoreProvider
    {
        private const string k_score = "score";
        private const string k_add = "add";

        public AdditiveScoreProvider(Dictionary<int, Dictionary<string, float>> scores) : base(scores)
        {
        }

        public override float GetScoreForValue(float baseScore, int value)
        {
            for (int i = m_orderedTargets.Count - 1; i >= 0; i--)
            {
                int target = m_orderedTargets[i];
                if (value >= target)
                {
                    baseScore = m_scores[target][k_score];
                    // For example, target 5 with score 20 and add 3, and value 8: 20 + (8 - 5) * 3
                    // = 29.
                    baseScore += ((value - target) * m_scores[target][k_add]);
                    break;
                }
            }

            return baseScore;
        }
    }
}
