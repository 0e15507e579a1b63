/*
 * Scores a value from the highest threshold at or below it: that threshold's "score" multiplied by
 * "mult" once for each step past the threshold.
 */
using System.Collections.Generic;

namespace Alvotia.Utils
{
    public class ProductScoreProvider : SimpleScoreProvider
    {
        private const string k_score = "score";
        private const string k_multiplier = "mult";

        public ProductScoreProvider(Dictionary<int, Dictionary<string, float>> scores) : base(scores)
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

                    // Runs value - target times, so value equal to target gives the plain score;
                    // e.g. score 20, mult 2, value 7 over target 5 gives 80.
                    for (int j = target; j < value; j++)
                    {
                        baseScore *= m_scores[target][k_multiplier];
                    }

                    break;
                }
            }

            return baseScore;
        }
    }
}
