using Alvotia;
using Alvotia.Store;
using Alvotia.Cataloging;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
	/// <summary>
	/// Main shop view. Handles stand taps and purchases, sets up the decor subshops, and announces
	/// arrived decor shipments.
	/// </summary>
	public class ShowDisplayStandsFlowerShopState : FlowerShopState
	{
		[SerializeField]
		private ArrangementAdCtrl m_adCtrl;

		[Header("Decor Shipments Arrival")]
		[SerializeField]
		private ArrangementBasePathCatalog m_basePathCatalog;
		[SerializeField]
		private ArrangementGiftPathCatalog m_giftPathCatalog;
		[SerializeField]
		private AnimatedPanel m_acceptShipmentPanel;
		[SerializeField]
		private Text m_shipmentCount;
		[SerializeField]
		private TMP_Text m_shipmentCountTMP;
		[SerializeField]
		private string m_decorShopCertificateId = "decor_shop_cert";


		#region State Implementation

		protected override void SetStateID()
		{
			StateID = (int)FlowerShopStateID.ShowDisplayStands;
		}

		public override void UpdateState(float deltaTime)
		{}

		#endregion

		public override void OnEnter ()
		{
			base.OnEnter ();

			controller.displayStandViewCtrl.OnCreateNewTapped += handleCreateNewTapped;
			controller.displayStandViewCtrl.OnSellNowTapped += handleSellNowTapped;
			controller.displayStandViewCtrl.OnWatchAdTapped += handleWatchAdTapped;
			controller.displayStandViewCtrl.OnRewardTapped += handleRewardTapped;
			controller.displayStandViewCtrl.OnPurchaseWithCoinsTapped += handlePurchaseWithCoins;
			controller.displayStandViewCtrl.OnPurchaseWithGemsTapped += handlePurchaseWithGems;

			// Centres on the stand chosen earlier. Otherwise it uses the second stand when there
			// are two or more, the only stand when there is one, and does nothing when there are
			// none.
			if (controller.selectedDisplayStandView != null)
			{
				controller.displayStandViewCtrl.CenterOn (controller.selectedDisplayStandView);
			}
			else if (controller.displayStands.Count > 1)
			{
				DisplayStand displayStand = controller.displayStands [1];
				DisplayStandView displayStandView = controller.displayStandViewCtrl.GetDisplayStandView (displayStand);
				controller.displayStandViewCtrl.CenterOn (displayStandView);
			}
			else if (controller.displayStands.Count == 1)
			{
				DisplayStand displayStand = controller.displayStands [0];
				DisplayStandView displayStandView = controller.displayStandViewCtrl.GetDisplayStandView (displayStand);
				controller.displayStandViewCtrl.CenterOn (displayStandView);
			}

			controller.ThrowShopEvents = true;
			// Subshops are rebuilt on every entry, so the set always matches the current
			// certificate state.
			controller.shopCtrl.UnloadSubshops();

			// An empty certificate id lifts the requirement, and the decor shop opens for every
			// player.
			if (string.IsNullOrEmpty(m_decorShopCertificateId) || m_player.HasCertificate(m_decorShopCertificateId))
			{
				// The base subshop is added only when the base catalog has stock; the gift subshop
				// is always added.
				if (DecorSubshopCtrl.HasInventory(BeldabexResources.DecorBaseCatalog))
				{
					controller.shopCtrl.AddSubshop(ShopCtrl.ShopType.DecorBase);
					(controller.shopCtrl.GetSubShop(ShopCtrl.ShopType.DecorBase) as DecorSubshopCtrl).SelectableCells = false;
				}
				
				controller.shopCtrl.AddSubshop(ShopCtrl.ShopType.DecorGift);
				(controller.shopCtrl.GetSubShop(ShopCtrl.ShopType.DecorGift) as DecorSubshopCtrl).SelectableCells = false;
				
				controller.shopCtrl.SetGeneralAccessibility(true);
			}
			else
			{
				controller.shopCtrl.SetGeneralAccessibility(false);
			}

			// See if we have any finished decor shipments.
			AcceptDecorShipments();			
		}

		/// <summary>
		/// Shipment listening is stopped first so no arrival event reaches a state that is leaving.
		/// </summary>
		public override void OnExit ()
		{
			StopListeningForDecorShipments();
			HideDecorShipmentButton();
			HUDScene.Instance.freemiumPanel.Hide(this);

			controller.displayStandViewCtrl.OnCreateNewTapped -= handleCreateNewTapped;
			controller.displayStandViewCtrl.OnSellNowTapped -= handleSellNowTapped;
			controller.displayStandViewCtrl.OnWatchAdTapped -= handleWatchAdTapped;
			controller.displayStandViewCtrl.OnRewardTapped -= handleRewardTapped;
			controller.displayStandViewCtrl.OnPurchaseWithCoinsTapped -= handlePurchaseWithCoins;
			controller.displayStandViewCtrl.OnPurchaseWithGemsTapped -= handlePurchaseWithGems;

			// Force-closing the shop before listeners are removed lets close events still reach
			// this state.
			controller.shopCtrl.ForceClose (true);
			controller.shopCtrl.SetGeneralAccessibility(false);
			controller.ThrowShopEvents = false;

			base.OnExit ();
		}

		private void handleCreateNewTapped (DisplayStandView displayStandView)
		{
			// Every tap handler exits early while the shop is open, so stand actions never run
			// over it.
			if (controller.shopCtrl.IsShopOpen) return;
			
			controller.selectedDisplayStand = displayStandView.displayStand;
			controller.SwitchState ((int)FlowerShopStateID.SelectArrangementType);
		}

		private void handleSellNowTapped (DisplayStandView displayStandView)
		{
			if (controller.shopCtrl.IsShopOpen) return;
			
			ArrangementData arrangement = displayStandView.displayStand.arrangement;
			int cost = arrangement.GetSpeedUpCost();

			// Too few gems opens the gem store instead; nothing is charged.
			if (m_player.Resources.GetCount("gems") < cost)
			{
				// Open up the gem store.
				StoreFront sf = Store.Instance.OpenStoreFront("gems", 0f);
			}
			else
			{
				int numGems = m_player.Resources["gems"].Count;
				// Ratio of gems held to cost, measured before spending; 30 gems for a cost of 10
				// gives 3.0.
				float ratio = numGems > 0 ? (float)numGems / (float)cost : 0.0f;

				m_player.Resources.IncrementCount("gems", -cost);

				// The cost is recorded on the arrangement before prepNow runs.
				arrangement.GemsSpent = cost;
				arrangement.prepNow();

				// Record the analytics.
				BeldabexAnalytics analytics = BeldabexAnalytics.Instance;
				analytics.LogSpeedUpArrangement(ratio, cost);
			}
		}
		
		private void handleWatchAdTapped (DisplayStandView displayStandView)
		{
			// cannot view the ad if the shopped is opened.
			if (controller.shopCtrl.IsShopOpen) return;

			if (m_adCtrl != null)
			{
				m_adCtrl.ViewAd(displayStandView.displayStand.arrangement, displayStandView.GetSpeedUpAdOrigin());
				// Speed-up options are hidden once the ad is requested, whatever the ad's result.
				displayStandView.InfoView.HideSpeedUpOptions();
			}
		}
		
		private void handleRewardTapped (DisplayStandView displayStandView)
		{
			if (controller.shopCtrl.IsShopOpen) return;
			
			controller.CollectArrangementReward(displayStandView.displayStand.arrangementReward, displayStandView.CoinRewardOrigin, displayStandView.PrestigeRewardOrigin);
			// The reward is removed after collecting so a second tap cannot collect it again.
			displayStandView.displayStand.RemoveArrangementReward();
		}

		private void handlePurchaseWithCoins ()
		{
			UnityEngine.Debug.Log("handlePurchaseWithCoins()");
			// The null check comes before the open-shop check, so a missing stand is logged even
			// while the shop is open.
			if (controller.nextUnpurchasedDisplayStand == null)
			{
				UnityEngine.Debug.LogError("No next unpurchased coin display stand to purchase.");
				return;
			}

			if (controller.shopCtrl.IsShopOpen) return;
			
			int cost = controller.nextUnpurchasedDisplayStand.CoinCost;
			// A negative result is the shortfall; 80 coins against a cost of 100 gives -20.
			int numAfterPurchase = m_player.Resources.GetCount("coins") - cost;
			
			// Check for not enough coins and open up flower supplement screen.
			if (numAfterPurchase < 0)
			{
				numAfterPurchase = Mathf.Abs(numAfterPurchase);
				string standCode = "flwr_shop";
				// Coins held before the supplement buy, used for the analytics ratio.
				int currencyCount = m_player.Resources["coins"].Count;
				
				// Open up the Flower Supplement screen.
				MissingResourcesCtrl.Instance.SetPurchaseListener((bool result) => {
					// Runs only when the missing-resource purchase succeeds. The full cost is then
					// charged and one stand unit granted.
					if(result)
					{
						// collect the money
						m_player.Resources.IncrementCount("coins", -cost);
						
						// create the display case.
						m_player.Resources.IncrementCount(controller.nextUnpurchasedDisplayStand.ID, 1);
						
						// Record analytics.
						m_player.MarkComponentDirty(Player.PlayerComponent.Inventory);
						// Guards against division by zero when the cost is 0.
						float ratio = cost > 0 ? (float)currencyCount / (float)cost : 0.0f;
						BeldabexAnalytics analytics = BeldabexAnalytics.Instance;
						analytics.LogFlowerSupplimentPurchase (controller.nextUnpurchasedDisplayStand.ID, cost, ratio, MissingResourcesCtrl.Instance.SupplimentCost);
						
						controller.CreateDisplayStandFromCoins(true);
					}
				});
				CurrencyEntry currencyEntry = BeldabexResources.CurrencyCatalog["coins"];
				MissingResourcesCtrl.Instance.PurchaseMissingResource(standCode, currencyEntry, cost);
			}
			else
			{
				// Same value as cost; the ratio is coins held before paying, over the cost.
				int numBeforePurchase = controller.nextUnpurchasedDisplayStand.CoinCost;
				float ratio = numBeforePurchase > 0 ? (float)m_player.Resources["coins"].Count / (float)numBeforePurchase : 0.0f;
				
				// collect the money/
				m_player.Resources.IncrementCount("coins", -cost);
				
				// Create the display case.
				m_player.Resources.IncrementCount(controller.nextUnpurchasedDisplayStand.ID, 1);
				
				// record the purchase.
				BeldabexAnalytics analytics = Singleton<BeldabexAnalytics>.Instance;
				analytics.LogFlowerSoftPurchase (controller.nextUnpurchasedDisplayStand.ID, cost, ratio);
				
				// Make sure that the inventory saves.
				m_player.MarkComponentDirty(Player.PlayerComponent.Inventory);
				// Saved at once so coins and the new stand are stored together.
				m_player.Save ();
				
				controller.CreateDisplayStandFromCoins(true);
			}
		}
		
		private void handlePurchaseWithGems ()
		{
			UnityEngine.Debug.Log("handlePurchaseWithGems()");
			if (controller.nextGemDisplayStand == null)
			{
				UnityEngine.Debug.LogError("No next unpurchased gem display stand to purchase.");
				return;
			}
			
			if (controller.shopCtrl.IsShopOpen) return;
			
			// Same pattern as the coin path, but a shortfall opens the gem store instead of the
			// supplement screen.
			int cost = controller.nextGemDisplayStand.GemCost;
			
			// Make sure that we have enough gems.
			if (m_player.Resources.GetCount("gems") < cost)
			{
				// Open up the store so that the user can buy some gems.
				StoreFront sf = Store.Instance.OpenStoreFront("gems", 0f);
			}
			else
			{
				// Measured before the gems are taken; a cost of 0 gives a ratio of 0.
				float ratio = cost > 0 ? (float)m_player.Resources["gems"].Count / (float)cost : 0.0f;
				
				// collect the money
				m_player.Resources.IncrementCount("gems", -cost);
				
				// Create the display case.
				m_player.Resources.IncrementCount(controller.nextGemDisplayStand.ID, 1);
				
				BeldabexAnalytics analytics = Singleton<BeldabexAnalytics>.Instance;
				analytics.LogFlowerHardPurchase (controller.nextGemDisplayStand.ID, cost, ratio);
				
				SaveChanges();
				
				controller.CreateDisplayStandFromGems(true);
			}
		}

		/// <summary>
		/// Saves changes made to currency. This is virtual so that it can be overriden by
		/// the tournament mode if it is saving to a file.
		/// </summary>
		protected virtual void SaveChanges()
		{
			PlayerManager.Instance.LocalPlayer.Save();
		}

		/// <summary>
		/// Starts the listening for decor shipments.
		/// </summary>
		public void StartListeningForDecorShipments()
		{
			// Only one arrival listener can be set; an existing one is kept and a warning is
			// logged.
			if (DecorShipmentTimer.Instance != null)
			{
				if (DecorShipmentTimer.Instance.decorArrivedListener != null)
				{
					UnityEngine.Debug.LogWarning("DecorShipmentTimer already has an decorArrivedListener.  Only one can be assigned at a time.", this);
				}
				else
				{
					DecorShipmentTimer.Instance.decorArrivedListener = handleDecorShipmentArrived;
				}
			}

			if (m_player != null)
			{
				m_player.FlowerShopData.OnDecorShipmentRemoved += handleDecorShipmentRemoved;
			}
		}

		/// <summary>
		/// Stops the listening for decor shipments.
		/// </summary>
		public void StopListeningForDecorShipments()
		{
			// Delegates compare equal by target and method, so a new delegate can match the stored
			// one. The listener is cleared only if it is this state's own.
			if (DecorShipmentTimer.Instance != null && DecorShipmentTimer.Instance.decorArrivedListener == new DecorShipmentTimer.DecorArrivedDelegate(handleDecorShipmentArrived))
			{
				DecorShipmentTimer.Instance.decorArrivedListener = null;
			}

			if (m_player != null)
			{
				m_player.FlowerShopData.OnDecorShipmentRemoved -= handleDecorShipmentRemoved;
			}
		}

		#region Event Handlers
		
		private void handleDecorShipmentArrived(DecorShipmentData decorShipment)
		{
			UnityEngine.Debug.Log("Decor Shipment has arrived.");
			ShowDecorShipmentButton();
			UpdateShipmentCount(m_player.FlowerShopData.GetArrivedShipmentCount());
		}
		
		private void handleDecorShipmentRemoved(DecorShipmentData decorShipment)
		{
			UpdateShipmentCount(m_player.FlowerShopData.GetArrivedShipmentCount());
			// Check to see if all shipments have arrived as well.  If so, we can turn off the button.
			IList<DecorShipmentData> decorList = m_player.FlowerShopData.decorShipmentData;
			for (int i = 0; i < decorList.Count; ++i)
			{
				// A shipment with no time remaining still counts as arrived and keeps the button
				// shown.
				if (decorList[i].shipTimeRemaining <= 0.0f)
				{
					// Found an arrived decor shipment.  Leave the button on.
					return;
				}
			}

			HideDecorShipmentButton();
		}

		#endregion

		/// <summary>
		/// Shows the decor shipment button.
		/// </summary>
		public void ShowDecorShipmentButton()
		{
			if (m_acceptShipmentPanel != null)
			{
				m_acceptShipmentPanel.Show(this);
			}
		}

		/// <summary>
		/// Hides the decor shipment button.
		/// </summary>
		public void HideDecorShipmentButton()
		{
			if (m_acceptShipmentPanel != null)
			{
				m_acceptShipmentPanel.Hide(this);
			}
		}

		/// <summary>
		/// Updates the shipment count.
		/// </summary>
		/// <param name="count">Count.</param>
		public void UpdateShipmentCount(int count)
		{
			if (m_shipmentCount != null)
			{
				// Zero or a negative count shows blank text rather than "+0".
				m_shipmentCount.text = count > 0 ? string.Format("+{0}", count) : string.Empty;
			}

			if (m_shipmentCountTMP != null)
			{
				m_shipmentCountTMP.text = count > 0 ? string.Format("+{0}", count) : string.Empty;
			}
		}

		/// <summary>
		/// Accepts any decor shipments that are arrived.
		/// </summary>
		public void AcceptDecorShipments()
		{
			// Stop listening for and hide the button first so taht we don't get more notifications
			// for new shipments while in the process of accepting them.
			StopListeningForDecorShipments();
			HideDecorShipmentButton();

			// Arrived shipments are copied out first because RemoveDecorShipment changes the list
			// being scanned.
			List<DecorShipmentData> arrivedDecorShipments = new List<DecorShipmentData>();
			for (int i = 0; i < m_player.FlowerShopData.decorShipmentData.Count; ++i)
			{
				if (m_player.FlowerShopData.decorShipmentData[i].arrived)
				{
					arrivedDecorShipments.Add(m_player.FlowerShopData.decorShipmentData[i]);
				}
			}

			// Display them to the user with a dialog box.
			if (arrivedDecorShipments.Count > 0)
			{
				UnityEngine.Debug.Log("You have shipments!  Woot!");

				OrderArrivedDialogCtrl dialogCtrl = new OrderArrivedDialogCtrl();
				dialogCtrl.SetTitle("Order Arrived");
				dialogCtrl.SetDescription("Your order has arrived.  The following items have been added to your inventory.");
				dialogCtrl.SetButtonText("Okay");
				dialogCtrl.DialogClosedEvent += handleDecorShipmentDlgClosed;

				// Add in an icon for each.
				for (int i = 0; i < arrivedDecorShipments.Count; ++i)
				{
					// Get the path from the catalog for the icon.
					BeldabexResources.BeldabexTag tag = BeldabexResources.BeldabexTag.Undefined;
					// The base catalog is tried first, then the gift catalog; an id found in
					// neither is logged and left out of the dialog.
					ResourcePathCatalog catalog = m_basePathCatalog;
					int idx = 0;
					string path = catalog.GetPath(arrivedDecorShipments[i].id, idx);

					if (!string.IsNullOrEmpty(path))
					{
						tag = BeldabexResources.BeldabexTag.DecorBase;
					}
					else
					{
						catalog = m_giftPathCatalog;
						idx = 0;
						path = catalog.GetPath(arrivedDecorShipments[i].id, idx);

						if (!string.IsNullOrEmpty(path))
						{
							tag = BeldabexResources.BeldabexTag.DecorGift;
						}
					}

					if (string.IsNullOrEmpty(path))
					{
						UnityEngine.Debug.LogError("Could not find the icon prefab for " + arrivedDecorShipments[i].id);
					}
					else
					{
						dialogCtrl.AddIcon(arrivedDecorShipments[i].id, (int)tag, idx, catalog, GetDecorName(arrivedDecorShipments[i].id));
					}
				}

				dialogCtrl.ShowContent();

				// Need to block the shop from opening while the dialog is showing.
				controller.shopCtrl.ForceClose(false);

				// Remove the shipments.  This will add the items to the user's inventory as well.
				for (int i = 0; i < arrivedDecorShipments.Count; ++i)
				{
					m_player.FlowerShopData.RemoveDecorShipment(arrivedDecorShipments[i]);
				}
			
				// Shipment removal changes game state, so it is saved right away.
				m_player.MarkComponentDirty(Player.PlayerComponent.GameState);
				m_player.Save();
				
				// Either subshop may be missing here; this runs after OnEnter has added those that
				// apply. The base subshop is added only when it has stock.
				var baseSubShop = controller.shopCtrl.GetSubShop(ShopCtrl.ShopType.DecorBase);
				if (baseSubShop != null) baseSubShop.View.Scroller.RefreshView();
				var giftSubShop = controller.shopCtrl.GetSubShop(ShopCtrl.ShopType.DecorGift);
				if (giftSubShop != null) giftSubShop.View.Scroller.RefreshView();
			}
			else
			{
				// With no shipments, the close path runs at once so listening and the HUD panel
				// resume.
				handleDecorShipmentDlgClosed();
			}
		}

		private string GetDecorName(string decorId)
		{
			DecorEntry entry = null;

			if (BeldabexResources.DecorBaseCatalog.TryGetValue(decorId, out entry))
			{
				return entry.Name;
			}
			else if (BeldabexResources.DecorGiftCatalog.TryGetValue(decorId, out entry))
			{
				return entry.Name;
			}

			// An empty name is returned when the id is in neither decor catalog.
			return string.Empty;
		}

		private void handleDecorShipmentDlgClosed()
		{
			// The panel hidden in OnExit is shown again and listening resumes once the dialog is
			// gone.
			HUDScene.Instance.freemiumPanel.Show(this);
			StartListeningForDecorShipments();

			// Check for shipments.
			if (m_player.FlowerShopData.GetArrivedShipmentCount() > 0)
			{
				UpdateShipmentCount(m_player.FlowerShopData.GetArrivedShipmentCount());
				ShowDecorShipmentButton();
			}
			else
			{
				HideDecorShipmentButton();
			}
		}
	}
}
