/*
 * Runs the flower shop's state machine and tracks its display stands for the local player. Awake
 * takes the local player, and Start builds the stand list from the display stand catalog and the
 * player's resources, then reattaches saved arrangements and rewards to stands by index.
 * Initialize is called once with a ShopCtrl: it subscribes to that shop's events, forwards each
 * one to the current state, and chooses the first state from a quest order, a recovered
 * arrangement in progress, or the stand overview. Its stand searches read the list that Start
 * fills. Purchases append stands and refresh the placeholder views, while rewards and completed
 * arrangements update player data and mark player components dirty.
 */
using System;
using System.Collections.Generic;
using Alvotia;
using Alvotia.Inventory;
using Alvotia.ResourceManagement;
using Alvotia.SceneManagement;
using WELRIVEX;
using UnityEngine;

namespace Beldabex
{
    /// <summary>
    /// This class manages the state machine for the shop.
    /// </summary>
    public class FlowerShopCtrl : StateMachine<FlowerShopState>
    {
        // -------------------------- MEMBER FIELDS --------------------------

        private Player m_player;

        /// <summary>
        /// When assigned, these replace the player's greenhouse and decor inventories in
        /// GetGreenhouseInventory and GetDecorInventory. When null, the player's own inventories
        /// are returned.
        /// </summary>
        public FixedSizeInventory<GreenhouseItemData> GreenhouseInventoryOverride;
        public FixedSizeInventory<DecorItemData> DecorInventoryOverride;

        [SerializeField]
        private DisplayStandViewCtrl m_displayStandViewCtrl;
        [SerializeField]
        private ArrangementTypeViewCtrl m_arrangementTypeViewCtrl;
        [SerializeField]
        private ArrangementCtrl m_arrangementCtrl;

        protected ShopCtrl m_shopCtrl;

        /// <summary>
        /// Set by OnApplicationQuit so that OnDestroy skips its teardown while the application is
        /// exiting.
        /// </summary>
        private bool quitting = false;

        /// <summary>
        /// Raised from the ShopCtrl open and close handlers, and only while ThrowShopEvents is
        /// true.
        /// </summary>
        public System.Action OnShopOpen;
        public System.Action OnShopClose;

        /// <summary>
        /// Receive the ID of the state being left and the ID of the state being entered, and are
        /// raised around each SwitchState.
        /// </summary>
        public Action<int> OnStateEnter;
        public Action<int> OnStateExit;

        /// <summary>
        /// Invoked by Initialize after its ShopCtrl subscriptions are in place, before the starting
        /// state is chosen.
        /// </summary>
        public System.Action OnInitialized;


        // -------------------------- PROPERTIES --------------------------


        public Player player
        {
            get { return m_player; }
        }


        public FixedSizeInventory<GreenhouseItemData> GetGreenhouseInventory()
        {
            return this.GreenhouseInventoryOverride != null ?
                this.GreenhouseInventoryOverride : this.m_player.Greenhouse;
        }

        public FixedSizeInventory<DecorItemData> GetDecorInventory()
        {
            return this.DecorInventoryOverride != null ?
                this.DecorInventoryOverride : this.m_player.DecorInventory;
        }


        public DisplayStandViewCtrl displayStandViewCtrl
        {
            get { return m_displayStandViewCtrl; }
        }


        public ArrangementTypeViewCtrl arrangementTypeViewCtrl
        {
            get { return m_arrangementTypeViewCtrl; }
        }


        public ArrangementCtrl arrangementCtrl
        {
            get { return m_arrangementCtrl; }
        }


        public ArrangementRewardData RewardOverride { get; set; }


        public ShopCtrl shopCtrl
        {
            get { return m_shopCtrl; }
        }


        public DisplayStand selectedDisplayStand { get; set; }

        public DisplayStandView selectedDisplayStandView
        {
            // Looked up on every read, so it follows changes to selectedDisplayStand.
            get { return m_displayStandViewCtrl.GetDisplayStandView(selectedDisplayStand); }
        }


        public ArrangementTypeEntry selectedArrangementType { get; set; }


        public OrderData currentOrderData { get; set; }
        private List<DisplayStand> m_displayStands = new List<DisplayStand>();
        public IList<DisplayStand> displayStands
        {
            // A read-only wrapper: callers see stands added by purchases but cannot add or remove
            // them. The order matches each stand's index.
            get { return m_displayStands.AsReadOnly(); }
        }

        /// <summary>
        /// Both lists are sorted by descending cost score, so the last element is the cheapest. The
        /// next-stand properties read that element, and purchases remove it. Scores of 50, 20 and
        /// 80 sort to 80, 50, 20, so the stand costing 20 is offered first.
        /// </summary>
        private List<DisplayStandEntry> unpurchasedDisplayStands = new List<DisplayStandEntry>();
        private List<DisplayStandEntry> gemDisplayStands = new List<DisplayStandEntry>();

        /// <summary>
        /// First locked display stand in the catalog.  Determined during initial setup.  Will be null if all display stands are accounted for.
        /// </summary>
        public DisplayStandEntry nextLockedDisplayStand { get; set; }

        /// <summary>
        /// The account level here determines when the next display stand is unlocked.
        /// </summary>
        public int nextUnlockLevel { get; set; }

        /// <summary>
        /// The next display stand that can be bought for coins.  Returns null if the player can't buy another display stand without unlocking one.  
        /// </summary>
        public DisplayStandEntry nextUnpurchasedDisplayStand
        {
            get { return unpurchasedDisplayStands.Count > 0 ? unpurchasedDisplayStands[unpurchasedDisplayStands.Count - 1] : null; }
        }

        /// <summary>
        /// The next display stand that can be bought for gems.  Returns null if no more gem display stands are available.
        /// </summary>
        public DisplayStandEntry nextGemDisplayStand
        {
            get { return gemDisplayStands.Count > 0 ? gemDisplayStands[gemDisplayStands.Count - 1] : null; }
        }


        // -------------------------- METHODS --------------------------

        /// <summary>
        /// Compares display stands by their cost score for sorting displayStand entry lists.  A value of
        /// 0 will be returned in the case that both display stands are null.  A stand that is null will
        /// be lesser than one that is non-null.  In all other cases, the higher-scoring stand will be
        /// the lesser one in the returned comparison.
        /// </summary>
        private static int CompareCostScore(DisplayStandEntry a, DisplayStandEntry b)
        {
            if (a == null && b == null)
            {
                return 0;
            }
            if (a == null)
            {
                return -1;
            }
            if (b == null)
            {
                return 1;
            }
            // The arguments are swapped to sort in descending order. With a at 20 and b at 80,
            // 80.CompareTo(20) is positive, so a sorts after b.
            return b.CostScore.CompareTo(a.CostScore);

        }

        /// <summary>
        /// Current player state determines which stands are available as unpurchased (can be bought for coins), gem (can be bought for gems), or locked (must be bought by unlocking with XP).
        /// </summary>
        public void CreateInitialDisplayStands()
        {
            List<DisplayStandEntry> purchasedDisplayStandsEntries = new List<DisplayStandEntry>();

            // Resetting these lets the loop pick the locked stand with the lowest unlock level
            // from scratch.
            nextLockedDisplayStand = null;
            nextUnlockLevel = 0;
            foreach (var entry in BeldabexResources.DisplayStandCatalog)
            {
                // The display stand is purchased if it's in the player's resources
                bool isPurchased = entry.Value.CostScore <= 0;
                // Stands with a cost score of zero or less count as purchased without a resource
                // lookup. Other stands count as purchased only with a resource count above zero,
                // and a failed lookup leaves them unpurchased.
                if (!isPurchased)
                {
                    int resourceCount = 0;
                    if (m_player.Resources.TryGetCount(entry.Value.ID, out resourceCount))
                    {
                        isPurchased = resourceCount > 0;
                    }
                }

                if (isPurchased)
                {
                    purchasedDisplayStandsEntries.Add(entry.Value);
                    continue;
                }

                // This is an unpurchased display stand so secondary to this task:
                // Determine if it's a gem stand... or if it's locked by account level
                // (Tertiary search for nextLockedDisplayStand)
                if (entry.Value.GemCost > 0)
                {
                    gemDisplayStands.Add(entry.Value);
                    continue;
                }

                // Determine if it previously has been unlocked (but not purchased)
                int unlockLevel = 0;
                // Owning the resource at all, even with a count of zero, counts as unlocked. Only
                // when the resource is absent is the experience unlock check made, and that check
                // also reports the level used below.
                bool isUnlocked = m_player.Resources.Contains(entry.Value.ID) || m_player.Experience.IsUnlocked(entry.Value.ID, out unlockLevel);
                if (isUnlocked)
                {
                    unpurchasedDisplayStands.Add(entry.Value);
                    continue;
                }

                // Keeps the locked stand with the lowest unlock level; the null test takes the
                // first one regardless of level. Ties keep the earliest stand in catalog order, so
                // levels 5, 3 and 3 select the first stand at level 3.
                if (nextLockedDisplayStand == null || unlockLevel < nextUnlockLevel)
                {
                    nextLockedDisplayStand = entry.Value;
                    nextUnlockLevel = unlockLevel;
                }
            }

            // Sort the stands by cost (descending order)
            unpurchasedDisplayStands.Sort(CompareCostScore);
            gemDisplayStands.Sort(CompareCostScore);

            // Create all shop stands from the start
            for (int i = 0; i < purchasedDisplayStandsEntries.Count; i++)
            {
                DisplayStand stand = new DisplayStand(i);
                m_displayStands.Add(stand);
                this.displayStandViewCtrl.CreateDisplayStandView(stand);
            }
            UpdateUnpurchaseDisplayStandViews();
        }


        public void CreateDisplayStandFromCoins(bool animate = false)
        {
            if (nextUnpurchasedDisplayStand != null)
            {
                // The new stand's index is the current count, which keeps indices equal to list
                // positions. This updates only the stand lists and views; it does not charge coins
                // or change player resources.
                DisplayStand stand = new DisplayStand(m_displayStands.Count);
                m_displayStands.Add(stand);
                this.displayStandViewCtrl.CreateDisplayStandView(stand, animate);
                // Removes the cheapest coin stand, which nextUnpurchasedDisplayStand has just
                // returned.
                unpurchasedDisplayStands.RemoveAt(unpurchasedDisplayStands.Count - 1);
                UpdateUnpurchaseDisplayStandViews();
            }
        }

        public void CreateDisplayStandFromGems(bool animate = false)
        {
            if (nextGemDisplayStand != null)
            {
                DisplayStand stand = new DisplayStand(m_displayStands.Count);
                m_displayStands.Add(stand);
                this.displayStandViewCtrl.CreateDisplayStandView(stand, animate);
                // Works like the coin path but draws from the gem list.
                gemDisplayStands.RemoveAt(gemDisplayStands.Count - 1);
                UpdateUnpurchaseDisplayStandViews();
            }
        }

        private void UpdateUnpurchaseDisplayStandViews(bool animate = false)
        {
            // All three placeholders are hidden first. Then at most one of the coin and locked
            // placeholders is shown, with the coin one taking precedence, and the gem placeholder
            // is shown on its own terms. Callers in this class pass no argument, so animate stays
            // false.
            this.displayStandViewCtrl.hideUnpurchasedDisplayStand();
            this.displayStandViewCtrl.hideLockedDisplayStand();
            this.displayStandViewCtrl.hideGemDisplayStand();

            if (nextUnpurchasedDisplayStand != null)
            {
                this.displayStandViewCtrl.showUnpurchasedDisplayStand(nextUnpurchasedDisplayStand.CoinCost, true, animate);
            }
            else if (nextLockedDisplayStand != null)
            {
                this.displayStandViewCtrl.showLockedDisplayStand(nextUnlockLevel, true, animate);
            }
            if (nextGemDisplayStand != null)
            {
                this.displayStandViewCtrl.showGemDisplayStand(nextGemDisplayStand.GemCost, true, animate);
            }
        }
        private void TriggerShopOpenEvent()
        {
            // ThrowShopEvents is an auto-property that starts false, so these callbacks stay
            // silent until it is set.
            if (ThrowShopEvents && OnShopOpen != null)
            {
                OnShopOpen();
            }
        }

        private void TriggerShopCloseEvent()
        {
            if (ThrowShopEvents && OnShopClose != null)
            {
                OnShopClose();
            }
        }


        public bool ThrowShopEvents { get; set; }

        private void TriggerStateEnterEvent(int stateId)
        {
            if (OnStateEnter != null)
            {
                OnStateEnter(stateId);
            }
        }

        private void TriggerStateExitEvent(int stateId)
        {
            if (OnStateExit != null)
            {
                OnStateExit(stateId);
            }
        }

        public override void SwitchState(int stateID)
        {
            // The exit event carries the old state's ID and fires before the base switch. The
            // enter event fires afterwards with the new ID, and is skipped if no state is current.
            if (CurrentState != null)
            {
                TriggerStateExitEvent(CurrentState.StateID);
            }
            base.SwitchState(stateID);
            if (CurrentState != null)
            {
                TriggerStateEnterEvent(CurrentState.StateID);
            }
        }

        // -------------------------- METHODS: MonoBehaviour --------------------------
        private void Awake()
        {
            // Unity runs Awake before Start, so m_player is set before Start reads the player's
            // shop data.
            this.m_player = PlayerManager.Instance.LocalPlayer;
        }

        protected override void Start()
        {
            base.Start();
            this.m_arrangementTypeViewCtrl.CreateList();
            CreateInitialDisplayStands();

            for (int i = 0; i < m_player.FlowerShopData.arrangementData.Count; i++)
            {
                ArrangementData arrangementData = m_player.FlowerShopData.arrangementData[i];
                // Each saved displayStandIndex must be below the number of purchased stands
                // created just above; List indexing throws otherwise. Arrangements are restored
                // before rewards.
                m_displayStands[arrangementData.displayStandIndex].AddArrangement(arrangementData);
            }

            for (int i = 0; i < m_player.FlowerShopData.arrangementRewardData.Count; i++)
            {
                ArrangementRewardData arrangementReward = m_player.FlowerShopData.arrangementRewardData[i];
                m_displayStands[arrangementReward.displayStandIndex].AddArrangementReward(arrangementReward);
            }
        }

        public bool Initialized { get; private set; }

        /// <summary>
        /// Initializes and starts the shop system.
        /// 
        /// HOWEVER, once you call Initialize, to create another FlowerShopCtrl, that component must be placed on a new GameObject.
        /// </summary>
        /// <param name="shopCtrl">The associated ShopCtrl.</param>
        /// <param name="orderData">The OrderData from quest order to recreate</param>
        public void Initialize(ShopCtrl shopCtrl, OrderData orderData)
        {
            // A second call logs an error and returns without resubscribing or changing state.
            if (Initialized)
            {
                Debug.LogError("FlowerShopCtrl already initialized with shopCtrl: " + m_shopCtrl.name, this);
                return;
            }
            this.m_shopCtrl = shopCtrl;
            // These five subscriptions are undone in OnDestroy. ShopExitedEvent is routed to
            // OnShopObjectEnteredScene.
            this.m_shopCtrl.ShopOpenedEvent += OnShopOpened;
            this.m_shopCtrl.ShopClosedEvent += OnShopClosed;
            this.m_shopCtrl.ShopShownEvent += OnShopShown;
            this.m_shopCtrl.ShopHiddenEvent += OnShopHidden;
            this.m_shopCtrl.ShopExitedEvent += OnShopObjectEnteredScene;

            Initialized = true;
            if (OnInitialized != null)
            {
                OnInitialized();
            }

            this.currentOrderData = orderData;
            // A quest order takes precedence over recovery and needs a stand holding neither an
            // arrangement nor an uncollected reward. If none is free, control falls through to the
            // recovery and display-stands paths.
            if (currentOrderData != null)
            {
                ArrangementTypeEntry arrangementType = null;

                // An order type that is missing from the catalog falls through to the recovery
                // path without a log message.
                if (BeldabexResources.ArrangementTypeCatalog.TryGetValue(orderData.m_type, out arrangementType))
                {
                    selectedArrangementType = arrangementType;
                    for (int i = 0; i < displayStands.Count; ++i)
                    {
                        if (displayStands[i].arrangement == null && displayStands[i].arrangementReward == null)
                        {
                            selectedDisplayStand = displayStands[i];
                            SwitchState((int)FlowerShopState.FlowerShopStateID.EditArrangement);
                            return;
                        }
                    }
                    // The missing-stand error is logged only when m_allowDebug is set.
                    if (m_allowDebug)
                    {
                        Debug.LogError("Failed to find an empty display stand for the selected arrangement order.");
                    }
                }
            }

            // Recovery first tries the stand index saved with the arrangement in progress, then
            // the first stand with no arrangement. Unlike the quest path, a stand holding an
            // uncollected reward still qualifies here.
            if (m_player.FlowerShopRecovery.arrangementInProgress != null)
            {
                ArrangementTypeEntry arrangementType = null;
                if (BeldabexResources.ArrangementTypeCatalog.TryGetValue(m_player.FlowerShopRecovery.arrangementInProgress.typeId, out arrangementType))
                {
                    selectedArrangementType = arrangementType;
                    int displayStandIndex = m_player.FlowerShopRecovery.arrangementInProgress.displayStandIndex;
                    // The saved index is used directly, so it must be below displayStands.Count.
                    if (displayStands[displayStandIndex].arrangement == null)
                    {
                        selectedDisplayStand = displayStands[displayStandIndex];
                        SwitchState((int)FlowerShopState.FlowerShopStateID.EditArrangement);
                        return;
                    }
                    else
                    {
                        for (int i = 0; i < displayStands.Count; ++i)
                        {
                            if (displayStands[i].arrangement == null)
                            {
                                selectedDisplayStand = displayStands[i];
                                SwitchState((int)FlowerShopState.FlowerShopStateID.EditArrangement);
                                return;
                            }
                        }
                    }
                }
                // Reached when the recovered type is not in the catalog or every stand already has
                // an arrangement. Control then falls through to the overview state.
                Debug.LogError("Tried to resume an arrangement in progress, but failed to find an avaiable display stand.");
            }
            // Also the state used when there is neither a quest order nor an arrangement to
            // recover.
            SwitchState((int)FlowerShopState.FlowerShopStateID.ShowDisplayStands);
        }

        private void OnApplicationQuit()
        {
            quitting = true;
        }

        private void OnDestroy()
        {
            // During application quit, the teardown below is skipped entirely.
            if (quitting)
            {
                return;
            }
            RewardOverride = null;
            // OnExit is called directly rather than through SwitchState, so OnStateExit is not
            // raised here.
            this.CurrentState.OnExit();
            // m_shopCtrl stays null if Initialize never ran, and in that case there are no
            // subscriptions to remove.
            if (this.m_shopCtrl != null)
            {
                this.m_shopCtrl.ShopOpenedEvent -= OnShopOpened;
                this.m_shopCtrl.ShopClosedEvent -= OnShopClosed;
                this.m_shopCtrl.ShopShownEvent -= OnShopShown;
                this.m_shopCtrl.ShopHiddenEvent -= OnShopHidden;
                this.m_shopCtrl.ShopExitedEvent -= OnShopObjectEnteredScene;
                this.m_shopCtrl.UnloadSubshops();
            }
        }


        // -------------------------- METHODS: "Event Handlers" --------------------------
        private void OnShopOpened(ShopCtrl shop, SubshopCtrl subshop, bool wasForced)
        {
            // Each shop event goes to the current state if there is one. Open and close then raise
            // the public callbacks even when no state is current.
            if (this.CurrentState != null)
            {
                this.CurrentState.OnShopOpened(shop, subshop, wasForced);
            }
            TriggerShopOpenEvent();
        }

        private void OnShopClosed(ShopCtrl shop, bool wasForced)
        {
            if (this.CurrentState != null)
            {
                this.CurrentState.OnShopClosed(shop, wasForced);
            }
            TriggerShopCloseEvent();
        }

        private void OnShopShown(ShopCtrl shop)
        {
            if (this.CurrentState != null)
            {
                this.CurrentState.OnShopShown(shop);
            }
        }

        private void OnShopHidden(ShopCtrl shop)
        {
            if (this.CurrentState != null)
            {
                this.CurrentState.OnShopHidden(shop);
            }
        }

        private void OnShopObjectEnteredScene(CatalogEntry entry, SubshopCtrl ctrl, ShopCtrl shop)
        {
            if (this.CurrentState != null)
            {
                this.CurrentState.OnShopObjectEnteredScene(entry, ctrl, shop);
            }
        }

        public void Exit()
        {
            UnityEngine.Debug.Log("Exit clicked");

            // Exit takes effect only in the display-stands state; in every other state it is
            // logged and ignored.
            if (this.CurrentState.StateID == (int)FlowerShopState.FlowerShopStateID.ShowDisplayStands)
            {
                if (this.m_shopCtrl != null)
                {
                    this.m_shopCtrl.UnloadSubshops();
                }
                // Subshops are unloaded before the switch to the overworld scene, which uses the
                // loading prefab at the given resource path.
                SceneManager.Instance.SwitchScene("OverWorldScene", ResourceManager.Inventory.GetResourceAtPath("Prefabs/Beldabex/UserInterface/Loading/TitleLoading_"), true);
            }
        }


        public void AddCompletedArrangement(ArrangementData arrangement)
        {
            UnityEngine.Debug.Log("ARRANGEMENT COMPLETE");
            // Both inventory and game state are marked dirty, combined as flags with a bitwise OR.
            m_player.FlowerShopData.AddArrangement(arrangement);
            SaveChanges(Player.PlayerComponent.Inventory | Player.PlayerComponent.GameState);
        }


        public void CollectArrangementExperience(ArrangementRewardData arrangementReward, GameObject origin = null)
        {
            // Experience moves to the uncollected pool and the reward's own value is zeroed, so a
            // repeat call does nothing. A reward of 30 XP adds 30 once; after that its experience
            // is 0 and the method skips. Only game state is marked dirty.
            if (arrangementReward.experience > 0)
            {
                UnityEngine.Debug.Log(string.Format("UNCOLLECTED XP EARNED: {0}", arrangementReward.experience));
                m_player.FlowerShopData.IncrementUncollectedExperience(arrangementReward.experience, origin);
                arrangementReward.experience = 0;
                SaveChanges(Player.PlayerComponent.GameState);
            }
        }


        public void CollectArrangementReward(ArrangementRewardData arrangementReward, GameObject coinOrigin = null, GameObject prestigeOrigin = null)
        {
            UnityEngine.Debug.Log(string.Format("ARRANGEMENT REWARD COLLECTED: {0} coins and {1} prestige", arrangementReward.coins, arrangementReward.prestige));
            // Coins go straight to the coins resource, while prestige goes to the uncollected
            // pool. The reward is then removed by its ID.
            m_player.Resources.IncrementCount("coins", arrangementReward.coins, coinOrigin, true, -1);
            m_player.FlowerShopData.IncrementUncollectedPrestige(arrangementReward.prestige, prestigeOrigin);
            m_player.FlowerShopData.RemoveArrangementReward(arrangementReward.id);
            this.SaveChanges(Player.PlayerComponent.Inventory | Player.PlayerComponent.GameState);
        }


        protected void SaveChanges(Player.PlayerComponent componentFlags)
        {
            // Saving here consists of marking the flagged components dirty on the player.
            this.m_player.MarkComponentDirty(componentFlags);
        }
    }
}
