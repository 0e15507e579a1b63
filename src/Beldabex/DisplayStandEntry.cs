/*
 * Catalog record for one display stand and its costs; a new entry starts with zero costs and the
 * "coins" cost type, the same fallbacks the loader uses.
 */
namespace Beldabex
{
    public class DisplayStandEntry : WELRIVEX.CatalogEntry
    {
        public DisplayStandEntry() : this(string.Empty) {}
        public DisplayStandEntry(string id) : base(id)
        {
            CostScore = 0;
            CostType = "coins";
            CoinCost = 0;
            GemCost = 0;
        }

        public int CostScore { get; set; }
        public string CostType  { get; set; }

        public int CoinCost  { get; set; }
        public int GemCost  { get; set; }
    }
}
