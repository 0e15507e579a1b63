/*
 * Purchases a tool by spending one of it from the player's greenhouse. AttemptPurchase records the
 * origin, catalog entry and callback, and requires one of the tool. It then either spends it in
 * OnPurchaseSuccess, or cancels all active touches and hands the shortfall to MissingResourcesCtrl
 * in OnPurchaseFailed. Both paths report a PointOfSaleData whose cost is the tool's score
 * converted to coins and rounded up. The spend animation chains ResourceSpentCtrl instances, and
 * the first is kept in m_resourceSpentCtrl and passed to the callback.
 */
using Alvotia;
using WELRIVEX;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using TouchScript;

namespace Beldabex
{
	public class ToolPurchaseHndlr : PurchaseHndlr
	{
		public ToolPathCatalog ToolPathCat { get; set; }

		protected Action<PointOfSaleData, ResourceSpentCtrl> m_resultHndlr = null;

		protected ToolEntry m_toolEntry = default(ToolEntry);

		public ToolPurchaseHndlr()
		{
			m_player = Singleton<PlayerManager>.Instance.LocalPlayer;
		}

		public override void AttemptPurchase(string origin, string id, int tag, Action<PointOfSaleData, ResourceSpentCtrl> resultHndlr)
		{
			m_origin = origin;
			// The cast throws InvalidCastException if the id and tag resolve to an entry of
			// another type.
			m_toolEntry = (ToolEntry)BeldabexResources.GetEntryOfType(id, tag);
			m_resultHndlr = resultHndlr;

			m_requirements = new Dictionary<string, int>();
			m_requirements.Add(m_toolEntry.ID, 1);

			if(CheckResourcesAvailable())
			{
				OnPurchaseSuccess(m_toolEntry);
			}
			else
			{
				ITouchManager manager = TouchManager.Instance;
				// Every active touch is cancelled before the missing-resources flow begins.
				for(int i = 0; i < manager.NumberOfTouches; i++)
				{
					int touchID = manager.TouchAtIndex(i).Id;
					manager.CancelTouch(touchID, false);
				}
				OnPurchaseFailed();
			}
		}

		protected override bool CheckResourcesAvailable()
		{
			bool available = true;
			foreach(string id in m_requirements.Keys)
			{
				// Requirements are checked only against the greenhouse. An id missing from it, or
				// held in fewer than the required number, fails the whole check.
				if(!m_player.Greenhouse.Contains(id) || m_player.Greenhouse[id].Count < m_requirements[id])
				{
					available = false;
					break;
				}
			}
			return available;
		}

		protected override void OnPurchaseSuccess(CatalogEntry entry)
		{
			// Each requirement is deducted from the greenhouse if it holds the id, otherwise from
			// Resources, and the spent animation plays once per requirement.
			foreach(string id in m_requirements.Keys)
			{
				if(m_player.Greenhouse.Contains(id))
				{
					m_player.Greenhouse.IncrementCount(id, -m_requirements[id]);
				}
				else
				{
					m_player.Resources.IncrementCount(id, -m_requirements[id]);
				}
				PlayResourceSpentAnim();
			}
			// Clearing happens before the result is built, so data.requirements refers to the
			// now-empty dictionary.
			m_requirements.Clear();

			PointOfSaleData data;
			data.id = m_toolEntry.ID;
			// A converted value of 12.2 coins, for example, is reported as a cost of 13.
			data.cost = Mathf.CeilToInt(BeldabexResources.EconomyConverter.PointsToValue("coins", m_toolEntry.Score));
			data.requirements = m_requirements;
			data.purchaseCompletion = PurchaseType.Soft;
			data.supplimentCurrencyID = string.Empty;
			data.supplimentCost = 0;

			m_resultHndlr(data, m_resourceSpentCtrl);
		}

		protected override void OnPurchaseFailed()
		{
			MissingResourcesCtrl missingResourcesCtrl = MissingResourcesCtrl.Instance;
			// Runs when the missing-resources flow ends. True means the shortfall was bought with
			// gems: one tool is deducted and a Suppliment result is reported. False reports Failed
			// with no spent controller.
			missingResourcesCtrl.SetPurchaseListener((bool result) =>
				{
					if(result)
					{
						m_player.Greenhouse.IncrementCount(m_toolEntry.ID, -1);
						PlayResourceSpentAnim();

						PointOfSaleData data;
						data.id = m_toolEntry.ID;
						data.cost = Mathf.CeilToInt(BeldabexResources.EconomyConverter.PointsToValue("coins", m_toolEntry.Score));
						data.requirements = m_requirements;
						data.purchaseCompletion = PurchaseType.Suppliment;
						data.supplimentCurrencyID = "gems";
						data.supplimentCost = missingResourcesCtrl.SupplimentCost;

						m_resultHndlr(data, m_resourceSpentCtrl);
					}
					else
					{
						PointOfSaleData data;
						data.id = m_toolEntry.ID;
						data.cost = Mathf.CeilToInt(BeldabexResources.EconomyConverter.PointsToValue("coins", m_toolEntry.Score));
						data.requirements = m_requirements;
						data.purchaseCompletion = PurchaseType.Failed;
						data.supplimentCurrencyID = "gems";
						data.supplimentCost = missingResourcesCtrl.SupplimentCost;

						m_resultHndlr(data, null);
					}
				});

			// Only requirements found in the tool catalog are passed on, each keyed by its catalog
			// entry.
			Dictionary<CatalogEntry, int> missingRequirements = new Dictionary<CatalogEntry, int>();
			foreach(string id in m_requirements.Keys)
			{
				if(BeldabexResources.ToolCatalog.ContainsKey(id))
				{
					ToolEntry entry = BeldabexResources.ToolCatalog[id];
					missingRequirements.Add(entry, m_requirements[id]);
				}
			}
			missingResourcesCtrl.PurchaseMissingResources(m_origin, missingRequirements);
		}

		/// <summary>
		/// Detaches from the active store front before closing it, then drops the pending
		/// requirements.
		/// </summary>
		protected virtual void OnStoreClosed(Alvotia.Store.StoreFront storeFront)
		{
			Alvotia.Store.Store.Instance.ActiveStoreFront.OnStoreFrontClosedEvent -= OnStoreClosed;
			Alvotia.Store.Store.Instance.ActiveStoreFront.Close();
			m_requirements.Clear();
		}

		protected virtual void PlayResourceSpentAnim()
		{
			ResourceSpentCtrl resourceSpentCtrl = null;

			// Each new controller is linked as the next of the previous one, forming a chain. A
			// requirement outside the tool catalog returns before its already created controller
			// gets a UI or joins the chain.
			foreach(string purchasableID in m_requirements.Keys)
			{
				ResourceSpentCtrl instance = Alvotia.ResourceManagement.ResourceManager.Inventory.CreateResourceAtPath(k_resourceSpentPrefabPath).GetComponentInChildren<ResourceSpentCtrl>();

				Image cellUI = null;
				if(BeldabexResources.ToolCatalog.ContainsKey(purchasableID))
				{
					cellUI = BeldabexUIFactory.Instance.CreateUI(purchasableID, ToolPathCat).GetUI().GetComponent<Image>();
				}
				else
				{
					return;
				}

				instance.SetUI(cellUI);

				if(resourceSpentCtrl != null)
				{
					resourceSpentCtrl.SetNextResource(instance);
				}

				resourceSpentCtrl = instance;
				// The chain head is set only while the field is null, so later calls keep the
				// controller from the first animation.
				if(m_resourceSpentCtrl == null)
				{
					m_resourceSpentCtrl = resourceSpentCtrl;
				}
			}
		}
	}
}
