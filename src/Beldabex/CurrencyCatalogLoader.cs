/*
 * Builds catalog entries and the economy converter from JSON text parsed with SimpleJSON. The
 * catalog loader expects a top-level array and turns each element into an entry through
 * CreateEntry and GetNewEntry, which a subclass can override to read more fields or to build its
 * own entry type. EconomyConverterJsonSerializer reads one JSON object of named ratios and per-tag
 * depreciation thresholds into a new EconomyConverter.
 */
using Alvotia.Cataloging;
using Alvotia.Debugging;
using Alvotia.Economy;
using Alvotia.Inventory;
using Alvotia.Parsing;
using Jalnodor.Libraries;
using Jalnodor.Libraries.Magic;
using Nucleus;
using SimpleJSON;
using WELRIVEX;
using System;
using UnityEngine;

namespace Beldabex {
    public class CurrencyCatalogLoader<EntryType> where EntryType : CurrencyEntry
    {
        private const string ID = "ID";
        private const string Name = "Name";
        private const string Description = "Description";
        private const string Tag = "Tag";

        public CurrencyCatalogLoader()
        {

        }

        /// <summary>
        /// Returns false, adding nothing, when the text gives no valid root or the root is not a
        /// valid array; otherwise adds one entry per element, in array order, and returns true.
        /// </summary>
        public bool Load(Catalog<EntryType> loadable, string json)
        {
            JSONNode root = JSON.Parse(json);

            if (!JsonUtil.IsNodeValid(root))
            {
                return false;
            }

            JSONArray array = root.AsArray;

            if (!JsonUtil.IsNodeValid(array))
            {
                return false;
            }


            var count = array.Count;
            for (int i = 0; i < count; ++i)
            {
                loadable.Add(CreateEntry(array[i]));
            }

            return true;
        }

        /// <summary>
        /// Each raw value goes through ValidateString with an empty-string fallback; the tag text
        /// is converted by BeldabexResources.StringToTag and stored as its int value.
        /// </summary>
        protected virtual EntryType CreateEntry(JSONNode node)
        {
            var entry = GetNewEntry(node[ID].Value.ValidateString(string.Empty));
            entry.Name = node[Name].Value.ValidateString(string.Empty);
            entry.Description = node[Description].Value.ValidateString(string.Empty);
            entry.Tag = (int)BeldabexResources.StringToTag(node[Tag].Value.ValidateString(string.Empty));
            return entry;
        }

        /// <summary>
        /// The as cast gives null unless EntryType is CurrencyEntry itself, so a loader for a
        /// derived entry type must override this, or CreateEntry throws a NullReferenceException
        /// when it sets Name.
        /// </summary>
        protected virtual EntryType GetNewEntry(string id)
        {
            return new CurrencyEntry(id) as EntryType;
        }
    }

    /// <summary>
    /// CurrencyCatalog creates entries that include the resource 
    /// path members (InventoryResourcePath and ArrangementResourcePath). 
    /// </summary>
    public class CurrencyEntry : WELRIVEX.CatalogEntry
    {
        public CurrencyEntry() : this(string.Empty)
        {
        }

        public CurrencyEntry(string id) : base(id)
        {
            // A fresh entry starts with empty, not null, paths; CreateEntry in this loader sets
            // neither path nor Score.
            Score = 0;
            InventoryResourcePath = string.Empty;
            ArrangementResourcePath = string.Empty;
        }

        public int Score
        {
            get;
            set;
        }

        public string InventoryResourcePath
        {
            get;
            set;
        }

        public string ArrangementResourcePath
        {
            get;
            set;
        }
    }

    public class EconomyConverterJsonSerializer
    {
        private const string k_pointsToTimeRatio = "time";
        private const string k_pointsToCoinsRatio = "coins";
        private const string k_pointsToGemsRatio = "gems";
        private const string k_pointsToTokensRatio = "tokens";
        private const string k_pointsToPrestigeRatio = "prestige";
        private const string k_pointsToXpRatio = "xp";
        /// <summary>
        /// These three keys are only read from the JSON: CreateConverter hands the converter
        /// different literal keys for them, so renaming a constant changes only what is read.
        /// </summary>
        private const string k_toolUsedXpRatio = "tool_used_xp";
        private const string k_vanityPurchaseXpRatio = "vanity_purchased_xp";
        private const string k_scoreToHarvestXpRatio = "harvest_xp";
        private const string k_timeToInitialInvestmentRatio = "flwr_time_coin";
        private const string k_sellRatio = "sell_ratio";
        private const string k_recipeCostMultiplier = "recipe_cost_mult";
        private const string k_depreciationRatios = "dep_ratios";
        private const string k_tag = "tag";
        private const string k_ratios = "ratios";
        private const int k_thresholdIndex = 0;
        private const int k_ratioIndex = 1;


        public EconomyConverterJsonSerializer()
        {
        }

        /// <summary>
        /// Throws ArgumentException when SimpleJSON returns null for the text.
        /// </summary>
        public static EconomyConverter CreateConverter(string json)
        {
            JSONNode node = JSON.Parse(json);

            if (node == null)
            {
                throw new ArgumentException("json could not be parsed", "json");
            }

            EconomyConverter converter = new EconomyConverter();

            // A ratio is set only when it reads as non-zero, e.g. {"coins":0.5,"gems":0} sets
            // coins to 0.5 and makes no call for gems.
            AssignRatioToConverter(k_pointsToTimeRatio, node[k_pointsToTimeRatio].AsFloat, ref converter);
            AssignRatioToConverter(k_pointsToCoinsRatio, node[k_pointsToCoinsRatio].AsFloat, ref converter);
            AssignRatioToConverter(k_pointsToGemsRatio, node[k_pointsToGemsRatio].AsFloat, ref converter);
            AssignRatioToConverter(k_pointsToTokensRatio, node[k_pointsToTokensRatio].AsFloat, ref converter);
            AssignRatioToConverter(k_pointsToPrestigeRatio, node[k_pointsToPrestigeRatio].AsFloat, ref converter);
            AssignRatioToConverter(k_pointsToXpRatio, node[k_pointsToXpRatio].AsFloat, ref converter);
            AssignRatioToConverter("tool_used_xp_ratio", node[k_toolUsedXpRatio].AsFloat, ref converter);
            AssignRatioToConverter("vanity_purchased_ratio", node[k_vanityPurchaseXpRatio].AsFloat, ref converter);
            AssignRatioToConverter("harvExp", node[k_scoreToHarvestXpRatio].AsFloat, ref converter);
            AssignRatioToConverter(k_sellRatio, node[k_sellRatio].AsFloat, ref converter);
            AssignRatioToConverter(k_recipeCostMultiplier, node[k_recipeCostMultiplier].AsFloat, ref converter);


            // Expected shape: [{"tag":..., "ratios":[[threshold, ratio], ...]}, ...]. A null item,
            // or one whose ratios is not an array, is skipped.
            var depreciationNode = node[k_depreciationRatios].AsArray;

            if (depreciationNode != null)
            {
                for (var index = 0; index < depreciationNode.Count; ++index)
                {
                    var item = depreciationNode[index];

                    if (item == null)
                    {
                        continue;
                    }

                    var ratiosNode = item[k_ratios].AsArray;

                    if (ratiosNode == null)
                    {
                        continue;
                    }

                    var tag = item[k_tag];


                    // Pairs are applied in order, e.g. [[10,0.9],[20,0.8]] calls
                    // SetManipulationRatio(tag, 10, 0.9) and then (tag, 20, 0.8).
                    var count = ratiosNode.Count;
                    for (var i = 0; i < count; ++i)
                    {
                        var ratioNode = ratiosNode[i].AsArray;
                        converter.SetManipulationRatio(tag, ratioNode[k_thresholdIndex].AsFloat, ratioNode[k_ratioIndex].AsFloat);
                    }
                }
            }
          
            return converter;
        }

        /// <summary>
        /// Negative ratios are set too; only an exact zero is skipped.
        /// </summary>
        public static void AssignRatioToConverter(string resourceKey, float ratio, ref EconomyConverter converter)
        {
            if (ratio != 0)
            {
                converter.SetEconomyRatio(resourceKey, ratio);
            }
        }
    }
}
