/*
 * Holds the catalog data for one decor item: timing, cost, reward and resource-path fields, plus
 * two derived values.
 */
using WELRIVEX;
using UnityEngine;

namespace Beldabex
{
    public class DecorEntry : CatalogEntry
    {
        public DecorEntry() : this(string.Empty) { }

        public DecorEntry(string id) : base(id)
        {
            // Both paths start empty rather than null.
            InventoryResourcePath = string.Empty;
            ArrangementResourcePath = string.Empty;
        }

        public int Score { get { return ShippingScore + CostScore; } }

        /// <summary>
        /// True only when neither the shipping time nor the cost score is above zero.
        /// </summary>
        public bool Unlimited { get { return (ShippingTime <= 0) && (CostScore <= 0); } }

        public int ShippingScore { get; set; }
        public int ShippingTime { get; set; }

        public int CostScore { get; set; }
        public string CostType { get; set; }

        public int CoinCost { get; set; }
        public int GemCost { get; set; }

        public string RewardType { get; set; }

        public int CoinReward { get; set; }
        public int ExperienceReward { get; set; }
        public int PrestigeReward { get; set; }

        public string InventoryResourcePath { get; set; }

        public string ArrangementResourcePath { get; set; }
    }

}
