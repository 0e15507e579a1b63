/*
 * Base for purchase handlers. A subclass fills m_requirements in AttemptPurchase, tests them with
 * CheckResourcesAvailable, then continues in OnPurchaseSuccess or OnPurchaseFailed and reports a
 * PointOfSaleData to the caller's callback. The base success path grants one of the purchased
 * entry to the local player's Resources inventory, then marks the inventory component dirty.
 */
using Alvotia;
using WELRIVEX;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using Alvotia.Inventory;
using UnityEngine;

namespace Beldabex
{
	public abstract class PurchaseHndlr
	{		
		/// <summary>
		/// Result handed back to purchase callers: the cost in the main currency, an optional
		/// supplement cost in another currency, and how the purchase completed.
		/// </summary>
		public struct PointOfSaleData
		{
			public string id;
			public Dictionary<string, int> requirements;
			public int cost;
			public int supplimentCost;
			public string supplimentCurrencyID;
			public PurchaseType purchaseCompletion;
		}

		public enum PurchaseType
		{
			Soft,
			Suppliment,
			Hard,
			Failed,
			Storage
		}

		public bool m_allowDebug = false;		

		protected const string k_resourceSpentPrefabPath = ("Prefabs/Beldabex/UserInterface/Generic/ResourceSpentCell");

		protected Dictionary<string, int> m_requirements = null;

		protected string m_origin = string.Empty;

		protected Player m_player = null;

		protected ResourceSpentCtrl m_resourceSpentCtrl = null;

		protected MissingResourcesCtrl m_missingResourcesCtrl = null;

		public bool AllowDebug
		{
			get
			{
				// Debug output needs both the flag and a debug build.
				return m_allowDebug && Debug.isDebugBuild;
			}
		}

		public PurchaseHndlr()
		{
			m_player = Singleton<PlayerManager>.Instance.LocalPlayer;
		}

		public virtual void AttemptPurchase(string origin, IPurchasable purchasable, Action<PointOfSaleData, ResourceSpentCtrl> resultHndlr)
		{
			// Default Implementation
		}

		public virtual void AttemptPurchase(string origin, string id, int tag, Action<PointOfSaleData, ResourceSpentCtrl> resultHndlr)
		{
			// Default Implementation
		}

		protected abstract bool CheckResourcesAvailable();

		protected virtual void OnPurchaseSuccess(CatalogEntry entry)
		{

			if(m_player != null)
			{
				if(m_player.Resources.Contains(entry.ID))
				{
					var item = m_player.Resources[entry.ID];
					int count = 0;
					m_player.Resources.TryGetCount(entry.ID, out count);
					int max = 0;
					m_player.Resources.TryGetMax(entry.ID, out max);
					// At the cap, the entry is replaced with one whose count and max both rise by
					// one, as long as the map entity catalog has data for the id. For example,
					// count 5 of max 5 becomes 6 of 6. Below the cap, the count is simply
					// incremented.
					if(count == max)
					{
						var data = BeldabexResources.MapEntityCatalog[entry.ID];
						if(data != null)
						{
							int min = 0;
							m_player.Resources.TryGetMin(entry.ID, out min);
							ItemData newItemData = new ItemData(entry.ID, entry.Tag);
							item = new InventoryEntry<ItemData>(newItemData, ++count, min, ++max);
							m_player.Resources.AddEntry(item, true);
						}
					}
					else
					{
						m_player.Resources.IncrementCount(entry.ID, 1);
					}
				}
				else
				{
					var data = BeldabexResources.MapEntityCatalog[entry.ID];
					if(data != null)
					{
						ItemData itemData = new ItemData(entry.ID, entry.Tag);
						// A first-time item starts at count 1 with min 0 and int.MaxValue as its
						// upper bound.
						InventoryEntry<ItemData> item = new InventoryEntry<ItemData>(itemData, 1, 0, int.MaxValue);
						m_player.Resources.AddEntry(item, true);
					}
				}
				m_player.MarkComponentDirty(Player.PlayerComponent.Inventory);
			}
		}

		protected abstract void OnPurchaseFailed();
	}
}
