/*
 * Controls the recipe purchase dialog. DisplayRecipe fills a PurchaseRecipeDlgView, created once
 * through the DialogManager and then reused, with the player's coins, the recipe cost, the name
 * and an icon whose tooltip lists the ingredient requirements. When the view reports a confirm,
 * the coin cost is paid directly or through MissingResourcesCtrl, a purchased greenhouse entry is
 * added and the success event fires. A cancel or a declined top-up fires the cancel event instead.
 * When the dialog is destroyed, its events are unsubscribed and its contents cleared.
 */
using Alvotia;
using Alvotia.Inventory;
using UnityEngine;

namespace Beldabex
{
    public class PurchaseRecipeDlgCtrl
    {
        //Constants
        private const string k_dialogFilePath = "Prefabs/Beldabex/Dialogs/PurchaseRecipeDlg";
        
        // Public Variables
        public delegate void PurchaseEvent();
        
        // Properties
        public RectTransform Canvas{ get; set; }

        // Events and Properties
        public PurchaseEvent RecipePurchaseSuccessEvent;
        public PurchaseEvent RecipePurchaseCancelledEvent;

        // Protected or Private Variables
        private Player m_player;
        private PurchaseRecipeDlgView m_view;
        /// <summary>
        /// Recipe last passed to DisplayRecipe; OnConfirm reads it when the purchase goes through.
        /// </summary>
        private FlowerEntry m_entry;

        // Public Variables
        public DragAndDropCtrl m_dragAndDropCtrl;

        public PurchaseRecipeDlgCtrl()
        {
            // The local player is captured once here, so every later coin and greenhouse read uses
            // this instance.
            m_player = PlayerManager.Instance.LocalPlayer;
        }

        public bool DisplayRecipe(FlowerEntry entry)
        {
            // The entry is stored before the early returns, so even a refused display replaces the
            // recipe that OnConfirm would buy.
            m_entry = entry;

            if (m_view != null)
            {
                // A dialog that is animating out is not refilled; the call returns false and
                // nothing is shown.
                if( m_view.IsAnimatingOut )
                {
                    return false;
                }
            }
            else
            {
                m_view = Create(entry.ID);
                
                if (m_view == null)
                {
                    return false;
                }
            }
            
            // Set Player's Coins
            int playerCoins = 0;
            m_player.Resources.TryGetCount("coins", out playerCoins);
            m_view.SetCurrencyOwned(StringFormatter.Instance.GetFormattedString(playerCoins));
            
            // Set button text
            int cost = entry.RecipeCost;
            // A cost of zero or less shows the Free label on the button.
            string costString = cost > 0 ? StringFormatter.Instance.GetFormattedString(cost) : "Free";
            m_view.SetButtonText(costString);

            // Set Recipe Name
            m_view.SetRecipeName(entry.Name);

            //set the Recipe's tool tip
            GameObject go = BeldabexUIFactory.Instance
                                         .CreateUI(entry.ID, Singleton<BeldabexResources>.Instance.FlowerPathCatalog)
                                         .AddInventorySelectable(0, m_dragAndDropCtrl).GetUI();
            
            // Only an icon that carries InventorySelectable gets a tooltip; the icon is placed in
            // the dialog either way.
            InventorySelectable selectable = go.GetComponent<InventorySelectable>();
            if (selectable != null)
            {
                // Show Total Amounts for Requirements
                ToolTipData toolTip = new ToolTipData();
                toolTip.m_title = entry.Name;
                toolTip.m_description = entry.Description;
                toolTip.m_time = entry.GrowthTime.ToString();
                ToolTipItemData[] toolTipItems = null;
                
                // If there aren't any ingredients fill in with seeds or coins
                int ingredientCount = entry.SpliceData.Count;
                // With no splice ingredients, the tooltip shows a single line comparing owned
                // coins with CultivationCost. That line is labelled seed when the cost is zero or
                // less and coins otherwise.
                if ( ingredientCount <= 0 )
                {
                    ToolTipItemData tt = new ToolTipItemData();
                    tt.m_amount = m_player.Resources["coins"].Count;
                    tt.m_targetAmount = entry.CultivationCost;

                    if (tt.m_targetAmount <= 0)
                    {
                        tt.m_title = "seed";
                        tt.id = "seed";
                    }
                    else
                    {
                        tt.m_title = "coins";
                        tt.id = "coins";
                    }
                    toolTipItems = new ToolTipItemData[] { tt };
                }
                else
                {
                    // Get List of splices and there quantities
                    toolTipItems = new ToolTipItemData[ingredientCount];
                    // For each splice ingredient, the tooltip compares the player's greenhouse
                    // count of that flower with the splice ratio as the target, for example 2
                    // owned against a ratio of 3.
                    for (int spliceIndex = 0; spliceIndex < ingredientCount; ++spliceIndex)
                    {
                        ToolTipItemData data = new ToolTipItemData();
                        FlowerEntry refEntry = BeldabexResources.FlowerCatalogue[entry.SpliceData[spliceIndex].m_flowerID];
                        int flowerCount = 0;
                        m_player.Greenhouse.TryGetCount(refEntry.ID, out flowerCount);
                        data.m_amount = flowerCount;
                        data.id = refEntry.ID;
                        data.m_targetAmount = entry.SpliceData[spliceIndex].m_ratio;
                        data.m_title = refEntry.ID;
                        toolTipItems[spliceIndex] = data;
                    }
                }
                toolTip.m_itemData = toolTipItems;
                selectable.OnToolTipAction(toolTip, true);
            }
            // SetRecipeIcon also works out ownership and the view state, so it runs after the
            // name, cost and coins are set.
            m_view.SetRecipeIcon(go.transform, entry.ID);
            
            if (m_view != null)
            {
                m_view.GameObject.SetActive( true );
            }
            return true;
        }

        private void OnConfirm()
        {
            int cost = m_entry.RecipeCost;
            // Fraction of the cost the player holds, used for analytics: 50 coins against a cost
            // of 200 gives 0.25, and a cost of zero gives 0.
            float costPCT = cost > 0 ? (float)m_player.Resources["coins"].Count/(float)cost : 0.0f;
            // A cost of zero or less always takes this branch.
            if (m_player.Resources["coins"].Count >= cost)
            {
                m_player.Resources.IncrementCount("coins", -cost);
                // Don't need to save player state because adding a new inv item, that will save player state
                GreenhouseItemData data = new GreenhouseItemData(m_entry.ID, m_entry.Tag, true);
                InventoryEntry<GreenhouseItemData> entry = new InventoryEntry<GreenhouseItemData>( data );
                m_player.Greenhouse.AddEntry(entry);
                FireRecipePurchaseSuccessEvent();

                BeldabexAnalytics.Instance.LogRecipeSoftPurchase(m_entry.ID, cost, costPCT);
            }
            else
            {
                MissingResourcesCtrl missingResourcesCtrl = MissingResourcesCtrl.Instance;
                // The listener is registered before PurchaseMissingResource is called, so the
                // top-up result reaches this callback; it captures cost and costPCT from this
                // confirm.
                missingResourcesCtrl.SetPurchaseListener((bool result) =>
                {
                    if( result )
                    {
                        m_player.Resources.IncrementCount("coins", -cost, null, true);
                        // Don't need to save player state because adding a new inv item, that will save player state
                        GreenhouseItemData data = new GreenhouseItemData(m_entry.ID, m_entry.Tag, true);
                        InventoryEntry<GreenhouseItemData> entry = new InventoryEntry<GreenhouseItemData>( data );
                        m_player.Greenhouse.AddEntry(entry);
                        FireRecipePurchaseSuccessEvent();

                        BeldabexAnalytics.Instance.LogRecipeSupplimentPurchase(m_entry.ID, cost, costPCT, missingResourcesCtrl.SupplimentCost);
                    }
                    else
                    {
                        // Declining the top-up is reported as a cancel.
                        FireRecipePurchaseCancalledEvent();
                    }
                } );
                CurrencyEntry currencyEntry = BeldabexResources.CurrencyCatalog["coins"];
                missingResourcesCtrl.PurchaseMissingResource("recipe_purchase_dlg", currencyEntry, cost);
            }
        }
        
        private void OnCancel()
        {
            FireRecipePurchaseCancalledEvent();
        }

        private PurchaseRecipeDlgView Create(string id)
        {
            // PushDialog's result is cast, so any dialog that is not a PurchaseRecipeDlgView gives
            // null and DisplayRecipe returns false.
            GameObject go = Resources.Load(k_dialogFilePath) as GameObject;
            var dlg = Singleton<DialogManager>.Instance.PushDialog(go, "purchase_recipe_dialog", false,
                "default_layer") as PurchaseRecipeDlgView;
            if (dlg != null)
            {
                // Each new dialog gets one subscription per event, and OnDialogDestroyed removes
                // them.
                dlg.PurchaseConfirmedEvent += OnConfirm;
                dlg.PurchaseCancelledEvent += OnCancel;
                dlg.DialogDestroyedEvent += OnDialogDestroyed;
            }
            return dlg;
        }

        private void OnDestroy()
        {
            if (m_view != null)
            {
                m_view.PurchaseConfirmedEvent -= OnConfirm;
                m_view.PurchaseCancelledEvent -= OnCancel;
                m_view.DialogDestroyedEvent -= OnDialogDestroyed;
            }
        }

        private void OnDialogDestroyed(IDialog dialog)
        {
            if (m_view != null)
            {
                m_view.PurchaseConfirmedEvent -= OnConfirm;
                m_view.PurchaseCancelledEvent -= OnCancel;
                m_view.DialogDestroyedEvent -= OnDialogDestroyed;
                // ClearDialog returns the spawned ingredient icons and destroys the recipe icon,
                // so the next display starts empty.
                m_view.ClearDialog();
            }
        }
        
        private void FireRecipePurchaseSuccessEvent()
        {
            // The inventory component is marked dirty only on the local player's map.
            if (GameDataManager.Instance.m_isLocalPlayerMap)
            {
                PlayerManager.Instance.LocalPlayer.MarkComponentDirty(Player.PlayerComponent.Inventory);
            }

            if (RecipePurchaseSuccessEvent != null)
            {
                RecipePurchaseSuccessEvent();
            }
        }

        private void FireRecipePurchaseCancalledEvent()
        {
            if (RecipePurchaseCancelledEvent != null)
            {
                RecipePurchaseCancelledEvent();
            }
        }
    }
}
