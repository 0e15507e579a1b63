/*
 * Drives an in-world vanity gacha. Tapping the entity rebuilds the list of coin-priced vanity
 * items and, if the player holds "vanity_gacha_cert", pushes the VanityGachaDlg dialog and fills
 * it from the current theme's VanityThemeData. The dialog's purchase event reaches
 * OnVanityPackagePurchased, which spends tokens directly or after a missing-resources purchase and
 * calls DisplayVanityReward to roll m_playerRewardID. The dialog's close event then grants that
 * reward in OnVanityDialogClosed. m_toBePurchasedPackage and m_playerRewardID carry state across
 * these steps, so purchase must come before close.
 */
using Alvotia;
using Alvotia.Audio;
using Alvotia.Inventory;
using Alvotia.ResourceManagement;
using Alvotia.EventDispatcher;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
	public class VanityGachaCtrl : MonoBehaviour
	{
		protected const string k_confirmFilePath	= "Prefabs/Beldabex/UserInterface/Generic/OnTapMessagePrefab";
		/// <summary>
		/// Divides the camera's orthographic size in CreateLockedLabel, e.g. size 6 gives zoom 2
		/// and a label scale of 0.02.
		/// </summary>
		protected const float k_baseZoomScale		= 3f;
		/// <summary>
		/// Gates the Debug.Log calls in GenerateVanityPage and TryGetThemeData.
		/// </summary>
		public bool m_allowDebug;

		[SerializeField]
		protected TouchScript.Gestures.TapGesture m_tapGesture;
		[SerializeField]
		protected GameObject m_lockedFoliageCover;


		protected VanityGachaView m_dialogView;
		protected GameObject m_worldView;
		protected List<string> m_vanityItems;
		/// <summary>
		/// Neighbour theme keys computed by SetCurrentTheme; empty when there is no neighbour.
		/// </summary>
		protected string m_prvTheme = string.Empty;
		protected string m_currentTheme = string.Empty;
		protected string m_nextTheme = string.Empty;
		protected Player m_player;
		/// <summary>
		/// Theme package for the current page, replaced from config by TryGetThemeData. The
		/// purchase and close handlers read costs, titles and gem counts from it by slot index.
		/// </summary>
		private VanityThemeData m_toBePurchasedPackage;
		/// <summary>
		/// Last rolled reward: a MapEntityCatalog key, "gems", or a featured item ID.
		/// </summary>
		private string m_playerRewardID;
		private GameObject m_lockedMsgObj;

		// *************************************//
		//          MonoBehaviour API			//
		protected virtual void Awake()
		{
			m_vanityItems = new List<string>();
			m_player = PlayerManager.Instance.LocalPlayer;
			if (m_player != null)
			{
				// Subscribing here lets the cover disappear if the certificate arrives later; if
				// it is already owned, the cover is hidden at once.
				m_player.Resources.InventoryUpdatedEvent += OnResourceItemGiven;
				if (m_player.Resources.Contains("vanity_gacha_cert"))
				{
					if (m_lockedFoliageCover != null)
					{
						m_lockedFoliageCover.gameObject.SetActive(false);
					}
				} 
			}
		}

		protected virtual void Start()
		{
			m_tapGesture.Tapped += OnEntityTapped;
			//set default view as the first theme
			foreach (string theme in BeldabexResources.GachaConfigs.m_themes.Keys)
			{
				// Picks the first non-empty key in enumeration order; if there is none,
				// m_currentTheme stays empty and GenerateVanityPage clears the view. Start sets
				// the field directly, so m_prvTheme and m_nextTheme stay empty until
				// SetCurrentTheme runs.
				if (!string.IsNullOrEmpty(theme))
				{
					m_currentTheme = theme;
					break;
				}
			}
		}

		// *************************************//
		protected virtual void SetCurrentTheme(string theme)
		{
			// Only the fields change; the dialog page is not rebuilt here.
			m_currentTheme = theme;
			// With keys [A,B,C]: theme B gives previous A and next C; A gives previous empty and
			// next B. With one theme or none, the old neighbour values are kept.
			if (BeldabexResources.GachaConfigs.m_themes.Count > 1)
			{
				m_prvTheme = string.Empty;
				m_nextTheme = string.Empty;
				bool currentIsReached = false;
				string prvTheme = string.Empty;
				// Single pass over the key order: keys before the current one update the candidate
				// previous theme; the key right after it becomes next. If the theme is absent,
				// both stay empty.
				foreach (string key in BeldabexResources.GachaConfigs.m_themes.Keys)
				{
					if (!currentIsReached)
					{
						if (key == m_currentTheme)
						{
							m_prvTheme = prvTheme;
							currentIsReached = true;
						}
						else {
							prvTheme = key;
						}
					}
					else {
						m_nextTheme = key;
						break;
					}
				}
			}
		}

		protected virtual void GenerateVanityPage()
		{
			// The placeholder survives only when the lookup fails, because TryGetThemeData assigns
			// just on success.
			m_toBePurchasedPackage = new VanityThemeData(3);
			if (TryGetThemeData(m_currentTheme, ref m_toBePurchasedPackage))
			{
				m_dialogView.SetVanityPageTheme(m_currentTheme);
				m_dialogView.SetVanityItemData(ref m_toBePurchasedPackage);
				// Each featured ID goes to the item view with the same index, so featuredItemID
				// must not be longer than the view's m_itemViews.
				for (int i = 0; i < m_toBePurchasedPackage.featuredItemID.Length; i++)
				{
					RectTransform ui = BeldabexUIFactory.Instance.CreateUI(m_toBePurchasedPackage.featuredItemID[i], BeldabexResources.Instance.MapEntityPathCatalog).GetUI().transform as RectTransform;
					m_dialogView.SetFeaturedItemAtIndex(ui, i);
				}
			}
			else {
				if (m_allowDebug) {
					Debug.Log("Current theme doesn't exist!");
				}
				m_dialogView.ClearVanityItemsData();
			}
		}

		public virtual bool TryGetThemeData(string theme, ref VanityThemeData data)
		{
			// On a miss, data keeps whatever the caller passed in.
			if (BeldabexResources.GachaConfigs.m_themes.ContainsKey(theme))
			{
				data = BeldabexResources.GachaConfigs.m_themes[theme];
				return true;
			}
			if (m_allowDebug)
			{
				Debug.Log("VanityGachaCtrl: TryGetTheme(): " +
					"Theme " + theme + " doesn't exist!");
			}
			return false;
		}

		protected void UpdateVanityItemList() {
			m_vanityItems.Clear();
			InventoryEntry<ItemData>[] lockedItems = new InventoryEntry<ItemData>[m_player.Resources.EntryCount];
			// CopyTo's out parameter supplies the array that is iterated.
			m_player.Resources.CopyTo(out lockedItems);
			for (int i = 0; i < lockedItems.Length; ++i)
			{
				// Only Vanity-tagged entries whose catalog entry costs "coins" are kept; IDs
				// missing from MapEntityCatalog are skipped.
				if (lockedItems[i].Tag == (uint)BeldabexResources.BeldabexTag.Vanity)
				{
					MapEntityEntry entry = null;
					BeldabexResources.MapEntityCatalog.TryGetValue(lockedItems[i].ID, out entry);
					if(entry != null)
					{
						if(entry.CostType == "coins")
						{
							m_vanityItems.Add(lockedItems[i].ID); //populate a list of vanity items not owned
						}
					}
				}
			}
			// sort the vanity items by score
			m_vanityItems.Sort((a, b) =>
			{
				// Ascending by Score, so a fractional range in DisplayVanityReward selects a score
				// band. List.Sort is unstable, so ties come out in no fixed order.
				int score = 0;
				score = BeldabexResources.MapEntityCatalog[a].Score.CompareTo(BeldabexResources.MapEntityCatalog[b].Score);
				return score;
			});
		}

		protected void DisplayVanityReward(VanityThemeData data, int index)
		{
			// Keys of weightedItems are WeightedTypes values stored as ints, each with its
			// relative weight.
			WeightedRandom<int> weightedRandom = new WeightedRandom<int>();
			foreach (int key in data.weightedItems.Keys)
			{
				float weight = data.weightedItems[key];
				weightedRandom.Add(key, weight);
			}
			bool special = false;
			float type = (int)weightedRandom.Get();
			switch ((VanityGachaConfigs.WeightedTypes)type)
			{
				case VanityGachaConfigs.WeightedTypes.Basic:
					//pick one vanity and show                
					if (m_vanityItems.Count == 0)
					{
						// With no eligible vanity item, a Basic roll falls back to gems.
						m_playerRewardID = "gems";
						break;
					}
					// The range fractions scale the list length; e.g. 10 items with min 0.2 and
					// max 0.5 give a float in [2,5], truncated to index 2 to 5.
					float min = m_vanityItems.Count * data.randItemRange[index].min;
					float max = m_vanityItems.Count * data.randItemRange[index].max;
					float randIndex = Random.Range(min, max);
					m_playerRewardID = m_vanityItems[(int)randIndex];
					break;
				case VanityGachaConfigs.WeightedTypes.Gems:
					m_playerRewardID = "gems";
					break;
                case VanityGachaConfigs.WeightedTypes.Featured:
                    m_playerRewardID = data.featuredItemID[index];
                    special = true;
                    break;
                // Any other rolled type leaves m_playerRewardID at its previous value.
                default:
					break;
			}
			GameObject vanityPackageReward = null;
			// Map entities use the map entity path catalog; other IDs such as "gems" use the
			// economy path catalog.
			if (BeldabexResources.MapEntityCatalog.ContainsKey(m_playerRewardID))
			{
				vanityPackageReward = BeldabexUIFactory.Instance.CreateUI(m_playerRewardID, BeldabexResources.Instance.MapEntityPathCatalog).GetUI();
			}
			else {
				vanityPackageReward = BeldabexUIFactory.Instance.CreateUI(m_playerRewardID, BeldabexResources.Instance.EconomyPathCatalog).GetUI();
			}

			if(m_dialogView != null && m_playerRewardID != null)
			{
				if(vanityPackageReward != null)
				{
					// Raycasts are disabled so the reward image does not catch taps during the
					// animation; VanityGachaView.Close turns them back on.
					Image[] vanityItemImages = vanityPackageReward.GetComponentsInChildren<Image>();
					foreach(Image image in vanityItemImages)
					{
						image.raycastTarget = false;
					}
					m_dialogView.PlayRewardAnimation(vanityPackageReward.transform, special);
				}
			}
			// Saves after the roll, once the caller has already deducted the tokens.
			m_player.Save();
		}

		// *************************************//
		public virtual void OnBackPagePressed(VanityGachaView.ActivePageButtons dir)
		{
			if (dir == VanityGachaView.ActivePageButtons.Left)
			{
				SetCurrentTheme(m_prvTheme);
			}
		}

		public virtual void OnForwardPagePressed(VanityGachaView.ActivePageButtons dir)
		{
			// only goes forward to the next page
			if (dir == VanityGachaView.ActivePageButtons.Right)
			{
				SetCurrentTheme(m_nextTheme);
			}
		}

		protected virtual void OnEntityTapped(object sender, System.EventArgs e)
		{
			// The list is rebuilt on every tap, even when the gacha is still locked.
			UpdateVanityItemList();
			if (!m_player.Resources.Contains("vanity_gacha_cert")) {
				return;
			}
			ShowDialog();
			GenerateVanityPage();
			BeldabexAnalytics.Instance.LogVanityGachaOpened(m_player.Resources["tokens"].Count);
		}

		protected virtual void OnVanityPackagePurchased(ref VanityThemeData data)
		{
			// data.index is set by VanityGachaView.FirePurchasedEvent; costs and titles are still
			// read from m_toBePurchasedPackage.
			int index = data.index;
			int curPlayerTokens = 0;
			m_player.Resources.TryGetCount("tokens", out curPlayerTokens);
			if (curPlayerTokens >= m_toBePurchasedPackage.cost[index])
			{
				m_player.Resources.IncrementCountAndClamp("tokens", -(m_toBePurchasedPackage.cost[index]));
				int cost = m_toBePurchasedPackage.cost[index];
				// Fraction of the cost the player held before paying, e.g. 150 tokens for a cost
				// of 100 gives 1.5; a zero cost gives 0.
				float pct = cost > 0 ? curPlayerTokens / (float)cost : 0;
				BeldabexAnalytics.Instance.TokenPurchase(m_toBePurchasedPackage.title[index], cost, pct);
				DisplayVanityReward(m_toBePurchasedPackage, index);
				EventDispatcher.PushEvent("Vanity_OnPackagePurchased");
				if (m_dialogView != null)
				{
					m_dialogView.UpdateView();
				}
				return;
			}
			// Missing Resources path
			MissingResourcesCtrl missingResourcesCtrl = MissingResourcesCtrl.Instance;
			// Runs when the purchase completes; curPlayerTokens is the pre-purchase balance, so
			// pct here is below 1, e.g. 40/100 = 0.4.
			missingResourcesCtrl.SetPurchaseListener((bool result) =>
			{
				if (result)
				{
					// Log analytics event
					int cost = m_toBePurchasedPackage.cost[index];
					float pct = cost > 0 ? curPlayerTokens / (float)cost : 0;
					BeldabexAnalytics.Instance.SupplimentPurchase(m_toBePurchasedPackage.title[index], cost, pct, missingResourcesCtrl.SupplimentCost);

					// Deduct curreny and generate reward
					m_player.Resources.IncrementCountAndClamp("tokens", -m_toBePurchasedPackage.cost[index]);
					DisplayVanityReward(m_toBePurchasedPackage, index);
					EventDispatcher.PushEvent("Vanity_OnPackagePurchased");
					if (m_dialogView != null)
					{
						m_dialogView.UpdateView();
					}
				}
				return;
			});
			CurrencyEntry currencyEntry = BeldabexResources.CurrencyCatalog["tokens"];
			// Starts the missing-resource purchase for the full token cost under "vanity_gacha";
			// the listener above handles the result.
			missingResourcesCtrl.PurchaseMissingResource("vanity_gacha", currencyEntry, m_toBePurchasedPackage.cost[index]);
		}

		protected virtual void OnVanityThemeChanged(VanityGachaView.ActivePageButtons direction)
		{
		}

		protected virtual void OnVanityDialogClosed(string lastTheme)
		{
			int count = 0;
			int min = 0;
			int max = 0;
			// Only map-entity rewards are added to the inventory; "gems" and other IDs take the
			// else branch.
			if (BeldabexResources.MapEntityCatalog.ContainsKey(m_playerRewardID))
			{
				MapEntityEntry mapEntityEntry = BeldabexResources.MapEntityCatalog[m_playerRewardID];
				m_player.Resources.TryGetCount(mapEntityEntry.ID, out count);
				m_player.Resources.TryGetMin(mapEntityEntry.ID, out min);
				if (min > count)
				{
					count = min;
				}
				m_player.Resources.TryGetMax(mapEntityEntry.ID, out max);
				// A non-positive max is treated as 32767; it is then raised to at least min and to
				// count + amount so the increment cannot be capped.
				if (max <= 0)
				{
					max = 32767;
				}
				int amount = mapEntityEntry.AmtPerPurchase.GetRandomInt();

				if (max < min)
				{
					max = min;
				}
				if (max <= (count + amount))
				{
					max = count + amount;
				}
				ItemData data = new ItemData(mapEntityEntry.ID, mapEntityEntry.Tag);
				InventoryEntry<ItemData> entry = new InventoryEntry<ItemData>(data, count, min, max);
				// The entry is written with the normalized bounds before IncrementCount so the
				// grant fits within max.
				m_player.Resources.AddEntry(entry, true);
				m_player.Resources.IncrementCount(mapEntityEntry.ID, amount, m_dialogView.gameObject);
				m_player.Resources.TryGetCount(mapEntityEntry.ID, out count);
				m_player.Resources.TryGetMin(mapEntityEntry.ID, out min);
				// Raises the floor by the granted amount and rewrites the entry, e.g. min 0,
				// amount 1 ends with min 1 and count one higher.
				min = min + amount;
				data = new ItemData(mapEntityEntry.ID, mapEntityEntry.Tag);
				entry = new InventoryEntry<ItemData>(data, count, min, max);
				m_player.Resources.AddEntry(entry, true);
				// add to new gets as well
				NewItemData newItemData = new NewItemData();
				newItemData.ID = mapEntityEntry.ID;
				newItemData.Location = (int)ItemAquisitionData.NewItemLocation.VanityShop;
				newItemData.Tag = mapEntityEntry.Tag;
				m_player.ItemAquisitionData.AddNewItem(mapEntityEntry.ID, ref newItemData);
			}
			else
			{
				// can't earn the same vanity item, give gems
				int index = m_toBePurchasedPackage.index;
				// Grants the gem count of the package slot that was bought.
				m_player.Resources.IncrementCount("gems", m_toBePurchasedPackage.gemCount[index], m_dialogView.gameObject);
			}
			// Shows the dialog again, which VanityGachaView hid when the white veil reached full
			// opacity.
			m_dialogView.Dialog.SetActive(true);
		}

		protected virtual void OnResourceItemGiven(string id, int count, GameObject origin, 
			Inventory<ItemData> inventory)
		{
			if (id.Equals("vanity_gacha_cert"))
			{
				if(m_lockedFoliageCover != null)
				{
					m_lockedFoliageCover.gameObject.SetActive(false);
				}
			}
		}

		// *************************************//
		protected virtual void ShowDialog()
		{
			// A new dialog is pushed on each unlocked tap; if the pushed object is not a
			// VanityGachaView, the as-cast gives null and no handlers are attached.
			m_dialogView = DialogManager.Instance.PushDialog( Resources.Load("Prefabs/Beldabex/Dialogs/VanityGachaDlg") as GameObject, "vanity_gacha") as VanityGachaView;
			if (m_dialogView != null)
			{
				m_dialogView.VanityItemPurchasedEvent += OnVanityPackagePurchased;
				m_dialogView.VanityPageChangedEvent += OnVanityThemeChanged;
				m_dialogView.VanityDlgCloseEvent += OnVanityDialogClosed;
			}
		}

		private void CreateLockedLabel(int unlockLvl)
		{
			// The label is created once; later calls leave the existing label and its text
			// unchanged.
			if (m_lockedMsgObj == null)
			{
				m_lockedMsgObj = ResourceManager.Inventory.CreateResourceAtPath(k_confirmFilePath);
				m_lockedMsgObj.transform.position = this.transform.position;
				m_lockedMsgObj.transform.SetParent(this.transform);
				float zoomScale = Camera.main.orthographicSize / k_baseZoomScale;
				m_lockedMsgObj.transform.localScale = Vector3.one * (0.01f * zoomScale);
				ConfirmationPromptView confirmationPromptView = m_lockedMsgObj.transform.GetChild(0).GetComponent<ConfirmationPromptView>();
				confirmationPromptView.SetText("Unlocks at level " + unlockLvl);
			}
		}
	}
}
