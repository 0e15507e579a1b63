/*
 * Builds a FlowerShopConfig from a JSON string, filling each setting from its key when present and
 * from a newly constructed default FlowerShopConfig otherwise. The JSON is parsed once, and its
 * top-level key names are copied into a list that each lookup checks before reading. Two scale
 * limits are clamped so they are never negative, and the rotate-and-scale flag is forced on when
 * both gesture thresholds are zero or below. Slot cost scores and slot cost types each accept
 * either an array key or a single-value key, and the array wins when both appear. The gathered
 * values are passed by position to the full FlowerShopConfig constructor.
 */
namespace Beldabex
{
    using Alvotia.Parsing;
    using UnityEngine;
    using System.Collections.Generic;
    using System.Diagnostics;
    using SimpleJSON;

    public class FlowerShopConfigLoader
    {
        /// <summary>
        /// Key names looked up in the parsed JSON object; each one feeds one argument of the
        /// FlowerShopConfig constructor.
        /// </summary>
        public const string k_ArrangementRewardMultiplier = "arng_reward_mult";
        public const string k_sellButtonEffectIntervalMin = "sell_button_effect_interval_min";
        public const string k_sellButtonEffectIntervalMax = "sell_button_effect_interval_max";
        public const string k_AdTimeInterval = "ad_time_interval";
        public const string k_StockedAds = "stocked_ads";
        public const string k_AdTimeValue = "ad_time_value";
        public const string k_DisableAdSwitch = "disable_ad_switch";
        public const string k_customizationScaleMin = "custom_scale_min";
        public const string k_customizationScaleMax = "custom_scale_max";
        public const string k_customizationScaleThreshold = "custom_scale_threshold";
        public const string k_customizationRotationThreshold = "custom_rotation_threshold";
        public const string k_simultaneousRotateAndScale = "rotate_and_scale";
        public const string k_arrangementFlowerRemoveDistance = "remove_dist";
        public const string k_layoutSlotMax = "layout_slot_max";
        /// <summary>
        /// The singular and plural slot cost keys are alternatives: the plural key holds an array,
        /// and the singular key holds one value that becomes a one-element array.
        /// </summary>
        public const string k_layoutSlotCostScore = "layout_slot_cost_score";
        public const string k_layoutSlotCostScores = "layout_slot_cost_scores";
        public const string k_layoutSlotCostType = "layout_slot_cost_type";
        public const string k_layoutSlotCostTypes = "layout_slot_cost_types";
        public const string k_arrangementUpgradeNames = "arng_upgrades";

        public virtual FlowerShopConfig CreateConfigFromJson(string json)
        {
            JSONNode node = JSON.Parse(json);
            // An invalid parse returns null instead of a config, so callers must handle null. The
            // current source line number is passed to the validity check along with the node.
            if (!JsonUtil.IsNodeValid(node, new StackTrace(true).GetFrame(0).GetFileLineNumber()))
            {
                return null;
            }

            // Presence is tested against this key list, so a key that is present with any value
            // takes the JSON value rather than the default.
            List<string> jsonKeys = new List<string>(node.Keys);
            // Only its fields and getters are read, as the fallback for each key that is absent.
            FlowerShopConfig defaultConfig = new FlowerShopConfig();

            float arrangementRewardMultiplier = jsonKeys.Contains(k_ArrangementRewardMultiplier) ? node[k_ArrangementRewardMultiplier].AsFloat : defaultConfig.m_arrangementRewardMultiplier;
            float sellButtonEffectIntervalMin = jsonKeys.Contains(k_sellButtonEffectIntervalMin) ? node[k_sellButtonEffectIntervalMin].AsFloat : defaultConfig.m_sellButtonEffectIntervalMin;
            float sellButtonEffectIntervalMax = jsonKeys.Contains(k_sellButtonEffectIntervalMax) ? node[k_sellButtonEffectIntervalMax].AsFloat : defaultConfig.m_sellButtonEffectIntervalMax;

            int m_adTimeInterval = jsonKeys.Contains(k_AdTimeInterval) ? node[k_AdTimeInterval].AsInt : defaultConfig.m_adTimeInterval;
            int m_stockedAds = jsonKeys.Contains(k_StockedAds) ? node[k_StockedAds].AsInt : defaultConfig.m_stockedAds;
            int m_adTimeValue = jsonKeys.Contains(k_AdTimeValue) ? node[k_AdTimeValue].AsInt : defaultConfig.m_adTimeValue;
            bool m_disableAdSwitch = jsonKeys.Contains(k_DisableAdSwitch) ? node[k_DisableAdSwitch].AsBool : defaultConfig.m_disableAdSwitch;

            // Negative values from JSON are clamped to zero, so -0.5 becomes 0. Default values are
            // used as they are, without clamping.
            float customizationScaleMin = jsonKeys.Contains(k_customizationScaleMin) ? Mathf.Max(0, node[k_customizationScaleMin].AsFloat) : defaultConfig.m_customizationScaleMin;
            float customizationScaleMax = jsonKeys.Contains(k_customizationScaleMax) ? Mathf.Max(0, node[k_customizationScaleMax].AsFloat) : defaultConfig.m_customizationScaleMax;

            float customizationScaleThreshold = jsonKeys.Contains(k_customizationScaleThreshold) ? node[k_customizationScaleThreshold].AsFloat : defaultConfig.m_customizationScaleThreshold;
            float customizationRotationThreshold = jsonKeys.Contains(k_customizationRotationThreshold) ? node[k_customizationRotationThreshold].AsFloat : defaultConfig.m_customizationRotationThreshold;
            bool simultaneousRotateAndScale = jsonKeys.Contains(k_simultaneousRotateAndScale) ? node[k_simultaneousRotateAndScale].AsBool : defaultConfig.m_simultaneousRotateAndScale;
            // With a scale threshold of 0 and a rotation threshold of -1, the flag is forced true
            // whatever rotate_and_scale says. A scale threshold of 0 with a rotation threshold of
            // 5 keeps the JSON or default value.
            if (customizationScaleThreshold <= 0 && customizationRotationThreshold <= 0)
            {
                // Using threshold of zero (or less than zero) to change single click-or-touch into a drag gesture can result
                // results in unpredictable behavior with TUIO in Unity Editor
                simultaneousRotateAndScale = true;
            }

            // The distance that arrangement flowers are allowed to move from their starting point 
            // of the origin before they are automatically removed.
            float arrangementFlowerRemoveDistance = jsonKeys.Contains(k_arrangementFlowerRemoveDistance) ? node[k_arrangementFlowerRemoveDistance].AsFloat : defaultConfig.m_arrangementFlowerRemoveDistance;

            int layoutSlotMax = jsonKeys.Contains(k_layoutSlotMax) ? node[k_layoutSlotMax].AsInt : defaultConfig.m_layoutSlotMax;

            List<int> costScoreList = new List<int>();
            // The array key is checked first, so when both keys exist the single value is ignored.
            // An empty array gives an empty list and does not fall back to the defaults.
            if (jsonKeys.Contains(k_layoutSlotCostScores))
            {
                JSONArray arrayNode = node[k_layoutSlotCostScores].AsArray;
                for (int i = 0; i < arrayNode.Count; i++)
                {
                    costScoreList.Add(arrayNode[i].AsInt);
                }
            }
            else if (jsonKeys.Contains(k_layoutSlotCostScore))
            {
                costScoreList.Add(node[k_layoutSlotCostScore].AsInt);
            }
            else
            {
                costScoreList.AddRange(defaultConfig.getLayoutSlotCostScores());
            }


            List<string> costTypeList = new List<string>();
            if (jsonKeys.Contains(k_layoutSlotCostTypes))
            {
                JSONArray arrayNode = node[k_layoutSlotCostTypes].AsArray;
                for (int i = 0; i < arrayNode.Count; i++)
                {
                    // Each element goes through JsonUtil.ValidateString with "gems" as the second
                    // argument. The type list and the score list are built separately, and their
                    // lengths are not compared here.
                    costTypeList.Add(JsonUtil.ValidateString(arrayNode[i], "gems"));
                }
            }
            else if (jsonKeys.Contains(k_layoutSlotCostType))
            {
                costTypeList.Add(JsonUtil.ValidateString(node[k_layoutSlotCostType], "gems"));
            }
            else
            {
                costTypeList.AddRange(defaultConfig.getLayoutSlotCostTypes());
            }


            List<string> arrangementUpgradeNames = new List<string>();
            // Upgrade names have only an array form; each element is validated with an empty
            // string as the second argument.
            if (jsonKeys.Contains(k_arrangementUpgradeNames))
            {
                JSONArray arrayNode = node[k_arrangementUpgradeNames].AsArray;
                for (int i = 0; i < arrayNode.Count; i++)
                {
                    arrangementUpgradeNames.Add(JsonUtil.ValidateString(arrayNode[i], string.Empty));
                }
            }
            else
            {
                arrangementUpgradeNames.AddRange(defaultConfig.m_arrangementUpgradeNames);
            }

            // The arguments are positional, so their order must match the constructor's parameter
            // order. The lists are converted to arrays here.
            FlowerShopConfig flowerShopConfig = new FlowerShopConfig(arrangementRewardMultiplier, sellButtonEffectIntervalMin, sellButtonEffectIntervalMax, m_adTimeInterval, m_stockedAds,
                m_adTimeValue, m_disableAdSwitch, customizationScaleMin, customizationScaleMax, customizationScaleThreshold, customizationRotationThreshold, simultaneousRotateAndScale,
                arrangementFlowerRemoveDistance, layoutSlotMax, costScoreList.ToArray(), costTypeList.ToArray(), arrangementUpgradeNames.ToArray());

            return flowerShopConfig;
        }
    }
}
