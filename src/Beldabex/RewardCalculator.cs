/*
 * Keeps pools of IDs the local player owns and draws random rewards from them. Start subscribes to
 * the player's Resources and Greenhouse inventory updates and builds the pools once through
 * ResetLists and UpdateIDPools; the update handlers then add newly gained items. Map entities and
 * flowers are drawn uniformly, tools by catalog weight. GetLootInCategory picks a loot category
 * and then an item, both by weight and filtered by the player's level, and falls back to a harvest
 * item built around a random tool. Each Awake overwrites the static Instance.
 */
using Beldabex;
using Alvotia.Cataloging;
using WELRIVEX;
using System.Collections.Generic;
using UnityEngine;
using Alvotia;
using Alvotia.Inventory;

namespace Beldabex
{
	public class RewardCalculator : MonoBehaviour
	{
		private const string k_shears = "shears";
		public const string k_harvest = "harvest";

		public const string k_vanityItemPurchased = "vanity_purchased";

		[SerializeField] private FlowerPathCatalog m_flwrPathCat;
		[SerializeField] private ToolPathCatalog m_toolPathCat;
		[SerializeField] private EconomyPathCatalog m_econPathCat;
		[SerializeField] private MapEntityPathCatalog m_mapEntityPathCat;

		private ToolSpawner m_toolSpawner = null;

		private WeightedRandom<string> m_toolIDs;
		private List<string> m_flwrIDs = new List<string>();
		private List<string> m_mapEntityIDs;
		private WeightedRandom<string> m_loot;

		private Player m_player = null;

		private static RewardCalculator m_instance = null;

		public FlowerPathCatalog FlowerPathCat { get { return m_flwrPathCat; } }

		public ToolPathCatalog ToolPathCat { get { return m_toolPathCat; } }

		public EconomyPathCatalog EconPathCat { get { return m_econPathCat; } }

		public MapEntityPathCatalog MapEntityPathCat { get { return m_mapEntityPathCat; } }

		public static RewardCalculator Instance
		{
			get
			{
				return m_instance;
			}
		}

	    public bool m_allowDebug;

		private void Awake()
		{
			m_instance = this;
			m_loot = new WeightedRandom<string>();
		}

		private void Start()
		{
			m_player = Singleton<PlayerManager>.Instance.LocalPlayer;
			m_player.Resources.InventoryUpdatedEvent += OnResourceAdded;
			m_player.Greenhouse.InventoryUpdatedEvent += OnGreenhouseItemAdded;
			if(Debug.isDebugBuild)
			{
				// Rebuilding the pools on player reset is hooked up only in debug builds.
				m_player.PlayerResetEvent += OnPlayerReset;
			}
			m_toolIDs = new WeightedRandom<string>();
			m_mapEntityIDs = new List<string>();
			ResetLists();
		}

		protected void OnPlayerReset(Player player)
		{
			ResetLists();
		}

		/// <summary>
		/// Must run after Start has created m_toolIDs and m_mapEntityIDs; before that, both are
		/// null.
		/// </summary>
		protected void ResetLists()
		{
			m_toolIDs.Clear();
			m_mapEntityIDs.Clear();
			UpdateIDPools();
		}

		public virtual string GetToolID()
		{
			// An empty pool returns string.Empty instead of throwing, so callers must handle that
			// value.
			if(m_toolIDs.Count <= 0)
			{
				return string.Empty;
			}

			return m_toolIDs.Get();
		}

		public virtual string GetMapEntityID()
		{
			if(m_mapEntityIDs.Count <= 0)
			{
				return string.Empty;
			}

			// Integer Range excludes its upper bound, so a count of 4 yields an index from 0 to 3.
			int index = UnityEngine.Random.Range(0, m_mapEntityIDs.Count);
			return m_mapEntityIDs[index];
		}

		public virtual string GetFlowerID()
		{
			if(m_flwrIDs.Count <= 0)
			{
				return string.Empty;
			}

			int index = UnityEngine.Random.Range(0, m_flwrIDs.Count);
			return m_flwrIDs[index];
		}

		private void OnResourceAdded(string id, int count, GameObject origin, Inventory<ItemData> inventory)
		{
			// Only map entity catalog items tagged 3, 16 or 17 qualify, and the pool's own
			// Contains check keeps each ID in it at most once.
			if(!m_mapEntityIDs.Contains(id) && BeldabexResources.MapEntityCatalog.ContainsKey(id) && m_player.Resources.Contains(id))
			{
				ItemData data = m_player.Resources[id].Data;
				if(data.Tag == 3 || data.Tag == 16 || data.Tag == 17)
				{
					m_mapEntityIDs.Add(data.ID);
				}
			}
		}

		private void OnGreenhouseItemAdded(string id, int count, GameObject origin, Inventory<GreenhouseItemData> inventory)
		{
			// The shears are never added to the tool pool.
			if(id.Equals(k_shears))
			{
				return;
			}
		
			if(m_player.Greenhouse.Contains(id))
			{
				ItemData data = m_player.Greenhouse[id].Data;
				// Tag 5 items go to the flower pool without a duplicate check. Tags 7 and 8 go to
				// the weighted tool pool, where entries of zero or negative weight are left out
				// and so can never be drawn.
				if(data.Tag == 5)
				{
					m_flwrIDs.Add(data.ID);
				}
				else if(data.Tag == 7 || data.Tag == 8)
				{
					ToolEntry entry = null;
					BeldabexResources.ToolCatalog.TryGetValue(data.ID, out entry);
					if(entry != null)
					{
						if(entry.Weight > 0)
						{
							m_toolIDs.Add(entry.ID, entry.Weight);
						}
					}
					else if(m_allowDebug)
					{
						Debug.LogError("Tool Entry was not found. " + data.ID + " was not added to the weighted list for tools.");
					}
				}
			}
		}

		private void UpdateIDPools()
		{
			// CopyTo takes an out parameter, so the preallocated array is replaced by whatever it
			// assigns.
			InventoryEntry<ItemData>[] mapEntities = new InventoryEntry<ItemData>[m_player.Resources.EntryCount];
			m_player.Resources.CopyTo(out mapEntities);
			foreach(InventoryEntry<ItemData> item in mapEntities)
			{
				if(BeldabexResources.MapEntityCatalog.ContainsKey(item.ID) && m_player.Resources.Contains(item.ID))
				{
					if(item.Tag == 3 || item.Tag == 16 || item.Tag == 17)
					{
						m_mapEntityIDs.Add(item.ID);
					}
				}
			}

			InventoryEntry<GreenhouseItemData>[] greenhouseItems = new InventoryEntry<GreenhouseItemData>[m_player.Greenhouse.EntryCount];
			m_player.Greenhouse.CopyTo(out greenhouseItems);
			foreach(InventoryEntry<GreenhouseItemData> item in greenhouseItems)
			{
				// Unlike the incremental greenhouse handler, this initial scan also requires
				// flowers to be in the flower catalogue.
				if(BeldabexResources.FlowerCatalogue.ContainsKey(item.ID) && m_player.Greenhouse.Contains(item.ID) && 
					item.Tag == 5)
				{
					m_flwrIDs.Add(item.ID);
				}

				if(BeldabexResources.ToolCatalog.ContainsKey(item.ID) && !item.ID.Equals(k_shears) && 
					m_player.Greenhouse.Contains(item.ID))
				{
					if(item.Tag == 7 || item.Tag == 8)
					{
						ToolEntry entry = null;
						BeldabexResources.ToolCatalog.TryGetValue(item.ID, out entry);
						if(entry != null)
						{
							if(entry.Weight > 0)
							{
								m_toolIDs.Add(entry.ID, entry.Weight);
							}
						}
						else if(m_allowDebug)
						{
							Debug.LogError("Tool Entry was not found. " + item.ID + " was not added to the weighted list for tools.");
						}
					}
				}
			}
		}


		/// <summary>
		/// Draws in two stages. The first picks a category with positive weight that has at least
		/// one item allowed at the player's level. The second picks an item of that category with
		/// positive weight. For example, with categories a:3 and b:1, where b holds only level-10
		/// items and the player is level 5, only a remains, and its items are drawn by weight. An
		/// unknown id, or nothing qualifying, returns the fallback from PopulateLootItemOfType.
		/// </summary>
		public virtual LootCatalogItem GetLootInCategory(string id)
		{
			LootCatalogItem lootItem = PopulateLootItemOfType(id);

			if(BeldabexResources.LootCatalog.ContainsKey(id))
			{
				Dictionary<string, float> catagories = null;
				BeldabexResources.LootCatalog[id].m_categories.GetCopyCategories(ref catagories);
				m_loot.Clear();

				foreach(string category in catagories.Keys)
				{
					if(catagories[category] > 0)
					{
						bool catagoryFound = false;
						foreach(LootCatalogItem item in BeldabexResources.LootCatalog[id].m_lootItems.Values)
						{
							if(item.catagory == category && item.level <= m_player.Experience.Level)
							{
								catagoryFound = true;
								break;
							}
						}
						if(catagoryFound)
						{
							m_loot.Add(category, catagories[category]);
						}
					}
				}

				if(m_loot.Count > 0)
				{

					string category = m_loot.Get();
					// m_loot is reused for the item stage, so it is emptied once the category is
					// chosen.
					m_loot.Clear();

					LootCatalogEntry entry = BeldabexResources.LootCatalog[id];
					foreach(LootCatalogItem item in entry.m_lootItems.Values)
					{
						if(item.catagory == category && item.weight > 0 && m_player != null && item.level <= m_player.Experience.Level)
						{
							m_loot.Add(item.ID, item.weight);
						}
					}

					if(m_loot.Count > 0)
					{
						// The draw returns item.ID, which is used as the key into m_lootItems.
						lootItem = entry.m_lootItems[m_loot.Get()];
					}
				}
			}

			return lootItem;
		}

		/// <summary>
		/// Both switch branches build the same harvest item: a random tool ID (empty when the tool
		/// pool is empty), level 0, weight 1, and a reward of exactly 1.
		/// </summary>
		private LootCatalogItem PopulateLootItemOfType(string id)
		{
			LootCatalogItem lootItem;

			string toolId = string.Empty;
			switch(id)
			{
			case k_harvest:
				toolId = GetToolID();
				lootItem.itemID = lootItem.ID = toolId;
				lootItem.itemTag = lootItem.catagory = k_harvest;
				lootItem.level = 0;
				lootItem.rewardMin = lootItem.rewardMax = 1;
				lootItem.weight = 1;
				break;
			default:
				toolId = GetToolID();
				lootItem.itemID = lootItem.ID = toolId;
				lootItem.itemTag = lootItem.catagory = k_harvest;
				lootItem.level = 0;
				lootItem.rewardMin = lootItem.rewardMax = 1;
				lootItem.weight = 1;
				break;
			}

			return lootItem;
		}
	}
}
