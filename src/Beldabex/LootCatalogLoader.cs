namespace Beldabex
{
	using System.Diagnostics;

	using UnityEngine;
	using SimpleJSON;

	using Alvotia.Parsing;
	using WELRIVEX;

	/// <summary>
	/// A class that loads a @c LootCatalogEntry like catalog from json.
	/// </summary>
	/// <typeparam name="EntryType">Entry type.</typeparam>
	public class LootCatalogLoader<EntryType> where EntryType : LootCatalogEntry
	{
		#region Keys
		private const string ID = "ID";
		private const string ItemID = "itemID";
		private const string Tag = "Tag";
		private const string ItemTag = "itemTag";
		private const string Categories = "categories";
		private const string Catagory = "category";
		private const string Name = "Name";
		private const string Description = "Description";
		private const string Weight = "weight";
		private const string Entries = "entries";
		private const string Level = "level";
		private const string RewardMin = "rwd_min";
		private const string RewardMax = "rwd_max";
		#endregion

		/// <summary>
		/// Takes a catalog, like an @c IAssetCatalog, and loads in its entries from the given JSON string.
		/// </summary>
		/// <returns><c>true</c>, if successful, <c>false</c> otherwise.</returns>
		/// <param name="loadable">The catalog of entries to populate.</param>
		/// <param name="json">The JSON data.</param>
		public bool Load(Catalog<EntryType> loadable, string json)
		{
			//Parse the JSON string
			JSONNode node = JSON.Parse(json);

			// The stack-frame line number is only passed along to JsonUtil for its validation
			// messages.
			if (!JsonUtil.IsNodeValid(node, new StackTrace(true).GetFrame(0).GetFileLineNumber()))
			{
				return false;
			}

			// The root must be a JSON array, with one catalog entry per element.
			JSONArray nodeArray = node.AsArray;

			if (!JsonUtil.IsNodeValid(nodeArray, new StackTrace(true).GetFrame(0).GetFileLineNumber()))
			{
				return false;
			}

			for (int i = 0, entryCount = nodeArray.Count ; i < entryCount ; i++)
			{				
				//Create a new entry using the information provided
				loadable.Add(CreateEntry(nodeArray[i]));
			}

			return true;
		}

		/// <summary>
		/// Creates a new @c Entry from the given @c JSONNode.
		/// </summary>
		/// <returns>A new @c Entry for the given information.</returns>
		/// <param name="node">A JSON node containing an Entry.</param>
		protected virtual EntryType CreateEntry(JSONNode node)
		{
			// starts with the ID, then loads its categories and its loot items
			EntryType catalogEntry = GetNewEntry(JsonUtil.ValidateString(node[ID.ToLower()], string.Empty));
			LoadCategoryEntries(ref catalogEntry, node);
			LoadLootItems(ref catalogEntry, node);
			return catalogEntry;
		}

		protected virtual void LoadCategoryEntries(ref EntryType entry, JSONNode node)
		{
			LootCatalogEntry lce = entry as LootCatalogEntry;

			if (lce != null)
			{
				// Categories without an id are skipped. Their weight falls back to 0 when missing.
				JSONArray CategoriesEntryNode = node[Categories] as JSONArray;
				if (CategoriesEntryNode != null)
				{
					string catIDSTR = ID.ToLower();
					foreach (JSONNode categoryNode in CategoriesEntryNode)
					{
						string theCatID = JsonUtil.ValidateString(categoryNode[catIDSTR], string.Empty);
						float theCatWeight = categoryNode[Weight].AsFloat;
						if (!string.IsNullOrEmpty(theCatID))
						{
							entry.m_categories.AddCategory(theCatID, theCatWeight);
						}
					}
				}
			}
		}

		protected virtual void LoadLootItems(ref EntryType entry, JSONNode node)
		{
			LootCatalogEntry lce = entry as LootCatalogEntry;

			if (lce != null)
			{
				JSONArray lootItemsNode = (node[Entries] as JSONArray);
				if (lootItemsNode != null)
				{
					string nodeID = ID.ToLower();

					//Grab each entry
					foreach (JSONNode lootEntryNode in lootItemsNode)
					{
						// Each field has a fallback. The id falls back to itemID, category and
						// itemTag fall back to each other, and itemID falls back to the id.
						string lootItemID = JsonUtil.ValidateString(lootEntryNode[nodeID], string.Empty);
						if (string.IsNullOrEmpty(lootItemID)) { lootItemID = JsonUtil.ValidateString(lootEntryNode[ItemID], string.Empty); }

						if (!string.IsNullOrEmpty(lootItemID))
						{
							LootCatalogItem entryItem = new LootCatalogItem();

							entryItem.ID = lootItemID;
							entryItem.level = lootEntryNode[Level].AsInt;
							entryItem.weight = lootEntryNode[Weight].AsFloat;
							entryItem.catagory = JsonUtil.ValidateString(lootEntryNode[Catagory], string.Empty);
							if (string.IsNullOrEmpty(entryItem.catagory)) { entryItem.catagory = JsonUtil.ValidateString(lootEntryNode[ItemTag], string.Empty); }
							entryItem.itemID = JsonUtil.ValidateString(lootEntryNode[ItemID], string.Empty);
							if (string.IsNullOrEmpty(entryItem.itemID)) { entryItem.itemID = lootItemID; }
							entryItem.itemTag = JsonUtil.ValidateString(lootEntryNode[ItemTag], string.Empty);
							if (string.IsNullOrEmpty(entryItem.itemTag)) { entryItem.itemTag = JsonUtil.ValidateString(lootEntryNode[Catagory], string.Empty); }
							entryItem.rewardMin = lootEntryNode[RewardMin].AsInt;
							// A missing or non-positive reward becomes 1, e.g. rwd_min 0 becomes
							// 1. The code does not check that min stays at or below max.
							if(entryItem.rewardMin <= 0) { entryItem.rewardMin = 1; } // Safety net
							entryItem.rewardMax = lootEntryNode[RewardMax].AsInt;
							if (entryItem.rewardMax <= 0) { entryItem.rewardMax = 1; } // Safety net

							// Dictionary.Add throws on a repeated id within one entry.
							entry.m_lootItems.Add(lootItemID, entryItem);
						}
					}
				}
			}
		}

		protected virtual EntryType GetNewEntry(string id)
		{
			// With a derived EntryType this cast gives null. Subclasses must override this method
			// to return their own type.
			return new LootCatalogEntry(id) as EntryType;
		}
	}
}
