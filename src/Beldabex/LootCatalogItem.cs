namespace Beldabex
{
	/// <summary>
	/// One weighted reward of a loot table entry: the item, its tag and category, the minimum level,
	/// and the reward count range.
	/// </summary>
	public struct LootCatalogItem
	{
		public string ID;
		public string itemID;
		public string itemTag;
		public string catagory;
		public int level;
		public int rewardMin;
		public int rewardMax;
		public float weight;
	}
}
