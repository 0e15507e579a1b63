namespace Beldabex
{
	/// <summary>
	/// Inventory tags by use. Greenhouse recipes are seeds.
	/// </summary>
	public enum InventoryItemTags
	{
		GREENHOUSE_RECIPE = (int)BeldabexResources.BeldabexTag.Seed
	}
}
