/*
 * Catalogue entry for a planter. Its colour starts as Undefined, and PlanterCtrl uses it to tint
 * the seed shop.
 */
using Beldabex;
using System.Runtime.CompilerServices;

public class PlanterEntry : MapEntityEntry
{
    public PlanterEntry(string id) : base(id)
    {
        this.Colour = FlowerEntry.FlowerColour.Undefined;
    }

    public FlowerEntry.FlowerColour Colour { get; set; }
}
