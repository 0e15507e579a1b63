namespace Beldabex
{
    using System;
    using System.Collections.Generic;
    using Alvotia;
    using Alvotia.Audio;
    using Alvotia.Inventory;
    using Alvotia.ResourceManagement;
    using Alvotia.RestfulService;
    using Alvotia.Store;
    using WELRIVEX;
    using UnityEngine;
    using EventDispatcher = Alvotia.EventDispatcher.EventDispatcher;

    /// <summary>
    /// The editor for creating a flower shop arrangement.
    /// </summary>
    public class EditArrangementFlowerShopState : FlowerShopState
    {
        /// <summary>
        /// Path to confirm file.
        /// </summary>
        protected const string k_confirmFilePath = "Prefabs/Beldabex/UserInterface/Generic/OnTapMessagePrefab";

        /// <summary>
        /// The sound effect played when an arrangement is completed.
        /// </summary>
        [SerializeField, Header("Sfx")]
        private SfxPlayer m_onArrangementCompleteSfx;

        /// <summary>
        /// The arrangement tray controller.
        /// </summary>
        [SerializeField, Header("Arrangement Tray")]
        private ArrangementTrayCtrl m_arrangementTrayCtrl;

        /// <summary>
        /// The arrangement type upgrade controller.
        /// </summary>
        [SerializeField, Space(10)]
        private ArrangementTypeUpgradeCtrl m_arrangementTypeUpgradeCtrl;

        /// <summary>
        /// The arrangement reward data view.
        /// </summary>
        [SerializeField]
        private ArrangementRewardValuesView m_arrangementRewardValuesView;

        /// <summary>
        /// The arrangement order check list view.
        /// </summary>
        [SerializeField]
        private ArrangementOrderChecklistView m_arrangementOrderChecklistView;

        /// <summary>
        /// The animated panel that contains the Done arrangement button.
        /// </summary>
        [SerializeField]
        private AnimatedPanel m_doneButtonPanel;

        /// <summary>
        /// The flower subshop controller.
        /// </summary>
        private FlowerSubshopCtrl m_flowerSubShop;

        /// <summary>
        /// The arrangement base subshop controller.
        /// </summary>
        private DecorBaseSubshopCtrl m_baseSubShop;

        /// <summary>
        /// The arrangement gift subshop controller.
        /// </summary>
        private DecorGiftSubshopCtrl m_giftSubShop;

        /// <summary>
        /// The arrangement layout subshop controller.
        /// </summary>
        private ArrangementLayoutSubshopCtrl m_layoutSubshop;

        /// <summary>
        /// The flower shop back button.
        /// </summary>
        private FlowerShopBackButton m_backButton;

        /// <summary>
        /// The flower shop filter button.
        /// </summary>
        private FlowerShopFilterButton m_filterButton;

        /// <summary>
        /// The arrangement data editor.
        /// </summary>
        private ArrangementData m_arrangement = null;

        /// <summary>
        /// Arrangement data factory.
        /// </summary>
        private ArrangementFactory m_arrangementFactory = null;

        /// <summary>
        /// The arrangement recovery controller.
        /// </summary>
        [SerializeField]
        private FlowerShopRecoveryCtrl m_recoveryCtrl;

        /// <summary>
        /// The arrangement reward data.
        /// </summary>
        private ArrangementRewardFactory m_arrangementRewardFactory = null;

        /// <summary>
        /// The arrangement drag and drop controller.
        /// </summary>
        [SerializeField]
        private ArrangementDragAndDropCtrl m_dragAndDropCtrl;

        /// <summary>
        /// The id of the decor item to use as the base when creating new arrangements.
        /// </summary>
        [SerializeField]
        private string m_defaultBaseId;

        /// <summary>
        /// The flower path catalog for the available flower variations.
        /// </summary>
        [SerializeField]
        private FlowerPathCatalog m_flowerPathCatalog;

        /// <summary>
        /// The arrangement base path catalog for the available arrangement base variations.
        /// </summary>
        [SerializeField]
        private ArrangementBasePathCatalog m_arrangementBasePathCatalog;

        /// <summary>
        /// The arrangement gift path catalog for the available arrangement gift variations.
        /// </summary>
        [SerializeField]
        private ArrangementGiftPathCatalog m_arrangementGiftPathCatalog;

        /// <summary>
        /// Stores the last filter value.
        /// </summary>
        private int m_previousFilter;

        /// <summary>
        /// Flags whether or not the base subshop should reset its view the next time it becomes active.
        /// </summary>
        private bool m_baseSubshopViewIsDirty = false;

        /// <summary>
        /// Flags whether or not the gift subshop should reset its view the next time it becomes active.
        /// </summary>
        private bool m_giftSubshopViewIsDirty = false;

        /// <summary>
        /// Flags whether or not the flower subshop should reset its view the next time it becomes active.
        /// </summary>
        private bool m_flowerSubshopViewIsDirty = false;

        /// <summary>
        /// The reusable list of flower type ids that have been removed from the arrangement.
        /// </summary>
        private List<string> removedFlowerTypes = new List<string>();

        /// <summary>
        /// The catalog entries and counts that are missing to complete the arrangement.
        /// </summary>
        private Dictionary<WELRIVEX.CatalogEntry, int> missingResourceEntries = new Dictionary<WELRIVEX.CatalogEntry, int>();

        /// <summary>
        /// Gets the arrangement data.
        /// </summary>
        public ArrangementData arrangement
        {
            get
            {
                return this.m_arrangement;
            }
        }

        /// <summary>
        /// Sets the ID of this FlowerShopState.
        /// </summary>
        protected override void SetStateID()
        {
            this.StateID = (int)FlowerShopStateID.EditArrangement;
        }

        /// <summary>
        /// Update the FlowerShopState every frame.
        /// </summary>
        /// <param name="deltaTime">The time update seconds since last update.</param>
        public override void UpdateState(float deltaTime)
        {
        }

        /// <summary>
        /// Perform any entry operations needed when entering this state.
        /// </summary>
        public override void OnEnter()
        {
            base.OnEnter();
        
            // Setup drag and drop event listeners.
            this.m_dragAndDropCtrl.DraggableDroppedEvent += this.handleDraggableDropped;
            this.m_dragAndDropCtrl.DraggablePickedUpEvent += this.handleDraggablePickedUp;
            this.m_dragAndDropCtrl.DropTargetEnteredEvent += this.handleDraggableEnteredDropTarget;
            this.m_dragAndDropCtrl.DropTargetExitedEvent += this.handleDraggableExitedDropTarget;
            
            // Create new arrangement. 
            bool isRecovering = false;
            // A saved in-progress arrangement takes priority over creating a new one. Its
            // defaultBaseId is overwritten with this state's serialized value, so the current
            // scene setting wins over what was saved.
            if (this.m_player.FlowerShopRecovery.arrangementInProgress != null)
            {
                this.m_arrangement = this.m_player.FlowerShopRecovery.arrangementInProgress;
                this.m_arrangement.defaultBaseId = this.m_defaultBaseId;
                isRecovering = true;
            } 
            else
            {
                // The factory is created lazily and reused on later entries, so re-entering the
                // state does not allocate a new one.
                this.m_arrangementFactory = this.m_arrangementFactory ?? new ArrangementFactory();
                this.m_arrangement = this.m_arrangementFactory.Create(
                    this.controller.selectedArrangementType,
                    this.controller.selectedDisplayStand.index, 
                    this.m_defaultBaseId, 
                    "gems");
            }

            // Setup arrangement controller.
            this.controller.arrangementCtrl.OnUndo += this.handleUndo;
            // These handlers are attached to this arrangement instance and detached in OnExit
            // before the field is nulled. Any new event subscribed here also needs a matching
            // removal there.
            this.m_arrangement.OnBaseChanged += this.handleBaseChanged;
            this.m_arrangement.OnGiftChanged += this.handleGiftChanged;
            this.m_arrangement.OnFlowerAdded += this.handleFlowerAdded;
            this.m_arrangement.OnFlowersRemoved += this.handleFlowersRemoved;
            this.m_arrangement.OnFlowerTypeChanged += this.handleFlowerTypeChanged; 
            this.m_arrangement.OnFlowerTypeSwapped += this.handleFlowerTypeSwapped;
            this.m_arrangement.OnFlowerTypeReplaced += this.handleFlowerTypeReplaced;

            // Setup flower limit.
            int upgradeCount = this.controller.selectedArrangementType.GetUpgradeCount(this.m_player);
            // Capacity comes from the upgrade count already bought. Later upgrades during editing
            // add to it in handleArrangementUpgrade.
            this.controller.arrangementCtrl.FlowerCapacity = this.controller.selectedArrangementType.GetCapacity(upgradeCount);
            
            // Setup arrangement upgrade control.
            this.m_arrangementTypeUpgradeCtrl.OnUpgrade += this.handleArrangementUpgrade;

            // Setup view.
            this.controller.arrangementCtrl.arrangement = this.m_arrangement;
            this.controller.arrangementCtrl.gameObject.SetActive(true);
            this.m_arrangementTrayCtrl.arrangementTypeEntry = this.controller.selectedArrangementType;

            // Setup recovery controller.
            if (this.m_recoveryCtrl != null)
            {
                this.m_recoveryCtrl.SetArrangement(this.m_arrangement, this.controller.currentOrderData);
            }
            
            // Setup the reward data.
            this.m_arrangementRewardFactory = this.m_arrangementRewardFactory ?? new ArrangementRewardFactory();
            this.m_arrangementRewardFactory.CreateRewardData(controller.selectedArrangementType)
                .WithBase(this.m_arrangement.nonDefaultBaseId)
                .WithGift(this.m_arrangement.giftId);
            for (int i = 0; i < this.m_arrangement.FlowerTypeIds.Count; i++)
            {
                // Flowers are added per type with their count, matching the per-flower WithFlower
                // and WithoutFlower calls made by the event handlers.
                this.m_arrangementRewardFactory.WithFlowers(
                    this.m_arrangement.FlowerTypeIds[i], 
                    this.m_arrangement.GetFlowerCount(this.m_arrangement.FlowerTypeIds[i]));
            }
            this.UpdateRewards();

            // Setup order check list.
            this.m_arrangementOrderChecklistView.gameObject.SetActive(this.controller.currentOrderData != null);
            if (this.controller.currentOrderData != null)
            {
                this.m_arrangementOrderChecklistView.UpdateIcons(this.controller.currentOrderData);
                this.m_arrangementOrderChecklistView.UpdateValues(this.m_arrangement, this.controller.currentOrderData);
                this.m_arrangementOrderChecklistView.Show();
            }

            // Setup shop object availability.
            this.controller.shopCtrl.SetGeneralAccessibility(false);

            this.controller.shopCtrl.AddSubshop(ShopCtrl.ShopType.Flower);
            // GetSubShop is cast directly, so the subshop registered for the Flower type must be a
            // FlowerSubshopCtrl, or this throws.
            this.m_flowerSubShop = (FlowerSubshopCtrl)this.controller.shopCtrl.GetSubShop(ShopCtrl.ShopType.Flower);
            this.m_flowerSubShop.SelectAllColours();
            this.m_flowerSubShop.OnActivate += this.handleFlowerSubshopActivated;

            if (this.controller.GreenhouseInventoryOverride != null)
            {
                this.m_flowerSubShop.HideItemsNotInInventory = true;
            }

            this.UpdateFlowerShopInventory();

            // Check if the arrangement base decor item is purchased and is available
            if (this.m_player.HasCertificate("decor_shop_cert") && 
                DecorSubshopCtrl.HasInventory(BeldabexResources.DecorBaseCatalog))
            {
                this.controller.shopCtrl.AddSubshop(ShopCtrl.ShopType.DecorBase);
                this.m_baseSubShop = (DecorBaseSubshopCtrl)this.controller.shopCtrl.GetSubShop(ShopCtrl.ShopType.DecorBase);
                this.m_baseSubShop.Arrangement = this.m_arrangement;
                this.m_baseSubShop.SelectableCells = true;
                this.m_baseSubShop.OnActivate += this.handleBaseSubshopActivated;
                this.UpdateBaseShopInventory();
            }

            // Check if the arrangement gift item is purchased and is available 
            if (this.m_player.HasCertificate("decor_shop_cert") && 
                DecorSubshopCtrl.HasInventory(BeldabexResources.DecorGiftCatalog))
            { 
                this.controller.shopCtrl.AddSubshop(ShopCtrl.ShopType.DecorGift);
                this.m_giftSubShop = (DecorGiftSubshopCtrl)this.controller.shopCtrl.GetSubShop(ShopCtrl.ShopType.DecorGift);
                this.m_giftSubShop.SelectableCells = true;
                this.m_giftSubShop.OnActivate += this.handleGiftSubshopActivated;
                this.UpdateGiftShopInventory();
            }

            if (this.m_player.HasCertificate("layout_shop_cert"))
            {
                // The layout subshop is only given the arrangement controller. OnExit clears that
                // reference so the subshop does not hold the controller after leaving.
                this.controller.shopCtrl.AddSubshop(ShopCtrl.ShopType.ArrangementLayout, 4);
                this.m_layoutSubshop = ((ArrangementLayoutSubshopCtrl)this.controller.shopCtrl.GetSubShop(ShopCtrl.ShopType.ArrangementLayout));
                this.m_layoutSubshop.arrangementCtrl = this.controller.arrangementCtrl;
            }

            // Setup back button.
            this.m_backButton = this.controller.shopCtrl.GetComponentInChildren<FlowerShopBackButton>(true);
            this.m_backButton.OnClick += this.handleBackClicked;
            this.m_backButton.Show();
            this.m_filterButton = this.controller.shopCtrl.GetComponentInChildren<FlowerShopFilterButton>(true);
            this.m_filterButton.OnShowPanel += this.handleFilterShown;
            this.m_filterButton.OnHidePanel += this.handleFilterHidden;

            // Open shop.
            this.controller.shopCtrl.ForceOpen();

            // Check that arrangement can be sold.
            this.m_doneButtonPanel.uiCanvasGroup.interactable = this.ArrangementCanBeSold();

            // Recovery runs after all setup, because the tray, rewards and checklist need the
            // subshops and reward factory created above.
            if (isRecovering)
            {
                m_arrangementTrayCtrl.SetFlowers(arrangement.FlowerTypeIds);
                UpdateArrangementTrayFlowerCounts();
                UpdateRewards();
                UpdateOrderCheckList();
            }
        }

        /// <summary>
        /// Perform any exit operations before exiting this state.
        /// </summary>
        public override void OnExit()
        {
            // Remove drag and drop listeners.
            this.m_dragAndDropCtrl.DestroyDraggable(false);
            this.m_dragAndDropCtrl.DraggableDroppedEvent -= this.handleDraggableDropped;
            this.m_dragAndDropCtrl.DraggablePickedUpEvent -= this.handleDraggablePickedUp;
            this.m_dragAndDropCtrl.DropTargetEnteredEvent -= this.handleDraggableEnteredDropTarget;
            this.m_dragAndDropCtrl.DropTargetExitedEvent -= this.handleDraggableExitedDropTarget;

            // Remove button tray event handlers.
            this.m_arrangementTrayCtrl.ClearFlowers();
            this.m_arrangementTypeUpgradeCtrl.OnUpgrade -= this.handleArrangementUpgrade;

            // Remove arrangement event handlers.
            this.controller.arrangementCtrl.OnUndo -= this.handleUndo;
            this.m_arrangement.OnBaseChanged -= this.handleBaseChanged;
            this.m_arrangement.OnGiftChanged -= this.handleGiftChanged;
            this.m_arrangement.OnFlowerAdded -= this.handleFlowerAdded;
            this.m_arrangement.OnFlowersRemoved -= this.handleFlowersRemoved;
            this.m_arrangement.OnFlowerTypeChanged -= this.handleFlowerTypeChanged;
            this.m_arrangement.OnFlowerTypeSwapped -= this.handleFlowerTypeSwapped;
            this.m_arrangement.OnFlowerTypeReplaced -= this.handleFlowerTypeReplaced;

            // Remove references.
            if (this.m_layoutSubshop != null)
            {
                this.m_layoutSubshop.arrangementCtrl = null;
            }

            if (this.m_recoveryCtrl != null)
            {
                this.m_recoveryCtrl.ClearArrangement();
            }

            // Clear resources.
            this.controller.arrangementCtrl.arrangement = null;
            // The arrangement is nulled only after its handlers are removed above. Reversing the
            // order would leave handlers attached to an unreachable instance.
            this.m_arrangement = null;
            this.controller.currentOrderData = null;
            
            // Remove back button listeners.
            this.m_backButton.Hide();
            this.m_backButton.OnClick -= this.handleBackClicked;
            this.m_filterButton.Hide();
            this.m_filterButton.OnShowPanel -= this.handleFilterShown;
            this.m_filterButton.OnHidePanel -= this.handleFilterHidden;

            // Remove flower subshop listeners.
            this.m_flowerSubShop.HideItemsNotInInventory = false;
            // Discarding the copies drops the per-arrangement adjustments, so the next editor
            // session starts from fresh inventory.
            this.m_flowerSubShop.DiscardInventoryCopy();
            this.m_flowerSubShop.OnActivate -= this.handleFlowerSubshopActivated;

            // Remove base subshop listeners.
            if (this.m_baseSubShop != null)
            {
                this.m_baseSubShop.Arrangement = null;
                this.m_baseSubShop.DiscardInventoryCopy();
                this.m_baseSubShop.OnActivate -= this.handleBaseSubshopActivated;
            }

            // Remove gift subshop listeners.
            if (this.m_giftSubShop != null)
            {
                this.m_giftSubShop.DiscardInventoryCopy();
                this.m_giftSubShop.OnActivate -= this.handleGiftSubshopActivated;
            }

            // Close shop.
            this.controller.shopCtrl.ForceClose(false);

            // Cleanup flower shop environment.
            this.controller.arrangementCtrl.gameObject.SetActive(false);
            
            // Exit all subshops.
            base.OnExit();
        }

        /// <summary>
        /// On end of an undoable is all has been completed. Invokes on the OnUndo event.
        /// </summary>
        private void handleUndo()
        {
            // Undo rebuilds the whole tray, because one undo can restore several flower types at
            // once.
            this.m_arrangementTrayCtrl.SetFlowers(this.controller.arrangementCtrl.arrangement.FlowerTypeIds);
            this.UpdateArrangementTrayFlowerCounts();
        }

        /// <summary>
        /// On base selection changed, this method will be called.
        /// </summary>
        /// <param name="sender">The ArrangementData that has had its base changed.</param>
        private void handleBaseChanged(ArrangementData sender)
        {
            this.m_arrangementRewardFactory.WithBase(sender.nonDefaultBaseId);
            this.UpdateRewards();
            this.UpdateOrderCheckList();
            this.UpdateBaseShopInventory();
        }

        /// <summary>
        /// On gift changed, this method will be called.
        /// </summary>
        /// <param name="sender">The ArrangementData that has had its gift changed.</param>
        private void handleGiftChanged(ArrangementData sender)
        {
            this.m_arrangementRewardFactory.WithGift(sender.giftId);
            this.UpdateRewards();
            this.UpdateOrderCheckList();
            this.UpdateGiftShopInventory();
        }
        
        /// <summary>
        /// On flower added to arrangement, this method will be called.
        /// </summary>
        /// <param name="sender">The ArrangementData that has had a flower added.</param>
        /// <param name="flowerData">The data for the flower that was added.</param>
        private void handleFlowerAdded(ArrangementData sender, ArrangementData.FlowerData flowerData)
        {
            // Update reward factory with new flower.
            this.m_arrangementRewardFactory.WithFlower(flowerData.flowerTypeId);

            // Update the button tray tooltip info.
            this.m_arrangementTrayCtrl.SetFlowerCount(flowerData.flowerTypeId, sender.GetFlowerCount(flowerData.flowerTypeId));
            this.m_arrangementTrayCtrl.SetFlowerCount(sender.GetFlowerCount());

            // Update the order check list and reward data.
            this.UpdateRewards();
            this.UpdateOrderCheckList();
            this.UpdateFlowerShopInventory();

            this.m_doneButtonPanel.uiCanvasGroup.interactable = this.ArrangementCanBeSold();
        }

        /// <summary>
        /// On flowers removed from arrangement, this method will be called.
        /// </summary>
        /// <param name="sender">The ArrangementData that has had flowers removed.</param>
        /// <param name="flowers">An array of FlowerData for all the flowers that were removed.</param>
        private void handleFlowersRemoved(ArrangementData sender, ArrangementData.FlowerData[] flowers)
        {            
            // Remove all flower types that have been removed.
            this.removedFlowerTypes.Clear();
            // Each removed flower is subtracted from the rewards individually. Duplicate types are
            // kept once in the list so the tray is only updated once per type.
            for (int i = 0; i < flowers.Length; i++)
            {
                if (!this.removedFlowerTypes.Contains(flowers[i].flowerTypeId)) 
                {
                    this.removedFlowerTypes.Add(flowers[i].flowerTypeId);
                }
                this.m_arrangementRewardFactory.WithoutFlower(flowers[i].flowerTypeId);
            }

            // Update the button tray tooltip info.
            for (int i = 0; i < this.removedFlowerTypes.Count; i++) 
            {
                this.m_arrangementTrayCtrl.SetFlowerCount(this.removedFlowerTypes[i], sender.GetFlowerCount(this.removedFlowerTypes[i]));
                // The total stays the same on every pass, so repeating it inside the loop does not
                // change the result.
                this.m_arrangementTrayCtrl.SetFlowerCount(sender.GetFlowerCount());
            }                

            // Update the order check list and reward values.
            this.UpdateRewards();
            this.UpdateOrderCheckList();
            this.UpdateFlowerShopInventory();

            this.m_doneButtonPanel.uiCanvasGroup.interactable = this.ArrangementCanBeSold();
        }
        
        /// <summary>
        /// On flower type changed, this method will be called.
        /// </summary>
        /// <param name="sender">The ArrangementData that has had a flower type changed.</param>
        /// <param name="flowerData">The data for the flower that had its type changed.</param>
        /// <param name="previousFlowerTypeId">The flower type ID before the change.</param>
        private void handleFlowerTypeChanged(ArrangementData sender, ArrangementData.FlowerData flowerData, string previousFlowerTypeId)
        {
            // A type change is treated as removing the old type and adding the new one. This keeps
            // per-type reward counts balanced.
            this.m_arrangementRewardFactory.WithoutFlower(previousFlowerTypeId).WithFlower(flowerData.flowerTypeId);
            this.UpdateRewards();
            this.UpdateOrderCheckList();
            this.UpdateFlowerShopInventory();

            this.m_doneButtonPanel.uiCanvasGroup.interactable = this.ArrangementCanBeSold();
        }
        
        /// <summary>
        /// On flower type replaced, this method will be called.
        /// </summary>
        /// <param name="sender">The ArrangementData that has had a flower type swapped.</param>
        /// <param name="flowerTypeId">The flower type ID of the flowers that are being replaced.</param>
        /// <param name="newFlowerTypeId">The new flower type id of the flowers that are replacing the others.</param>
        private void handleFlowerTypeReplaced(ArrangementData sender, string flowerTypeId, string newFlowerTypeId)
        {
            // Update the button tray tooltip info.
            this.m_arrangementTrayCtrl.SetFlowers(sender.FlowerTypeIds);
            // Replace and swap rebuild the tray list because types may appear or disappear, but
            // they leave rewards, checklist and inventory untouched.
            this.m_arrangementTrayCtrl.SetFlowerCount(newFlowerTypeId, sender.GetFlowerCount(newFlowerTypeId));
            this.m_arrangementTrayCtrl.SetFlowerCount(sender.GetFlowerCount());
        }
        
        /// <summary>
        /// On flower type swapped, this method will be called.
        /// </summary>
        /// <param name="sender">The ArrangementData that has had a flower type swapped.</param>
        /// <param name="flowerTypeId1">The flower type Id of the first flower type that was swapped.</param>
        /// <param name="flowerTypeId2">The flower type Id of the second flower type that was swapped.</param>
        private void handleFlowerTypeSwapped(ArrangementData sender, string flowerTypeId1, string flowerTypeId2)
        {
            // Update the button tray tooltip info.
            this.m_arrangementTrayCtrl.SetFlowers(sender.FlowerTypeIds);
            this.m_arrangementTrayCtrl.SetFlowerCount(flowerTypeId1, sender.GetFlowerCount(flowerTypeId1));
            this.m_arrangementTrayCtrl.SetFlowerCount(flowerTypeId2, sender.GetFlowerCount(flowerTypeId2));
            this.m_arrangementTrayCtrl.SetFlowerCount(sender.GetFlowerCount());
        }

        /// <summary>
        /// On arrangement draggable being dropped, this method will be called.
        /// </summary>
        /// <param name="draggable">The draggable that was dropped.</param>
        /// <param name="dropTarget">The drop target that was dropped onto (may be null if not dropped on a drop target).</param>
        private void handleDraggableDropped(Alvotia.Draggable draggable, Alvotia.DropTarget dropTarget)
        {
            // Ignore if it's the wrong draggable, it should always have a value, but just in case something
            // very strange happens.
            if (draggable != this.m_dragAndDropCtrl.ActiveArrangementDraggable)
            {
                return;
            }

            ArrangementDraggable arrangementDraggable = (ArrangementDraggable)draggable;
            // The transform position is used as the screen point for both hit tests, which assumes
            // the draggable lives in screen space.
            Vector2 draggableScreenPoint = (Vector2)arrangementDraggable.transform.position;
            switch (arrangementDraggable.ItemTag)
            {
                case BeldabexResources.BeldabexTag.DecorBase:
                    if (this.controller.arrangementCtrl.arrangementView.IsChildAt(draggableScreenPoint))
                    {
                        this.controller.arrangementCtrl.SetBase(arrangementDraggable.ItemId, true);
                    }

                    // Base and gift draggables are always destroyed after a drop, whether or not
                    // they landed on the arrangement.
                    this.m_dragAndDropCtrl.DestroyDraggable(true);
                    break;
                case BeldabexResources.BeldabexTag.DecorGift:
                    if (this.controller.arrangementCtrl.arrangementView.IsChildAt(draggableScreenPoint))
                    {
                        this.controller.arrangementCtrl.SetGift(arrangementDraggable.ItemId, true);
                    }

                    this.m_dragAndDropCtrl.DestroyDraggable(true);
                    break;
                case BeldabexResources.BeldabexTag.Seed:
                    // For flowers, a drop target takes precedence over dropping on the arrangement
                    // view.
                    if (dropTarget is ArrangementDropTarget)
                    {
                        this.DropFlowerOnDropTarget(arrangementDraggable, (ArrangementDropTarget)dropTarget);
                    }
                    /* To reduce the amount of user errors and reduce general user annoyance, 
                     * flower items that get dropped outside a drop target -- which aren't dropped
                     * over the arrangement -- will delete the extra flower(s). While this could be seen as taking away
                     * control from the player and is therefore a potential problem, it is a future issue and not in scope
                     * of the current working conditions or requirements.
                     * 
                     * START conditional
                     *      if flower dropped outside drop target and not over the arrangement.
                     *      
                     *      => DELETE FLOWER DRAGGABLE
                     */
                    else if (arrangementDraggable.previousArrangementDropTarget == null)
                    {
                        if (this.controller.arrangementCtrl.arrangementView.IsValidFlowerPosition(draggableScreenPoint))
                        {
                            this.DropFlowerOnArrangement(arrangementDraggable, draggableScreenPoint);
                        }
                        else
                        {
                            this.m_dragAndDropCtrl.DestroyDraggable(false);
                        }
                    }
                    /* To reduce the amount of user errors and reduce general user annoyance, 
                     * flower items that get dropped back on the arrangement tray -- but not dropped
                     * on any specific drop target -- will delete that type of flower. While this could be seen as taking away
                     * control from the player and is therefore a potential problem, it is a future issue and not in scope
                     * of the current working conditions or requirements.
                     * 
                     * START conditional
                     *      if flower has a previous drop target and was dropped back on the arrangement tray.
                     *      
                     *      => DELETE FLOWERS OF THIS TYPE
                     * END conditional
                     */
                    else
                    {
                        Vector2 viewPoint = this.m_arrangementTrayCtrl.GetViewOffset(arrangementDraggable.transform.position);
                        // A positive y offset from the tray view counts as dropped back on the
                        // tray and removes every flower of that type. Otherwise the draggable
                        // returns to the slot it came from.
                        if (viewPoint.y > 0)
                        {
                            this.controller.arrangementCtrl.RemoveAllFlowers(arrangementDraggable.ItemId, true, true);
                            this.m_dragAndDropCtrl.DestroyDraggable(true);
                        } 
                        else
                        {
                            arrangementDraggable.MoveToDropTarget(arrangementDraggable.previousArrangementDropTarget, false);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Resolves a flower draggable being dropped on the flower drop targets.
        /// </summary>
        /// <param name="arrangementDraggable">The arrangement draggable that was dropped on the flower drop target.</param>
        /// <param name="arrangementDropTarget">The arrangement drop target that was dropped on.</param>
        private void DropFlowerOnDropTarget(ArrangementDraggable arrangementDraggable, ArrangementDropTarget arrangementDropTarget)
        {
            // START conditional
            if (arrangementDropTarget == arrangementDraggable.previousArrangementDropTarget)
            {
                arrangementDropTarget.RemoveItem();
                arrangementDraggable.MoveToDropTarget(arrangementDraggable.previousArrangementDropTarget, /* instant: */ false);
            }
            /* START conditional
             *      drop target is unoccupied by an item
             */
            else if (arrangementDropTarget.CurrentItem == null)
            {
                // START conditional
                if (arrangementDraggable.previousArrangementDropTarget != null)
                {
                    arrangementDraggable.MoveToDropTarget(arrangementDraggable.previousArrangementDropTarget, /* instant: */ false);
                }
                /* START conditional
                 *      the draggable isn't from a drop target and has been removed from the
                 *      arrangement by the event handler.
                 *      
                 *      => REMOVE DRAGGABLE
                 */
                else
                {
                    this.m_dragAndDropCtrl.DestroyDraggable(false);
                }
            }
            /* START conditional
             *      draggable and the currently occupied drag and drop target have different ids.
             *      
             *      => REPLACE OR SWAP FLOWERS
             */
            else if (!arrangementDropTarget.CurrentItem.ItemId.Equals(arrangementDraggable.ItemId))
            {
                // Collect the flowers to update.
                string flowerId1 = arrangementDropTarget.CurrentItem.ItemId;
                string flowerId2 = arrangementDraggable.ItemId;

                // START conditional
                if (arrangementDraggable.previousArrangementDropTarget == null)
                {
                    this.controller.arrangementCtrl.ReplaceFlowers(flowerId1, flowerId2, true);
                }
                else
                {
                    this.controller.arrangementCtrl.SwapFlowers(flowerId1, flowerId2, true);
                }

                // Remove the dragged item. The swap will replace it with the previously occupying item.
                this.m_dragAndDropCtrl.DestroyDraggable(false);
            }
            /* START conditional
             *      ids are the same.
             */
            else
            {
                // START conditional
                if (arrangementDraggable.previousArrangementDropTarget != null)
                {
                    arrangementDraggable.MoveToDropTarget(arrangementDraggable.previousArrangementDropTarget, /* instant: */ false);
                }
                else 
                {
                    if (AllowDebug)
                        Debug.LogWarning("IMPOSSIBLE BEHAVOUR DETECTED: Draggable dropped on a different node with the same item id.");
                    if (m_dragAndDropCtrl != null)
                    {
                        m_dragAndDropCtrl.DestroyDraggable(true);
                    }
                }
            }
        }

        /// <summary>
        /// Resolves a flower draggable being dropped on the arrangement.
        /// </summary>
        /// <param name="arrangementDraggable">The arrangement draggable that was dropped on the flower drop target.</param>
        /// <param name="draggableScreenPoint">The center point of the dragged object.</param>
        private void DropFlowerOnArrangement(ArrangementDraggable arrangementDraggable, Vector2 draggableScreenPoint)
        {
            // Add the flower to the arrangement.
            string addedFlowerType = null;
            // AddFlower returns false when capacity is reached. The draggable is then destroyed
            // with true, as on other rejected drops.
            if (!this.controller.arrangementCtrl.AddFlower(arrangementDraggable.ItemId, draggableScreenPoint, out addedFlowerType, true))
            {
                GameObject arrangementFullGameObject = ResourceManager.Inventory.CreateResourceAtPath(k_confirmFilePath);
                arrangementFullGameObject.transform.SetParent(this.controller.arrangementCtrl.arrangementView.canvas.transform, true);       
                arrangementFullGameObject.transform.position = arrangementDraggable.transform.position;
                arrangementFullGameObject.transform.localScale = Vector3.one;

                ConfirmationPromptView confirmationPromptView = arrangementFullGameObject.GetComponentInChildren<ConfirmationPromptView>();
                confirmationPromptView.SetText("Arrangement is Full!");
                this.m_dragAndDropCtrl.DestroyDraggable(true);
            }
            else
            {
                var flowerStock = this.controller.GetGreenhouseInventory().GetEntry(arrangementDraggable.ItemId);
                int flowerCount = flowerStock != null ? flowerStock.Count : 0;
                int arrangementFlowerCount = arrangement.GetFlowerCount(arrangementDraggable.ItemId);

                // The flower is still added when stock runs short. The message only warns the
                // player, and the shortfall is handled later through the missing-resources
                // purchase.
                if (arrangementFlowerCount > flowerCount)
                {
                    GameObject arrangementFullGameObject = ResourceManager.Inventory.CreateResourceAtPath(k_confirmFilePath);
                    arrangementFullGameObject.transform.SetParent(this.controller.arrangementCtrl.arrangementView.canvas.transform, true);
                    arrangementFullGameObject.transform.position = arrangementDraggable.transform.position;
                    arrangementFullGameObject.transform.localScale = Vector3.one;

                    ConfirmationPromptView confirmationPromptView = arrangementFullGameObject.GetComponentInChildren<ConfirmationPromptView>();
                    confirmationPromptView.SetText("<sprite name=\"greenhouse\"> Out of Stock");
                }
                this.m_dragAndDropCtrl.DestroyDraggable(false);
            }
        }

        /// <summary>
        /// On arrangement draggable being picked up, this method will be called.
        /// </summary>
        /// <param name="draggable">The draggable that was picked up.</param>
        /// <param name="dropTarget">The drop target that it was picked up from.</param>
        private void handleDraggablePickedUp(Alvotia.Draggable draggable, Alvotia.DropTarget dropTarget)
        {
            if (dropTarget is ArrangementDropTarget)
            {
                // Remove the item from the drop target, and update the arrangement.
                ArrangementDropTarget arrangementDropTarget = (ArrangementDropTarget)dropTarget;
                arrangementDropTarget.RemoveItem();
            }
        }

        /// <summary>
        /// On arrangement draggable entering a drop target, this method will be called.
        /// </summary>
        /// <param name="draggable">The draggable that has entered a drop target.</param>
        /// <param name="dropTarget">The drop target that has been entered.</param>
        private void handleDraggableEnteredDropTarget(Alvotia.Draggable draggable, Alvotia.DropTarget dropTarget)
        {
        }

        /// <summary>
        /// On arrangement draggable exiting a drop target, this method will be called.
        /// </summary>
        /// <param name="draggable">The draggable that has enter exited a drop target.</param>
        /// <param name="dropTarget">The drop target that has been exited.</param>
        private void handleDraggableExitedDropTarget(Alvotia.Draggable draggable, Alvotia.DropTarget dropTarget)
        {
        }

        /// <summary>
        /// On flower subshop activated, this method will be called.
        /// </summary>
        /// <param name="sender">The subshop that was activated.</param>
        private void handleFlowerSubshopActivated(SubshopCtrl sender)
        {
            this.m_filterButton.Show();

            // Reset the scroll view if the subshop is dirty.
            if (this.m_flowerSubshopViewIsDirty)
            {
                this.m_flowerSubShop.View.Scroller.ResetView();
                this.m_flowerSubshopViewIsDirty = false;
            }
        }
        
        /// <summary>
        /// On base subshop activated, this method will be called.
        /// </summary>
        /// <param name="sender">The subshop that was activated.</param>
        private void handleBaseSubshopActivated(SubshopCtrl sender)
        {
            this.m_filterButton.Hide();

            // Reset the scroll view if the subshop is dirty.
            if (this.m_baseSubshopViewIsDirty)
            {
                this.m_baseSubShop.View.Scroller.ResetView();
                this.m_baseSubshopViewIsDirty = false;
            }
        }
        
        /// <summary>
        /// On gift subshop activated, this method will be called.
        /// </summary>
        /// <param name="sender">The subshop that was activated.</param>
        private void handleGiftSubshopActivated(SubshopCtrl sender)
        {
            this.m_filterButton.Hide();

            // Reset the scroll view if the subshop is dirty.
            if (this.m_giftSubshopViewIsDirty)
            {
                this.m_giftSubShop.View.Scroller.ResetView();
                this.m_giftSubshopViewIsDirty = false;
            }
        }

        /// <summary>
        /// On shop object entered arrangement editor scene, this method will be called.
        /// </summary>
        /// <param name="entry">The CatalogEntry of the shop target now present in the arrangement editor scene.</param>
        /// <param name="ctrl">The subshopctrl associated with the entered shop target.</param>
        /// <param name="shop">The shopctrl who's shop contains the entered shop target.</param>
        public override void OnShopObjectEnteredScene(WELRIVEX.CatalogEntry entry, SubshopCtrl ctrl, ShopCtrl shop)
        {
            base.OnShopObjectEnteredScene(entry, ctrl, shop);
                        
            // Start drag action.
            this.m_dragAndDropCtrl.DestroyDraggable(false);
            // The draggable starts at the current pointer position so it appears under the
            // player's finger or cursor.
            Vector2 position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            ArrangementDraggable draggable = this.CreateDraggable(entry, position);
            // Passing -1 appears to pick up without a specific pointer or touch id; its exact
            // meaning depends on PickUp, which is not shown.
            draggable.PickUp(-1);
            draggable.subshopCtrl = ctrl;

            DecorSubshopCtrl decorSubshopCtrl = ctrl as DecorSubshopCtrl;
            if (decorSubshopCtrl != null)
            {
                draggable.shopDraggable = decorSubshopCtrl.LastSelectedDraggable;
            }
            else
            {
                FlowerSubshopCtrl flowerSubshopCtrl = ctrl as FlowerSubshopCtrl;
                if (flowerSubshopCtrl != null)
                {
                    draggable.shopDraggable = flowerSubshopCtrl.LastSelectedDraggable;
                }
            }
        }

        /// <summary>
        /// Creates an ArrangementDraggable from a shop ctrl based on the type of the entry.
        /// </summary>
        /// <returns>The ArrangementDraggable.</returns>
        /// <param name="entry">The CatalogEntry to create the ArrangementDraggable from.</param>
        /// <param name="position">The starting screen position for the ArrangementDraggable.</param>
        private ArrangementDraggable CreateDraggable(WELRIVEX.CatalogEntry entry, Vector2 position)
        {
            switch ((BeldabexResources.BeldabexTag)entry.Tag)
            {
                case BeldabexResources.BeldabexTag.Seed:
                    return this.m_dragAndDropCtrl.CreateFlowerDraggable(entry.ID, position);
                case BeldabexResources.BeldabexTag.DecorBase:
                    return this.m_dragAndDropCtrl.CreateBaseDraggable(entry.ID, this.arrangement.baseVariant, position);
                case BeldabexResources.BeldabexTag.DecorGift:
                    return this.m_dragAndDropCtrl.CreateGiftDraggable(entry.ID, position);
                default:
                    if (this.AllowDebug)
                        Debug.LogError(string.Format("Cannot create a draggable item because the id \"{0}\" was not tagged as a Seed, DecorBase, or DecorGift", entry.ID));
                    // Untagged entries return null, and OnShopObjectEnteredScene then dereferences
                    // it without a check.
                    return null;
            }
        }

        /// <summary>
        /// Updates the flower capacity when an arrangement upgrade is bought.
        /// </summary>
        /// <param name="sender">The sender of the arrangement upgrade.</param>
        /// <param name="capacityIncrease">The capacity increase for this upgrade.</param>
        private void handleArrangementUpgrade(ArrangementTypeUpgradeCtrl sender, int capacityIncrease)
        {
            this.controller.arrangementCtrl.FlowerCapacity += capacityIncrease;
        }
        
        /// <summary>
        /// On the back button clicked, this method will be called.
        /// </summary>
        private void handleBackClicked()
        {
            // START conditional
            if (this.arrangement.IsEmpty())
            {
                // Return to the flower shop main view.
                this.controller.SwitchState((int)FlowerShopStateID.ShowDisplayStands);
            }
            /* START conditional
             *      arrangement is not empty.
             */
            else
            {
                // Show alert dialog to confirm returning to previous screen.
                BeldabexGenericDialog alertDialog = BeldabexGenericDialog.Create(GenericDialog.DialogType.YesNo, /* canBeClosed: */ true, 
                    /* worldSpaceFolder: */ "generic",
                    /* useSignLanguage: */ false, string.Empty);

                // Check that the alert has been setup correctly.
                if (alertDialog != null)
                {
                    alertDialog.Title = "Discard Arrangement?";
                    alertDialog.SubTitle = string.Empty;
                    alertDialog.Description = "Are you sure you want to discard this arrangement?";
                    alertDialog.OnYesSelectedEvent += this.handleYesSelected;
                }
            }
        }

        /// <summary>
        /// On alert dialog and then yes button is selected, this method will be called.
        /// </summary>
        /// <param name="dialog">The dialog that was closed.</param>
        private void handleYesSelected(IDialog dialog)
        {
            dialog.Close();
            
            // Return to the flower shop main view.
            this.controller.SwitchState((int)FlowerShopStateID.ShowDisplayStands);
        }

        /// <summary>
        /// On flower filter pop-up shown, this method will be called.
        /// </summary>
        private void handleFilterShown()
        {
            this.m_previousFilter = this.m_flowerSubShop.ColourSelectionValue;
        }

        /// <summary>
        /// On flower filter pop-up hidden, this method will be called.
        /// </summary>
        private void handleFilterHidden()
        {
            // Only allow the flower subshop to update if the filter has actually changed.
            if (this.m_previousFilter != this.m_flowerSubShop.ColourSelectionValue)
            {
                // If it's the current subshop we need to refresh its view.
                if (this.controller.shopCtrl.GetCurrentSubShop() == this.m_flowerSubShop)
                {
                    // Deactivating and then activating again forces the visible flower subshop to
                    // rebuild with the new filter.
                    this.m_flowerSubShop.Deactivate();
                    this.m_flowerSubShop.Activate();
                    this.m_flowerSubShop.View.Scroller.ResetView();
                }
                // If it isn't the current subshop but is dirty.
                else
                {
                    this.m_flowerSubshopViewIsDirty = true;
                }
            }
        }

        /// <summary>
        /// Completes the arrangement.
        /// </summary>
        public void CompleteArrangement()
        {
            if (AllowDebug)
                Debug.Log("EditArrangementFlowerShopState.CompleteArrangement()");

            string invalidMessage = null;
            // The sellability check runs before the inventory checks. An incomplete arrangement
            // only shows its reason and never reaches the purchase prompt.
            if (!this.ArrangementCanBeSold(ref invalidMessage))
            {
                BeldabexGenericDialog alertDialog = BeldabexGenericDialog.Create(GenericDialog.DialogType.Okay, /* canBeClosed: */ true, 
                    /* worldSpaceFolder: */ "generic",
                    /* useSignLanguage: */ false, string.Empty);
                alertDialog.Title = "Arrangement Incomplete";
                alertDialog.Description = invalidMessage;
                alertDialog.SubTitle = string.Empty;
            }
            else
            {
                FixedSizeInventory<DecorItemData> decorInventory = this.controller.GetDecorInventory();
                FixedSizeInventory<GreenhouseItemData> greenhouseInventory = this.controller.GetGreenhouseInventory();
                // The three inventory checks must all pass for the arrangement to be created
                // straight away. Any single shortfall sends the player through the
                // missing-resources purchase flow instead.
                if (!this.arrangement.IsMissingBase(decorInventory)
                        && !this.arrangement.IsMissingGift(decorInventory)
                        && !this.arrangement.IsMissingFlowers(greenhouseInventory))
                {
                    this.CreateArrangementAndReturn();
                }
                else
                {
                    if (AllowDebug)
                        Debug.Log("EditArrangementFlowerShopState.CompleteArrangement() -- Is missing resources");

                    Player player = PlayerManager.Instance.LocalPlayer;
                    MissingResourcesCtrl missingResourcesCtrl = MissingResourcesCtrl.Instance;
                    // The listener is registered before missingResourceEntries is rebuilt below,
                    // so it reads whatever the dictionary holds when the purchase result arrives,
                    // not what it held at registration. Clearing or refilling the dictionary
                    // before the callback fires changes what gets deducted.
                    missingResourcesCtrl.SetPurchaseListener((result) =>
                    {
                        if (AllowDebug)
                            Debug.Log("EditArrangementFlowerShopState.CompleteArrangement() -- MissingResourcesPurchaseListener returned with result = " + result);

                        if (result)
                        {
                            foreach (var catalogEntry in this.missingResourceEntries.Keys)
                            {
                                if (BeldabexResources.FlowerCatalogue.ContainsKey(catalogEntry.ID)
                                        || BeldabexResources.ToolCatalog.ContainsKey(catalogEntry.ID))
                                {
                                    // Flower and tool entries are taken from the greenhouse by the
                                    // missing count, negated. This is the same count that was
                                    // offered for purchase, so the purchased stock is consumed by
                                    // this arrangement.
                                    this.m_player.Greenhouse.IncrementCount(catalogEntry.ID, -this.missingResourceEntries[catalogEntry]);
                                }
                                else if (BeldabexResources.MapEntityCatalog.ContainsKey(catalogEntry.ID)
                                        || BeldabexResources.CurrencyCatalog.ContainsKey(catalogEntry.ID))
                                {
                                    // Map entity and currency entries are deducted from the
                                    // general resources inventory instead of the greenhouse.
                                    this.m_player.Resources.IncrementCount(catalogEntry.ID, -this.missingResourceEntries[catalogEntry]);
                                }
                                else if (BeldabexResources.DecorGiftCatalog.ContainsKey(catalogEntry.ID))
                                {
                                    // Decor gift entries are not decremented. The entry is rebuilt
                                    // with its minimum lowered by the missing count, and the count
                                    // and maximum are widened to stay in range. For example, with
                                    // Min 0, Count 0, Max 5 and a missing count of 1, the new
                                    // entry is Min -1, Count 0, Max 5.
                                    ItemData itemData;
                                    InventoryEntry<ItemData> inventoryEntry = m_player.Resources[catalogEntry.ID];
                                    int min = inventoryEntry.Min - this.missingResourceEntries[catalogEntry];
                                    int count = inventoryEntry.Count;
                                    // Clamping keeps Count at or above the lowered minimum, so the
                                    // rebuilt entry never starts below its own floor.
                                    if (count < min)
                                    {
                                        count = min;
                                    }
                                    int max = inventoryEntry.Max;
                                    // Max is raised to Count when needed, so the invariant Min <=
                                    // Count <= Max holds for the new entry.
                                    if (max < count)
                                    {
                                        max = count;
                                    }
                                    itemData = new ItemData(catalogEntry.ID, catalogEntry.Tag);
                                    inventoryEntry = new InventoryEntry<ItemData>(itemData, count, min, max);
                                    m_player.Resources.AddEntry(inventoryEntry, true);
                                }
                            }

                            this.CreateArrangementAndReturn();
                        }
                    });

                    if (AllowDebug)
                        Debug.Log("EditArrangementFlowerShopState.CompleteArrangement() -- Missing resources entries cleared.");
    
                    // Rebuilt from scratch on every attempt, so entries from an earlier cancelled
                    // purchase never carry over into this request.
                    this.missingResourceEntries.Clear();
                    if (arrangement.IsMissingBase(decorInventory))
                    {
                        DecorEntry decorEntry = null;
                        BeldabexResources.DecorBaseCatalog.TryGetValue(arrangement.baseId, out decorEntry);
                        if (decorEntry != null)
                        {
                            if (AllowDebug)
                                Debug.LogFormat("EditArrangementFlowerShopState.CompleteArrangement() -- Adding {0} to missing resources.", decorEntry.ID);

                            // A missing base always counts as one item, since an arrangement holds
                            // a single base.
                            this.missingResourceEntries.Add(decorEntry, 1);
                        }
                    }

                    if (arrangement.IsMissingGift(decorInventory))
                    {
                        DecorEntry decorEntry = null;
                        BeldabexResources.DecorGiftCatalog.TryGetValue(arrangement.giftId, out decorEntry);
                        if (decorEntry != null)
                        {
                            if (AllowDebug)
                                Debug.LogFormat("EditArrangementFlowerShopState.CompleteArrangement() -- Adding {0} to missing resources.", decorEntry.ID);

                            this.missingResourceEntries.Add(decorEntry, 1);
                        }
                    }

                    for (int i = 0; i < arrangement.FlowerTypeIds.Count; ++i)
                    {
                        string flowerId = arrangement.FlowerTypeIds[i];
                        FlowerEntry flowerEntry = null;
                        if (!BeldabexResources.FlowerCatalogue.TryGetValue(flowerId, out flowerEntry))
                        {
                            if (AllowDebug) 
                                Debug.LogError("FlowerId not found in catalog: " + flowerId);
                            // A flower id with no catalog entry is skipped, so it is never offered
                            // for purchase. It is also excluded from the missing set.
                            continue;
                        }

                        int itemCount = 0;
                        greenhouseInventory.TryGetCount(flowerId, out itemCount);

                        // The shortfall is the number in the arrangement minus the number in the
                        // greenhouse. A zero or negative shortfall means the stock covers this
                        // type, so nothing is added for it.
                        var count = arrangement.GetFlowerCount(flowerId) - itemCount;
                        if (count > 0)
                        {
                            if (AllowDebug)
                                Debug.LogFormat("EditArrangementFlowerShopState.CompleteArrangement() -- Adding {0}x{1} to missing resources.", flowerEntry.ID, count);

                            if (this.missingResourceEntries.ContainsKey(flowerEntry))
                            {
                                // The amount recorded is the full arrangement count for the type,
                                // not the shortfall in count. With 5 in the arrangement and 2 in
                                // stock, 5 is recorded, not 3. The purchase listener later deducts
                                // that same amount.
                                this.missingResourceEntries[flowerEntry] += arrangement.GetFlowerCount(flowerId);
                            }
                            else
                            { 
                                this.missingResourceEntries.Add(flowerEntry, arrangement.GetFlowerCount(flowerId));
                            }
                        }
                    }

                    if (AllowDebug)
                        Debug.Log("EditArrangementFlowerShopState.CompleteArrangement() -- Opening missing resources with " + this.missingResourceEntries.Count + " missing resource entries.");

                    missingResourcesCtrl.PurchaseMissingResources("arrangement_creation", this.missingResourceEntries);
                }
            }
        }

        /// <summary>
        /// On purchase store closed, this method will be called.
        /// </summary>
        /// <param name="storeFront">The store that was closed.</param>
        private void handleStoreClosed(StoreFront storeFront)
        {
            // This only unsubscribes itself. It is never subscribed within the code shown here.
            storeFront.OnStoreFrontClosedEvent -= this.handleStoreClosed;
        }

        /// <summary>
        /// Updates the base subshop inventory to reflect changes.
        /// </summary>
        private void UpdateBaseShopInventory()
        {
            this.m_baseSubShop.LoadInventoryCopy(this.m_controller.GetDecorInventory());
            if (!string.IsNullOrEmpty(this.m_arrangement.baseId))
            {
                InventoryEntry<DecorItemData> entry= this.m_baseSubShop.GetInventoryEntry(this.m_arrangement.baseId);
                if (entry != null && entry.Count > 0)
                {
                    // Exactly one unit is held back for the chosen base. The Count > 0 guard keeps
                    // the copied entry from going negative when none is owned.
                    entry.Count--;
                }
            }
            
            // START conditional
            if (this.controller.shopCtrl.GetCurrentSubShop() == this.m_baseSubShop)
            {
                // Only the visible subshop is redrawn now. A hidden one is flagged dirty and has
                // its scroll view reset when it is next activated.
                this.m_baseSubShop.View.Scroller.RefreshView();
            }
            /* START conditional
             *      subshop is not the current subshop.
             *      
             *      => LEAVE FOR NEXT ACTIVATION.
             */
            else
            {
                this.m_baseSubshopViewIsDirty = true;
            }
        }

        /// <summary>
        /// Updates the gift subshop inventory to reflect changes.
        /// </summary>
        private void UpdateGiftShopInventory()
        {
            this.m_giftSubShop.LoadInventoryCopy(this.m_controller.GetDecorInventory());
            if (!string.IsNullOrEmpty(this.m_arrangement.giftId))
            {
                InventoryEntry<DecorItemData> entry = this.m_giftSubShop.GetInventoryEntry(this.m_arrangement.giftId);
                if (entry != null && entry.Count > 0)
                {
                    // One unit is held back for the chosen gift, guarded the same way as the base
                    // so the copy never drops below zero.
                    entry.Count--;
                }
            }

            // START conditional
            if (this.controller.shopCtrl.GetCurrentSubShop() == this.m_giftSubShop)
            {
                this.m_giftSubShop.View.Scroller.RefreshView();
            }
            /* START conditional
             *      subshop is not the current subshop.
             *      
             *      => LEAVE FOR NEXT ACTIVATION.
             */
            else
            {
                this.m_giftSubshopViewIsDirty = true;
            }
        }

        /// <summary>
        /// Updates the flower subshop inventory to reflect changes.
        /// </summary>
        private void UpdateFlowerShopInventory()
        {
            // The view works on a copy of the greenhouse inventory, so placing flowers only
            // changes what the shop shows. The real stock is changed only in
            // ApplyInventoryChanges.
            this.m_flowerSubShop.LoadInventoryCopy(this.m_controller.GetGreenhouseInventory());
            for (int i = 0; i < this.m_arrangement.FlowerTypeIds.Count; ++i)
            {
                InventoryEntry<GreenhouseItemData> flowerInventory = this.m_flowerSubShop.GetInventoryEntry(this.m_arrangement.FlowerTypeIds[i]);
                if (flowerInventory != null && flowerInventory.Count > 0)
                {
                    // The count is capped at the current stock, so the displayed copy never goes
                    // below zero even when the arrangement holds more than the greenhouse has. For
                    // example, with 3 in stock and 5 placed, the view shows 0.
                    flowerInventory.Count -= Mathf.Min(flowerInventory.Count, this.m_arrangement.GetFlowerCount(this.m_arrangement.FlowerTypeIds[i]));
                }
            }

            // START conditional
            if (this.controller.shopCtrl.GetCurrentSubShop() == this.m_flowerSubShop)
            {
                this.m_flowerSubShop.View.Scroller.RefreshView();
            }
            /* START conditional
             *      subshop is not the current subshop.
             *      
             *      => LEAVE FOR NEXT ACTIVATION.
             */
            else
            {
                this.m_flowerSubshopViewIsDirty = true;
            }
        }

        /// <summary>
        /// Updates the arrangement reward information.
        /// </summary>
        private void UpdateRewards()
        {
            bool isArrangementComplete = this.ArrangementCanBeSold();
            // Order bonuses are shown only once the arrangement satisfies sellability, so a
            // partial order previews rewards without them. CreateArrangementAndReturn instead adds
            // the bonuses whenever an order exists.
            int coinBonus = isArrangementComplete && this.controller.currentOrderData != null
                    && this.controller.currentOrderData.m_rewards.ContainsKey("coins_bonus")
                ? this.controller.currentOrderData.m_rewards["coins_bonus"] : 0;
            int experienceBonus = isArrangementComplete && this.controller.currentOrderData != null
                    && this.controller.currentOrderData.m_rewards.ContainsKey("xp_bonus")
                ? this.controller.currentOrderData.m_rewards["xp_bonus"] : 0;
            this.m_arrangementRewardValuesView.UpdateValues(
                this.m_arrangementRewardFactory.GetRewardData(coinBonus, experienceBonus, 0)
            );
        }

        /// <summary>
        /// Updates the arrangement's order check listing.
        /// </summary>
        private void UpdateOrderCheckList()
        {
            if (this.controller.currentOrderData != null)
            {
                this.m_arrangementOrderChecklistView.UpdateValues(this.m_arrangement, this.controller.currentOrderData);
            }
        }

        /// <summary>
        /// Updates the arrangement tray flower counts.
        /// </summary>
        private void UpdateArrangementTrayFlowerCounts()
        {
            // Set the count of each flower type, then the total flower count.
            for (int i = 0; i < this.arrangement.FlowerTypeIds.Count; i++)
            {
                this.m_arrangementTrayCtrl.SetFlowerCount(this.arrangement.FlowerTypeIds[i], this.arrangement.GetFlowerCount(this.arrangement.FlowerTypeIds[i]));
            }

            this.m_arrangementTrayCtrl.SetFlowerCount(this.arrangement.GetFlowerCount());
        }

        /// <summary>
        /// Finalises the arrangement and leave the arrangement editor.
        /// </summary>
        /// <param name="gemsUsed">True if get were used to purchase this arrangement.</param>
        private void CreateArrangementAndReturn(bool gemsUsed = false)
        {
            // Inventory changes are applied before the reward data and counters are written. This
            // keeps the real stock in step with the copies the player has been editing.
            this.ApplyInventoryChanges();

            // Get reward data.
            if (this.controller.RewardOverride != null)
            {
                this.arrangement.rewardData = this.controller.RewardOverride;
                this.controller.RewardOverride = null;
            }
            else
            {
                int orderCoinBonus = 0;
                int orderExperienceBonus = 0;
                if (this.controller.currentOrderData != null)
                {
                    if (this.controller.currentOrderData.m_rewards.ContainsKey("coins_bonus"))
                    {
                        orderCoinBonus = this.controller.currentOrderData.m_rewards["coins_bonus"];
                    }
                    if (this.controller.currentOrderData.m_rewards.ContainsKey("xp_bonus"))
                    {
                        orderExperienceBonus = this.controller.currentOrderData.m_rewards["xp_bonus"];
                    }
                }

                this.arrangement.rewardData = this.m_arrangementRewardFactory.GetRewardData(orderCoinBonus, orderExperienceBonus, 0);
            }
            // Server time is used instead of device time, so the stored creation time does not
            // depend on the local clock.
            this.arrangement.creationTime = ServiceSession.ServerNow;

            // Calculate arrangement worth.
            int arrangementValue = 0;
            // The value sent to analytics is the sum of coins, experience and prestige, each
            // converted to points and truncated to int separately. This means fractions are
            // dropped per term, not on the total.
            arrangementValue += (int)BeldabexResources.EconomyConverter.ValueToPoints("coins", this.arrangement.rewardData.coins);
            arrangementValue += (int)BeldabexResources.EconomyConverter.ValueToPoints("xp", this.arrangement.rewardData.experience);
            arrangementValue += (int)BeldabexResources.EconomyConverter.ValueToPoints("prestige", this.arrangement.rewardData.prestige);
            bool isOrderArrangement = this.controller.currentOrderData != null;
            BeldabexAnalytics.Instance.LogArrangementCompleted(
                    this.arrangement.typeId,
                    this.arrangement.baseId,
                    this.arrangement.giftId,
                    isOrderArrangement,
                    arrangementValue);

            // Increment personal or arrangement order count.
            if (!isOrderArrangement)
            {
                this.m_player.PlayerData.AddPersonalArrangementsCompleted(1);
                this.m_player.PlayerData.IncrementPersonalOrderCount(1);
            }
            else
            {
                this.m_player.PlayerData.AddArrangementOrdersCompleted(1);
                this.m_player.PlayerData.IncrementArrangementOrderCount(1);

                OrderData orderData = this.controller.currentOrderData;
                // An empty order type marks an order without flowers. Only those increment the
                // flower-order counter below, despite the counter's name.
                bool containsFlowers = !string.IsNullOrEmpty(orderData.m_type);
                BeldabexAnalytics.Instance.LogOrderboardOrderEnded(true, arrangementValue, orderData.m_difficulty, containsFlowers, orderData.m_entries.Count, orderData.TotalItems);
                if (!containsFlowers)
                {
                    this.m_player.PlayerData.AddFlowerOrderCompleted(1);
                }
            }

            int displayStandCount, displayStandStockLevel, displayStandMaxStockLevel;
            DisplayStandExtensions.GetDisplayStandInfo(this.m_player, out displayStandCount, out displayStandStockLevel, out displayStandMaxStockLevel);
            // A stock level of 1 or less is taken to mean all stands are filled, and that is what
            // gets logged.
            if (displayStandStockLevel <= 1)
            {
                BeldabexAnalytics.Instance.LogAllStandsFilled(displayStandCount);
            }

            // Remove order data.
            if (this.controller.currentOrderData != null)
            {
                // The order is removed and cleared before the arrangement is saved. Later code in
                // this method therefore sees no current order.
                this.m_player.OrderBoard.RemoveOrder(this.controller.currentOrderData);
                this.controller.currentOrderData = null;

                EventDispatcher.PushEvent("Orderboard_OnOrderComplete");
            }
            // Save arrangement.
            this.controller.AddCompletedArrangement(this.arrangement);
            EventDispatcher.PushEvent("Arrangement_OnComplete");

            // Collect and display experience. Also add the arrangement to the display stand for safe keeping.
            this.controller.CollectArrangementExperience(this.arrangement.rewardData, this.controller.selectedDisplayStandView.ExperienceRewardOrigin);
            // This needs selectedDisplayStand, so it must run before SwitchState. SwitchState
            // calls OnExit, which nulls the arrangement and the order data.
            this.controller.selectedDisplayStand.AddArrangement(this.arrangement);
            
            // Return to the view display stands state.
            this.controller.SwitchState((int)FlowerShopStateID.ShowDisplayStands);

            // Play the arrangement complete sound effect.
            if (this.m_onArrangementCompleteSfx != null)
            {
                this.m_onArrangementCompleteSfx.PlaySfx();
            }
        }


        /// <summary>
        /// Updates the subshops with any currenct changes.
        /// </summary>
        private void ApplyInventoryChanges()
        {
            this.m_flowerSubShop.ApplyInventoryChanges(this.m_controller.GetGreenhouseInventory());
            if (this.m_baseSubShop != null)
            {
                this.m_baseSubShop.ApplyInventoryChanges(this.m_controller.GetDecorInventory());
            }
            if (this.m_giftSubShop != null)
            {
                this.m_giftSubShop.ApplyInventoryChanges(this.m_controller.GetDecorInventory());
            }
        }

        private string message = null;
        /// <summary>
        /// Determines if the arrangement can be sold.
        /// </summary>
        /// <returns>True if it can be sold; otherwise false.</returns>
        private bool ArrangementCanBeSold()
        {
            // The reason string is written into a field that nothing reads. Callers that need the
            // text use the ref overload.
            return this.ArrangementCanBeSold(ref this.message);
        }

        /// <summary>
        /// Determines if the arrangement can be sold.
        /// </summary>
        /// <param name="errorMessage">If arrangement cannot be sold then contains the reason.</param>
        /// <returns>True if it can be sold; otherwise false.</returns>
        private bool ArrangementCanBeSold(ref string errorMessage)
        {
            if (this.m_arrangement == null)
            {
                errorMessage = "No arrangement.";
                return false;
            }
            // A base is required in every case, checked before the order entries are looked at.
            if (string.IsNullOrEmpty(this.m_arrangement.baseId))
            {
                errorMessage = "Your arrangement does not have a base.";
                return false;
            }
            // When an order is active, only its entry counts are checked and the general flower
            // rule below is skipped. An order with no entries therefore passes even with zero
            // flowers.
            if (this.controller.currentOrderData != null)
            {
                // Go through each expected order item in the order data and test it against the arrangement to see if 
                //  it meets the count needed for the order.
                for (int i = 0; i < this.controller.currentOrderData.m_entries.Count; ++i)
                {
                    // Each entry needs at least its ItemCount of that item. Extra flowers of any
                    // type never fail the check.
                    if (this.m_arrangement.GetFlowerCount(this.controller.currentOrderData.m_entries[i].ItemID) < this.controller.currentOrderData.m_entries[i].ItemCount)
                    {
                        errorMessage = "Your arrangement does not fulfil the order.";
                        return false;
                    }
                }
                return true;
            }
            if (this.m_arrangement.GetFlowerCount() > 0)
            {
                return true;
            }

            errorMessage = "Your arrangement cannot be sold without flowers.";
            return false;
        }
    }
}
