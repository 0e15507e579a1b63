/*
 * Runs the decor storage upgrade flow. Show closes the shop, logs how full decor storage is, and
 * fills the dialog with one icon per required tool, each with its owned and required counts.
 * Confirming calls ProceedWithPurchase, which either spends the tools and enlarges DecorInventory
 * by the expansion's size increment, or, if any count falls short, hides the dialog and hands the
 * shortfall to MissingResourcesCtrl, whose success callback performs the same upgrade. Both paths
 * log the average owned-to-required ratio of nail, board and brick, play the upgrade animation and
 * refresh the counts on the existing icons. ShowCapacityDialog shows a storage-full notice whose
 * OK button calls Show.
 */
using System;
using System.Collections.Generic;
using Alvotia;
using UnityEngine;
using Beldabex;

namespace Beldabex
{
    public class DecorStorageUpgradeCtrl : StorageUpgradeCtrl
    {
        /// <summary>
        /// Tool ids that ProceedWithPurchase and PlayerMissingResources turn into the fill ratios
        /// logged with an upgrade.
        /// </summary>
        private const string k_nail = "nail";
        private const string k_board = "board";
        private const string k_brick = "brick";

        /// <summary>
        /// Handed to each required-tool icon created in UpdateStorageRequirements.
        /// </summary>
        [SerializeField] protected DragAndDropCtrl m_dragAndDropCtrl = null;

        public override string StorageKey
        {
            get
            {
                return "decor";
            }
        }

        protected override void Init()
        {
            base.Init();
            m_dialogFilePath = "Prefabs/Beldabex/Storage/DecorStorageUpgradeDlg";
        }

        public override void Show()
        {
            base.Show();

            // The shop stays closed while the upgrade dialog is up, and OnDialogCancel and
            // OnDialogClosed reopen it.
            if(HUDScene.Instance.shopCtrl != null)
            {
                HUDScene.Instance.shopCtrl.ForceClose();
            }

            // Only an empty Origin gets the default, so an origin set earlier, such as
            // "decor_shop_full" from ShowCapacityDialog, is kept for analytics and for the
            // missing-resources flow.
            if(string.IsNullOrEmpty(Origin))
            {
                Origin = "decor_shop";
            }

            var player = PlayerManager.Instance.LocalPlayer;
            // Logs the fill ratio as a float: 45 items in a size of 60 gives 0.75.
            BeldabexAnalytics.Instance.LogDecorUpgradeDlgEntered((float)player.DecorInventory.ItemCount / (float)player.DecorInventory.Size, Origin);
            UpdateStorageRequirements(true);
        }

        protected override void UpdateStorageRequirements(bool createNewIcons = true)
        {
            // Storage data is rebuilt on each call rather than kept, and ProceedWithPurchase later
            // reads its expansion data from this same instance.
            m_storageData = new BeldabexStorageData("decor");
            var expansionData = m_storageData.GetExpansionData();

            // Nothing is shown when the expansion has no item list or no dialog view exists.
            if (expansionData.ItemData != null && m_dialogView != null)
            {
                int playerCount = 0;
                int itemRequirement = 0;
                string itemID = string.Empty;

                for (int i = 0; i < expansionData.ItemData.Count; ++i)
                {
                    itemID = expansionData.ItemData[i].id;
                    
                    // A tool with no Greenhouse entry counts as 0 owned.
                    if(m_player.Greenhouse.Contains(itemID))
                    {
                        playerCount = m_player.Greenhouse[itemID].Count;
                    }
                    else
                    {
                        playerCount = 0;
                    }

                    itemRequirement = expansionData.ItemData[i].count;

                    // With createNewIcons false the view gets a null transform and only the counts
                    // change, which is how counts are refreshed after an upgrade without building
                    // the icons again.
                    if (createNewIcons)
                    {
                        // The icon is built from the tool catalog entry and made a shop selectable
                        // with index i that uses the drag-and-drop controller.
                        var uiElement = BeldabexUIFactory.Instance.CreateUI(BeldabexResources.ToolCatalog[itemID].ID, BeldabexResources.Instance.ToolPathCatalog).AddShopSelectable(i, m_dragAndDropCtrl).GetUI();
                        ApplyItemUI(uiElement.transform as RectTransform, i, itemID);
                        m_dialogView.GiveNewUI(uiElement.transform as RectTransform, itemID, playerCount, itemRequirement);
                    }
                    else
                    {
                        m_dialogView.GiveNewUI(null, itemID, playerCount, itemRequirement);
                    }
                }
            }
        }

        protected void ProceedWithPurchase()
        {
            bool canFinalize = true;
            var expansionData = m_storageData.GetExpansionData();
            // Collects every required tool that has a catalog entry, paired with required minus
            // owned, so tools the player already has enough of appear with zero or a negative
            // number.
            Dictionary<WELRIVEX.CatalogEntry, int> missingEntries = new Dictionary<WELRIVEX.CatalogEntry, int>();

            //Check to make sure the player has the requirements
            foreach (var item in expansionData.ItemData)
            {
                int count = 0;
                m_player.Greenhouse.TryGetCount(item.id, out count);

                // A single short item is enough to send the whole purchase to the
                // missing-resources flow.
                if (count < item.count)
                {
                    canFinalize = false;
                }

                ToolEntry tool = null;
                BeldabexResources.ToolCatalog.TryGetValue(item.id, out tool);
                if (tool != null)
                {
                    missingEntries.Add(tool, item.count - count);
                }
            }

            if (!canFinalize)
            {
                //Once player no longer has the resources available player should be taken back offering resources
                PlayerMissingResources(expansionData, missingEntries);
                
                return;
            }

            // Ratios are read before the counts are deducted below. Each is owned over required
            // and can exceed 1: 6 nails against 4 required gives 1.5.
            float nailPerc = 0.0f;
            float boardPerc = 0.0f;
            float brickPerc = 0.0f;
            for (int i = 0; i < expansionData.ItemData.Count; ++i)
            {
                string id = expansionData.ItemData[i].id;
                int amt = expansionData.ItemData[i].count;
                int playerAmt = 0;

                switch (id)
                {
                    case k_nail:
                        m_player.Greenhouse.TryGetCount(id, out playerAmt);
                        // A required count of 0 leaves the ratio at 0 instead of dividing by zero.
                        if (amt > 0) nailPerc = (float)playerAmt / amt;
                        break;
                    case k_board:
                        m_player.Greenhouse.TryGetCount(id, out playerAmt);
                        if (amt > 0) boardPerc = (float)playerAmt / amt;
                        break;
                    case k_brick:
                        m_player.Greenhouse.TryGetCount(id, out playerAmt);
                        if (amt > 0) brickPerc = (float)playerAmt / amt;
                        break;
                }

                // Every listed requirement is spent, including ids other than the three above.
                m_player.Greenhouse.IncrementCount(id, -amt);
            }

            m_player.DecorInventory.SetSize(m_player.DecorInventory.Size + expansionData.sizeIncrement);
            // The sum is always divided by 3, so with nails and boards exactly met and no bricks
            // listed the value is (1 + 1 + 0) / 3, about 0.67.
            float toolPercentage = (nailPerc + boardPerc + brickPerc) / 3f;
            // The 0 and 0 mark a purchase made without buying missing resources; the
            // missing-resources path logs 1 and the supplement cost instead.
            BeldabexAnalytics.Instance.LogDecorUpgradeConfirmed(toolPercentage, 0, 0, m_player.DecorInventory.Size);
            // Adds 1 to the player's "decor" resource count for each completed upgrade.
            m_player.Resources.IncrementCount("decor", 1);
            m_dialogView.PlayUpgradeAnimation();
            // Refreshes the counts on the existing icons without recreating them.
            UpdateStorageRequirements(false);

            if(m_onPurchaseSfx != null)
            {
                m_onPurchaseSfx.PlaySfx();
            }
        }

        /// <summary>
        /// Computes the same fill ratios as ProceedWithPurchase and registers a callback that
        /// completes the upgrade if the missing resources are bought. It then hides the upgrade
        /// dialog and opens the missing-resources purchase for the given entries.
        /// </summary>
        private void PlayerMissingResources(ExpansionData data, Dictionary<WELRIVEX.CatalogEntry,int> entries)
        {
            float nailPerc = 0.0f;
            float boardPerc = 0.0f;
            float brickPerc = 0.0f;
            for (int i = 0; i < data.ItemData.Count; ++i)
            {
                string id = data.ItemData[i].id;
                int amt = data.ItemData[i].count;
                int playerAmt = 0;

                switch (id)
                {
                    case "nail":
                        m_player.Greenhouse.TryGetCount(id, out playerAmt);
                        if(amt > 0) nailPerc = (float)playerAmt / amt;
                        break;
                    case "board":
                        m_player.Greenhouse.TryGetCount(id, out playerAmt);
                        if (amt > 0) boardPerc = (float)playerAmt / amt;
                        break;
                    case "brick":
                        m_player.Greenhouse.TryGetCount(id, out playerAmt);
                        if (amt > 0) brickPerc = (float)playerAmt / amt;
                        break;
                }
            }

            // Captured by the callback, so the ratio logged is the one from before any resources
            // were bought.
            float toolPercentage = (nailPerc + boardPerc + brickPerc) / 3f;

            MissingResourcesCtrl missingResourcesCtrl = MissingResourcesCtrl.Instance;
            // The listener is set before PurchaseMissingResources is called, so the result of that
            // purchase reaches this callback.
            missingResourcesCtrl.SetPurchaseListener((bool result) =>
            {
                if (result)
                {
                    foreach (var item in data.ItemData)
                    {
                        int playerAmt = 0;
                        // Only items with a Greenhouse entry are deducted, and each loses its full
                        // required count rather than the amount it held.
                        if (m_player.Greenhouse.TryGetCount(item.id, out playerAmt))
                        {
                            m_player.Greenhouse.IncrementCount(item.id, -item.count);
                            
                        }
                    }
                   
                    m_player.DecorInventory.SetSize(m_player.DecorInventory.Size + data.sizeIncrement);
                    // Read when the callback runs, not when the listener is registered.
                    int missingAmount = missingResourcesCtrl.SupplimentCost;
                    BeldabexAnalytics.Instance.LogDecorUpgradeConfirmed(toolPercentage, 1, missingAmount, m_player.DecorInventory.Size);
                    m_player.Resources.IncrementCount("decor", 1);

                    if(m_onPurchaseSfx != null)
                    {
                        m_onPurchaseSfx.PlaySfx();
                    }

                    m_dialogView.PlayUpgradeAnimation();
                    UpdateStorageRequirements(false);
                    // Unlike ProceedWithPurchase, this path saves the inventory itself.
                    SavePlayerInventory();
                }
            });
            m_dialogView.Hide();
            missingResourcesCtrl.PurchaseMissingResources(Origin, entries);
        }

        protected override void OnDialogConfirm(IDialog dialog)
        {
            // Confirming always goes through the requirement check in ProceedWithPurchase.
            ProceedWithPurchase();
        }

        protected override void OnDialogCancel(IDialog dialog)
        {
            if (HUDScene.Instance.shopCtrl != null)
            {
                HUDScene.Instance.shopCtrl.ForceOpen();
            }
        }

        protected override void OnDialogClosed(IDialog dialog)
        {
            if (HUDScene.Instance.shopCtrl != null)
            {
                HUDScene.Instance.shopCtrl.ForceOpen();
            }
        }

        protected override void OnUpgradeAniamtionEvent(IDialog dialog)
        {
            // Redraws the capacity meter using the size already raised by the purchase.
            m_dialogView.SetCapacityMeter(m_player.DecorInventory.ItemCount, m_player.DecorInventory.Size, "decor");
        }

        /// <summary>
        /// Gives a required-tool icon its tooltip title and description from the tool catalog and
        /// marks it Stationary.
        /// </summary>
        protected void ApplyItemUI(RectTransform uiElement, int index, string id)
        {
            ToolTipData data = new ToolTipData();
            data.m_title = BeldabexResources.ToolCatalog[id].Name;
            data.m_description = BeldabexResources.ToolCatalog[id].Description;

            ShopSelectable selectable = uiElement.GetComponent<ShopSelectable>();
            selectable.OnToolTipAction(data, "tooltip_text");
            selectable.Stationary = true;
        }

        //Used to show the storage full dialog.
        public void ShowCapacityDialog()
        {
            // Returns at once while an upgrade dialog view exists, so the full notice is not
            // stacked on top of it.
            if (m_dialogView != null)
            {
                return;
            }

            if (HUDScene.Instance.shopCtrl != null)
            {
                HUDScene.Instance.shopCtrl.ForceClose();
            }

            // Show keeps this value because it only fills in Origin when Origin is empty.
            Origin = "decor_shop_full";
            var player = PlayerManager.Instance.LocalPlayer;
            BeldabexAnalytics.Instance.LogDecorStorageFullEntered((int)player.DecorInventory.Size);
            BeldabexGenericDialog dlg = BeldabexGenericDialog.Create(GenericDialog.DialogType.Okay);
            if (dlg != null)
            {
                dlg.Title = "Decor Storage is FULL!";
                dlg.SubTitle = string.Empty;
                dlg.Description = "Your Decor Storage is full!\nGet more space by upgrading your storage.";
                dlg.SetReturnButtonActive(false);
                // OK opens the upgrade dialog through OnDecorStorageFullConfirm.
                dlg.OnOkSelectedEvent += OnDecorStorageFullConfirm;
            }
            else
                Debug.LogError("Failed to create a Generic Dialog of type Okay");
        }

        protected virtual void OnDecorStorageFullConfirm(IDialog dialog)
        {
            Show();
        }
    }
}
