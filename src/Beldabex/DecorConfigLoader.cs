/*
 * Builds a DecorConfig from JSON text. The star ceiling comes from the constants object. Each
 * entry of the thresholds array then becomes one score bracket, whose optional coin, experience
 * and prestige multiplier objects set min-max ranges under the keys "coins", "xp" and "prestige".
 * Returns null when parsing yields no node.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;
using WELRIVEX;

namespace Beldabex
{
    public class DecorConfigLoader
    {
        #region private var

        const string k_constants = "constants";
        const string k_thresholds = "thresholds";
        const string k_totalScoreMax = "total_score_max";
        const string k_maxStarCount = "max_star_count";
        const string k_coinMultiplier = "coin_multiplier";
        const string k_experienceMultiplier = "experience_multiplier";
        const string k_prestigeMultiplier = "prestige_multiplier";

        const string k_min = "min";
        const string k_max = "max";

        #endregion

        public DecorConfigLoader()
        {
        }

        public virtual DecorConfig CreateConfigFromJson(string json)
        {
            DecorConfig config = null;

            JSONNode node = SimpleJSON.JSONNode.Parse(json);
            if (node == null) return config;

            float maxStars = 0.0f;
            if (node[k_constants] != null)
            {
                // Without a constants object or a star count, the config gets 0 stars, which makes
                // every GetStarCount result 0.
                maxStars = (node[k_constants][k_maxStarCount] != null) ? node[k_constants][k_maxStarCount].AsFloat : 0.0f;
            }
            config = new DecorConfig(maxStars);

            if (node[k_thresholds] != null)
            {
                JSONArray thresholds = node[k_thresholds].AsArray;
                if (thresholds != null && thresholds.Count > 0)
                {
                    foreach (JSONNode threshold in thresholds)
                    {
                        // add the bracket
                        float maxScore = threshold[k_totalScoreMax].AsFloat;
                        // Thresholds may appear in any order in the JSON, since AddScoreBracket
                        // sorts the brackets and rechains their lower bounds.
                        ScoreBracket bracket = config.AddScoreBracket(maxScore);

                        // check for value ranges
                        List<string> keys = new List<string>(threshold.Keys);

                        if (keys.Contains(k_coinMultiplier))
                        {
                            JSONNode entry = threshold[k_coinMultiplier];
                            bracket.SetValueRange("coins", entry[k_min].AsFloat, entry[k_max].AsFloat);
                        }
                        if (keys.Contains(k_experienceMultiplier))
                        {
                            JSONNode entry = threshold[k_experienceMultiplier];
                            bracket.SetValueRange("xp", entry[k_min].AsFloat, entry[k_max].AsFloat);
                        }
                        if (keys.Contains(k_prestigeMultiplier))
                        {
                            JSONNode entry = threshold[k_prestigeMultiplier];
                            bracket.SetValueRange("prestige", entry[k_min].AsFloat, entry[k_max].AsFloat);
                        }
                    }
                }
            }
            
            return config;
        }

    }
}
