/*
 * Drives the greenhouse storage upgrade dialog. Show logs how full the greenhouse is, subscribes
 * to size changes and fills the dialog with one entry per required material, showing how many are
 * owned against how many are required. Confirming runs ProceedWithPurchase, which either spends
 * the materials, grows the greenhouse by the expansion's size increment and counts the upgrade
 * under "grnhouse" in the player's resources, or hands the shortfall to MissingResourcesCtrl,
 * whose purchase callback does the same work and also saves the inventory. Both paths log the
 * average owned-to-required ratio of glass, screw and beam. Close removes the handler that Show
 * added.
 */
using Alvotia;
using UnityEngine;
using WELRIVEX;
using System.Collections.Generic;

namespace Beldabex
{
	public class GreenhouseUpgradeCtrl : StorageUpgradeCtrl 
	{
		// Only include the materials the greenhouse changes
		private const string k_glass = "glass";
		private const string k_screw = "screw";
		private const string k_beam  = "beam";

		private static Dictionary<string, int> px = null;
		private static Dictionary<string, int> py = null;

		private GameObject[] m_uiElement = new GameObject[3];

		public override string StorageKey {
			get { return "grnhouse"; }
		}

		/// <summary>
		/// These hide the base events of the same names; this class raises them from OnDialogReturn
		/// and OnDialogClosed.
		/// </summary>
		public new delegate void DialogEvent();
		public new event DialogEvent DialogCancelPressedEvent;
		public new event DialogEvent DialogReturnPressedEvent;

		protected override void Init() {
			base.Init();
			m_dialogFilePath = "Prefabs/Beldabex/Storage/GreenhouseUpgradeDlg";
		}

		public override void Show() 
		{
			base.Show();
			if (m_dialogView != null) {
				// The dialog ID takes the current Origin, which PlayerMissingResources overwrites
				// with "greenhouse_upgrade".
				m_dialogView.ID = Origin;
			}

			// Track for analytics
			long goal    = m_player.Greenhouse.Size;
			long current = m_player.Greenhouse.ItemCount;
			// Fill ratio of the greenhouse, e.g. 30 items in a size of 40 logs 0.75; a size of 0
			// logs 0 instead of dividing.
			float pct = goal > 0 ? (float)current/(float)goal : 0f;
			Alvotia.Singleton<BeldabexAnalytics>.Instance.LogGreenhouseUpgradeDlgEntered(pct, Origin);

			// Events keep duplicate subscriptions, so a second Show without a Close adds this
			// handler twice.
			if(m_player != null)
				m_player.Greenhouse.InventoryChangedSizeEvent += OnPlayerInventoryChanged;

			UpdateStorageRequirements();
		}

		public override void Close() {
			base.Close();

			if(m_player != null)
				m_player.Greenhouse.InventoryChangedSizeEvent -= OnPlayerInventoryChanged;
		}

		protected override void UpdateStorageRequirements(bool createNewIcons = true) {
			if(m_dialogView == null) return;

			// m_storageData is replaced on every call, and ProceedWithPurchase reads it later, so
			// this must have run with a dialog view before a purchase.
			m_storageData = new BeldabexStorageData("grnhouse");
			ExpansionData expansionData = m_storageData.GetExpansionData();

			if(expansionData.ItemData != null) {
				int cur = 0;
				int req = 0;
				string itemID = string.Empty;
				for (int i = 0; i < expansionData.ItemData.Count; ++i) {
					// A material the greenhouse does not hold shows a current count of 0.
					itemID = expansionData.ItemData[i].id;

					// determine the value for the material requirement
					if (m_player.Greenhouse.Contains(itemID)) {
						cur = m_player.Greenhouse[itemID].Count;
					} else {
						cur = 0;
					}
					req = expansionData.ItemData[i].count;
					
					// With false, existing icons are kept and the view gets null in place of a new
					// icon, with the refreshed counts.
					if (createNewIcons) {
						GameObject currentUI = BeldabexUIFactory.Instance.CreateUI(BeldabexResources.ToolCatalog[itemID].ID, Alvotia.Singleton<BeldabexResources>.Instance.ToolPathCatalog).AddInventorySelectable(i, DragAndDropCtrl).GetUI();

						ApplyToolTipData(currentUI, itemID);
						m_dialogView.GiveNewUI(currentUI.transform as RectTransform, itemID, cur, req);
					}
					else
					{
						m_dialogView.GiveNewUI(null, itemID, cur, req);
					}				
				}
			}
		}

		protected void ProceedWithPurchase() 
		{
			// Check if player has resources
			bool hasResources = true;
			ExpansionData data = m_storageData.GetExpansionData();

			// Maps each catalog entry to its shortfall, required minus held, e.g. 5 required and 8
			// held gives -3; materials missing from ToolCatalog are left out, and Add throws if
			// two requirements resolve to the same entry.
			Dictionary<CatalogEntry, int> entries = new Dictionary<CatalogEntry, int>();
			foreach(ExpansionItemData entry in data.ItemData)
			{
				int amount = 0;
				m_player.Greenhouse.TryGetCount( entry.id, out amount);
				if(amount < entry.count) 
				{
					hasResources = false;
				}

				ToolEntry itemData = null;
				BeldabexResources.ToolCatalog.TryGetValue(entry.id, out itemData);
				if(itemData != null)
				{
					entries.Add(itemData, entry.count - amount);
				}
			}
			
			// One short material sends the whole list, surplus entries included, to the
			// missing-resources path, and nothing is spent here.
			if(!hasResources) 
			{
				PlayerMissingResources(data, entries);
				return;
			}

			// Get the pct of the players resources compared to upgrade price
			float glassPCT = 0f;
			float screwPCT = 0f;
			float beamPCT = 0f;
			for (int i = 0; i < data.ItemData.Count; ++i) {
				string itemID = data.ItemData [i].id;
				int req = data.ItemData [i].count;
				int cur = 0;
				// Only glass, screw and beam record a ratio; every material is still deducted
				// below. Here every count covers its requirement, so ratios are at least 1, e.g.
				// 12 glass for 8 gives 1.5.
				switch (itemID) {
				case k_glass:
					m_player.Greenhouse.TryGetCount (itemID, out cur);
					if (req > 0) {
						glassPCT = (float)cur / (float)req;
					}
					break;
				case k_screw:
					m_player.Greenhouse.TryGetCount (itemID, out cur);
					if (req > 0) {
						screwPCT = (float)cur / (float)req;
					}
					break;
				case k_beam:
					m_player.Greenhouse.TryGetCount (itemID, out cur);
					if (req > 0) {
						beamPCT = (float)cur / (float)req;
					}
					break;
				default:
					break;
				}

				// Removes the full requirement of each material, whatever its id.
				m_player.Greenhouse.IncrementCount(itemID, -req);
			}

			m_player.Greenhouse.SetSize( m_player.Greenhouse.Size + data.sizeIncrement );			
			m_player.Resources.IncrementCount("grnhouse", 1);

			// Track for analytics
			float pct = (glassPCT + screwPCT + beamPCT) / 3;
			// The sum is always divided by 3, so a material absent from the requirements adds 0,
			// e.g. glass 1.5 and screw 1.0 with no beam gives about 0.83. The 0, 0 arguments mark
			// a purchase made with no supplement, unlike the 1 and SupplimentCost logged by the
			// missing-resources path.
			Alvotia.Singleton<BeldabexAnalytics>.Instance.LogGreenhouseUpgradeConfirmed(pct, 0, 0, m_player.Greenhouse.Size);

			m_dialogView.PlayUpgradeAnimation();
			// Refreshes the counts against the rebuilt storage data without creating new icons.
			UpdateStorageRequirements(false);

			if(m_onPurchaseSfx != null) 
			{
				m_onPurchaseSfx.PlaySfx();
			}
		}

		private void PlayerMissingResources(ExpansionData data, Dictionary<CatalogEntry, int> entries)
		{
			// Get the pct of the players resources compared to upgrade price
			float glassPCT = 0f;
			// Same ratios as in ProceedWithPurchase, but here they can be below 1, e.g. 3 screws
			// for 4 gives 0.75.
			float screwPCT = 0f; 
			float beamPCT = 0f;
			for (int i = 0; i < data.ItemData.Count; ++i) {
				string itemID = data.ItemData [i].id;
				int req = data.ItemData [i].count;
				int cur = 0;
				switch (itemID) {
				case k_glass:
					m_player.Greenhouse.TryGetCount (itemID, out cur);
					if (req > 0) {
						glassPCT = (float)cur / (float)req;
					}
					break;
				case k_screw:
					m_player.Greenhouse.TryGetCount (itemID, out cur);
					if (req > 0) {
						screwPCT = (float)cur / (float)req;
					}
					break;
				case k_beam:
					m_player.Greenhouse.TryGetCount (itemID, out cur);
					if (req > 0) {
						beamPCT = (float)cur / (float)req;
					}
					break;
				default:
					break;
				}
			}

			MissingResourcesCtrl missingResourcesCtrl = MissingResourcesCtrl.Instance;
			// The callback captures data and the ratios computed above, and runs only once the
			// purchase reports a result; on false nothing changes.
			missingResourcesCtrl.SetPurchaseListener(delegate(bool result) 
			{
				if(result)
				{
					foreach(ExpansionItemData entry in data.ItemData)
					{
						int amount = 0;
						// Only materials whose count lookup succeeds are deducted, each by its
						// full requirement.
						if(m_player.Greenhouse.TryGetCount(entry.id, out amount)) 
						{
							m_player.Greenhouse.IncrementCount(entry.id, -entry.count);
						}
					}
					m_player.Greenhouse.SetSize( m_player.Greenhouse.Size + data.sizeIncrement );			
					m_player.Resources.IncrementCount("grnhouse", 1);

					m_dialogView.PlayUpgradeAnimation();

					// The supplement cost is logged as the purchase type.
					int purchaseType = missingResourcesCtrl.SupplimentCost;
					float pct = (glassPCT + screwPCT + beamPCT) / 3;
					Alvotia.Singleton<BeldabexAnalytics>.Instance.LogGreenhouseUpgradeConfirmed(pct, 1, purchaseType, m_player.Greenhouse.Size);

					if(m_onPurchaseSfx != null) 
					{
						m_onPurchaseSfx.PlaySfx();
					}

					UpdateStorageRequirements(false);

					// Save player after upgrade success
					SavePlayerInventory();
				}
			});

			// Origin is set before the purchase request and stays set, so it is also the ID the
			// next Show assigns.
			Origin = "greenhouse_upgrade";
			missingResourcesCtrl.PurchaseMissingResources(Origin, entries);
		}

		protected override void OnDialogConfirm( IDialog dialog )
		{
			ProceedWithPurchase();
		}

		protected override void OnDialogReturn ( IDialog dialog )
		{
			if (DialogReturnPressedEvent != null) {
				DialogReturnPressedEvent();
			}
		}

		protected override void OnDialogClosed( IDialog dialog )
		{		
			// The controller is closed before the cancel event is raised, so listeners see it
			// already closed.
			Close();
			if (DialogCancelPressedEvent != null) {
				DialogCancelPressedEvent();
			}
		}

		protected override void OnUpgradeAniamtionEvent(Alvotia.IDialog dialog) {
			// Redraws the capacity meter against the current item count and the size after the
			// upgrade.
			m_dialogView.SetCapacityMeter(m_player.Greenhouse.ItemCount, m_player.Greenhouse.Size, "grnhouse");
		}

		protected virtual void OnPlayerInventoryChanged(long size, Alvotia.Inventory.FixedSizeInventory<GreenhouseItemData> inventory) 
		{
			
		}

		protected void ApplyToolTipData(GameObject uiElement, string id) 
		{
			ToolTipData tooltipData = new ToolTipData();
			// Title and description come from the same ToolCatalog entry that supplied the icon.
			tooltipData.m_title = BeldabexResources.ToolCatalog[id].Name;
			tooltipData.m_description = BeldabexResources.ToolCatalog[id].Description;
			InventorySelectable invSelectable = uiElement.GetComponent<InventorySelectable>();
			invSelectable.OnToolTipAction(tooltipData, false);
		}
	}
}
