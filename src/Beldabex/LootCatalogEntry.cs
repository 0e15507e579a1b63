/*
 * Catalog entry holding loot items by id, plus a struct of category weights.
 */
using System.Collections.Generic;

namespace Beldabex
{
	public struct LootCatalogCategories
	{
		/// <summary>
		/// Controls having the cataloged categories (and their weights) from the client-side.
		/// </summary>
		private Dictionary<string, float> categories;

		public void AddCategory(string id, float weight)
		{
			// A default struct has no dictionary, so it is created on the first add.
			if (categories == null)
			{
				categories = new Dictionary<string, float>();
			}

			// A repeated id keeps its first weight; later adds with that id are ignored.
			if (!categories.ContainsKey(id))
			{
				categories.Add(id, weight);
			}
		}

		public void GetCopyCategories(ref Dictionary<string, float> cat)
		{
			cat = categories;
		}
	}

	public class LootCatalogEntry : WELRIVEX.CatalogEntry
	{
		public LootCatalogCategories m_categories;
		public Dictionary<string, LootCatalogItem> m_lootItems;

		public LootCatalogEntry() : this(string.Empty)
		{
		}

		public LootCatalogEntry(string id) : base(id)
		{
			m_lootItems = new Dictionary<string, LootCatalogItem>();
		}
	}
}
