/*
 * Catalog entry tying an id to an arrangement type id, slot index, cost and cost type. The
 * parameterless constructor passes an empty id, and the numeric fields start at -1 and CostType at
 * null.
 */
using WELRIVEX;

namespace Beldabex
{
    public class ArrangementLayoutEntry : CatalogEntry
    {
        public ArrangementLayoutEntry()
            : this(string.Empty)
        {
        }

        public ArrangementLayoutEntry(string id)
            : base(id)
        {
            ArrangementTypeId = string.Empty;
            SlotIndex = -1;
            Cost = -1;
            CostType = null;
        }

        public string ArrangementTypeId { get; set; }
        public int SlotIndex { get; set; }
        public int Cost { get; set; }
        public string CostType { get; set; }
    }
}
