/*
 * Runs a tabbed shop panel: a fixed set of configured subshops is mapped onto a fixed row of tabs,
 * and one selected subshop at a time is shown inside a ShopView. AddSubshop fills two parallel
 * lookups, active position to tab and tab to active position. RefreshTabs, GetTab and
 * OnTabSelected read these lookups, and UnloadSubshops resets them to -1. Opening runs as a
 * coroutine that marks the shop open, waits a frame, then shows the view and raises
 * ShopOpenedEvent. Closing hides the view and may unload every subshop once the view reports it is
 * hidden. New-item flags from the local player's ItemAquisitionData drive a toast object and
 * per-tab badges, and view, subshop and player events are relayed as this class's own events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using TMPro;
using Alvotia.UserInterface;
using System;

using Beldabex;
using Alvotia;
using WELRIVEX;

namespace Beldabex
{
    public class ShopCtrl : MonoBehaviour
    {
        #region Enums

        /// <summary>
        /// Undefined is -1, so the listed types count from 0 starting with Recipe. GetTab(string)
        /// compares against these member names as text, so renaming a member changes which strings
        /// match.
        /// </summary>
        public enum ShopType
        {
            Undefined = -1,
            Recipe,
            Tool,
            Vanity,
            Cultivation,
            DecorBase,
            Flower,
            DecorGift,
            Seed,
            ArrangementLayout,
        }

        public enum PurchaseType
        {
            Undefined = -1,
            NewItem,
            Stored,
        }

        #endregion Enums

        #region Events

        /// <summary>
        /// Raised whenever any configured subshop's ItemSelectedEvent fires, with the arguments
        /// reordered to entry, subshop, then this controller.
        /// </summary>
        public event System.Action<CatalogEntry, SubshopCtrl, ShopCtrl> ShopExitedEvent;
        /// <summary>
        /// Raised at the end of ExecuteOpenSequence, one frame after the selected subshop is
        /// activated; the flag is true only when ForceOpen started the open.
        /// </summary>
        public event System.Action<ShopCtrl, SubshopCtrl, bool> ShopOpenedEvent;
        public event System.Action<ShopCtrl, bool> ShopClosedEvent;
        public event System.Action<ShopCtrl> ShopShownEvent;
        public event System.Action<ShopCtrl> ShopHiddenEvent;

        #endregion Events

        #region Members

        // custom shop properties
        [SerializeField]
        private ShopView m_shopView;
        [SerializeField]
        private Transform m_background;
        [SerializeField]
        private Transform m_frame;
        [SerializeField]
        private GameObject m_inputBlocker;
        [SerializeField]
        private GameObject m_toastObject;

        // shops settings
        [SerializeField]
        protected List<SubshopCtrl> m_subshops = new List<SubshopCtrl>();

        // tab settings
        [SerializeField]
        protected List<TabView> m_tabs = new List<TabView>();
        /// <summary>
        /// m_tabIndexLookup maps a position in m_activeSubshops to a tab index, and
        /// m_shopIndexLookup maps a tab index to a position in m_activeSubshops. Both are sized to
        /// the tab count in Awake, and -1 means unassigned. AddSubshop writes both sides together,
        /// so if tab 2 holds the first active shop then m_tabIndexLookup[0] = 2 and
        /// m_shopIndexLookup[2] = 0.
        /// </summary>
        protected int[] m_tabIndexLookup;
        protected int[] m_shopIndexLookup;

        // shop states
        protected int m_activeShopIndex;
        /// <summary>
        /// Subshops currently assigned to tabs, in the order they were added; m_activeShopIndex is
        /// a position in this list and starts at 0. m_disabledSubshops holds active subshops whose
        /// tabs are tinted grey and not clickable.
        /// </summary>
        protected List<SubshopCtrl> m_activeSubshops = new List<SubshopCtrl>();
        protected List<SubshopCtrl> m_disabledSubshops = new List<SubshopCtrl>();
        protected bool m_isGenerallyAccessible = true;

        // player components
        protected Player m_player;

        #endregion Members

        #region Properties

        public ShopView View
        {
            get { return m_shopView; }
        }

        public bool IsGenerallyAccessible
        {
            get { return m_isGenerallyAccessible; }
        }

        /// <summary>
        /// Logical open state: set true at the start of the open sequence, before the view appears,
        /// and set false in Close. It can differ from IsVisible, which reads the view's own showing
        /// flag, for example during the frame the open sequence waits.
        /// </summary>
        public bool IsShopOpen
        {
            get;
            protected set;
        }

        public bool IsVisible
        {
            get { return m_shopView.IsShowing; }
        }

        #endregion Properties

        #region Getters

        /// <summary>
        /// Returns the tab of the first active subshop whose type name equals the given text, for
        /// example "Vanity", or null when no active subshop has that type.
        /// </summary>
        public TabView GetTab(string shopType)
        {
            for(int i = 0; i < m_activeSubshops.Count; ++i)
            {
                if (m_activeSubshops[i] != null && m_activeSubshops[i].Type.ToString().Equals(shopType))
                {
                    // Indexes the lookup by position in m_activeSubshops, the same order in which
                    // AddSubshop fills it.
                    return m_tabs[m_tabIndexLookup[i]];
                }
            }

            return null;
        }

        public TabView GetTab(ShopCtrl.ShopType shopType)
        {
            for(int i = 0; i < m_activeSubshops.Count; ++i)
            {
                if (m_activeSubshops[i] != null && m_activeSubshops[i].Type == shopType)
                {
                    return m_tabs[m_tabIndexLookup[i]];
                }
            }

            return null;
        }
        #endregion Getters

        #region Unity Callbacks

        /// <summary>
        /// Sizes both lookups to the tab count and marks every slot unassigned; AddSubshop's
        /// occupancy check and RefreshTabs both depend on these -1 values.
        /// </summary>
        protected void Awake()
        {
            // initialize tab lookups
            m_tabIndexLookup = new int[m_tabs.Count];
            m_shopIndexLookup = new int[m_tabs.Count];

			for(int i = 0; i < m_tabs.Count; ++i)
			{
            	m_tabIndexLookup[i] = -1;
            	m_shopIndexLookup[i] = -1;
			}
        }

        /// <summary>
        /// Subscribes to the local player's new-item events, to the view's shown and hidden events,
        /// and to every configured subshop's item selection. It then sets the initial toast and tab
        /// state.
        /// </summary>
        private void Start()
        {
            // Initialize the local player
            m_player = Singleton<PlayerManager>.Instance.LocalPlayer;
            if(m_player != null)
            {
                m_player.ItemAquisitionData.ItemLocationUpdatedEvent += OnItemLocationEvent;
                m_player.ItemAquisitionData.ItemLocationEmptiedEvent += OnItemLocationEvent;
                m_player.PlayerResetEvent += OnPlayerReset;
            }

            if (m_shopView != null)
            {
                m_shopView.OnShownEvent += OnShopViewShown;
                m_shopView.OnHiddenEvent += OnShopViewHidden;
            }

            foreach(SubshopCtrl subshop in m_subshops)
            {
                subshop.ItemSelectedEvent += OnItemExited;

                if( subshop.ScrollToContent != null )
                {
                    subshop.ScrollToContent.ScrollStartedEvent += OnScrollStarted;
                    subshop.ScrollToContent.ScrollEndedEvent += OnScrollEnded;
                    subshop.ScrollToContent.ScrollCancelledEvent += OnScrollCancelled;
                }
            }

            RefreshTabs();
            ContainsNewItemCheck();
        }

        /// <summary>
        /// Unsubscribes from whichever player m_player holds at that moment, which after
        /// OnPlayerReset is the replacement player.
        /// </summary>
        protected void OnDestroy()
        {
            if (m_player != null)
            {
                m_player.ItemAquisitionData.ItemLocationUpdatedEvent -= OnItemLocationEvent;
                m_player.ItemAquisitionData.ItemLocationEmptiedEvent -= OnItemLocationEvent;
                m_player.PlayerResetEvent -= OnPlayerReset;
            }
        }

        #endregion Unity Callbacks

        #region Private Methods

        /// <summary>
        /// Shows the toast object when the player has a new item in either location that matters
        /// for the current scene. Outside the flower-shop scene these are cultivation or vanity;
        /// inside it they are decor gift or decor base. It ends with RefreshTabs so the per-tab
        /// badges update together with the toast.
        /// </summary>
        protected void ContainsNewItemCheck()
        {
            bool containsNewItem = false;
            if (FlowerShopScene.Instance == null)
            {
                containsNewItem = m_player.ItemAquisitionData.ContainsNewItem(ItemAquisitionData.NewItemLocation.CultivationShop);
                if (!containsNewItem)
                {
                    containsNewItem = m_player.ItemAquisitionData.ContainsNewItem(ItemAquisitionData.NewItemLocation.VanityShop);
                }
            }
            else
            {
                containsNewItem = m_player.ItemAquisitionData.ContainsNewItem(ItemAquisitionData.NewItemLocation.DecorGift);

                if (!containsNewItem)
                {
                    containsNewItem = m_player.ItemAquisitionData.ContainsNewItem(ItemAquisitionData.NewItemLocation.DecorBase);
                }
            }

            if (m_toastObject != null)
            {
                m_toastObject.SetActive(containsNewItem);
            }

            RefreshTabs();
        }

        /// <summary>
        /// Stores the flag and passes it to the view's access points when a view is assigned; it
        /// does not change which subshops are active or disabled.
        /// </summary>
        public virtual void SetGeneralAccessibility(bool isGenerallyAccessible)
        {
            m_isGenerallyAccessible = isGenerallyAccessible;
            if (m_shopView)
            {
                m_shopView.ToggleAccessPoints(m_isGenerallyAccessible);
            }
        }

        /// <summary>
        /// Returns null when no subshop is active or the index is out of range, such as right after
        /// UnloadSubshops.
        /// </summary>
        public SubshopCtrl GetCurrentSubShop()
        {
            if (m_activeShopIndex >= 0 && m_activeShopIndex < m_activeSubshops.Count)
            {
                return m_activeSubshops[m_activeShopIndex];
            }

            return null;
        }

        /// <summary>
        /// Searches every configured subshop, active or not, and returns the first one of the given
        /// type.
        /// </summary>
        public SubshopCtrl GetSubShop(ShopType type)
        {

            for (int i = 0; i < m_subshops.Count; ++i)
            {
                if (m_subshops[i].Type == type)
                    return m_subshops[i];
            }


            return null;
        }

        /// <summary>
        /// Assigns the configured subshop of the given type to a specific tab. A tab index that is
        /// out of range or already occupied logs an error. A type that is already active, or absent
        /// from m_subshops, is ignored without a message. The new subshop takes the next position
        /// in m_activeSubshops, which stays below the tab count because each active subshop holds
        /// its own tab.
        /// </summary>
        public void AddSubshop(ShopType type, int tabIndex)
        {
            if (tabIndex < 0 || tabIndex >= m_tabs.Count)
            {
                Debug.LogError(string.Format("Unable to add a shop at index {0} because the index is out of range.", tabIndex));
                return;
            }

            if (m_shopIndexLookup[tabIndex] >= 0)
            {
                Debug.LogError(string.Format("Unable to add a shop at index {0} because a shop is already using that tab.", tabIndex));
                return;
            }

            SubshopCtrl subshop = m_activeSubshops.Find((SubshopCtrl ctrl) => {
                return ctrl.Type == type;
}                );
            if (subshop == null)
            {
                subshop = m_subshops.Find((SubshopCtrl ctrl) => { return ctrl.Type == type; });
                if (subshop != null)
                {
                    // Example: with one active subshop on tab 0, adding to tab 1 gives shopIndex
                    // 1, so m_shopIndexLookup[1] = 1 and m_tabIndexLookup[1] = 1.
                    int shopIndex = m_activeSubshops.Count;
                    m_shopIndexLookup[tabIndex] = shopIndex;
                    m_tabIndexLookup[shopIndex] = tabIndex;
                    m_activeSubshops.Add(subshop);

                    // While the shop is open, tabs and title update at once. While it is closed,
                    // the selection resets to the first active subshop, so the next open starts
                    // there.
                    if (IsShopOpen)
                    {
                        RefreshTabs();
                        RefreshTitle();
                    }
                    else
                    {
                        m_activeShopIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the lowest-numbered free tab, so OpenGeneralStore's Cultivation lands on the first
        /// free tab and Vanity on the next.
        /// </summary>
        public void AddSubshop(ShopType type)
        {
            for(int i = 0; i < m_tabs.Count; ++i)
			{
				if (m_shopIndexLookup[i] < 0)
				{
					AddSubshop(type, i);
					return;
				}
			}

            Debug.LogError(string.Format("Unable to add a shop because all tabs were used."));
        }

        // This basically disables all the shops and reenables the one that is selected
        public void SelectSubshop(ShopType type)
        {
            // Does nothing while the shop is closed, or when the type is already selected.
            // Otherwise every other active subshop is deactivated and the newly selected one is
            // activated and given OnShopOpened. The tab refresh then moves the selected tab under
            // the frame.
            if (IsShopOpen)
            {
                for(int i = 0; i < m_activeSubshops.Count; i++)
                {
                    if(m_activeSubshops[i].Type == type)
                    {
                        if (m_activeShopIndex != i)
                        {
                            m_activeShopIndex = i;

                            // enable and disable shops
                            for (int j = 0; j < m_activeSubshops.Count; ++j)
                            {
                                SubshopCtrl shopCtrl = m_activeSubshops[j];
                                if (m_activeShopIndex != j)
                                {
                                    shopCtrl.Deactivate();
                                }
                                else
                                {
                                    shopCtrl.Activate();
                                    shopCtrl.OnShopOpened();
                                }
                            }

                            RefreshTabs();
                            RefreshTitle();
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Only affects subshops that are currently active. The disabled list never holds a subshop
        /// twice, and enabling one that was not disabled leaves the list unchanged.
        /// </summary>
        public void SetSubshopAccessable(ShopType type, bool isAccessible)
        {
            SubshopCtrl subshop = m_activeSubshops.Find((SubshopCtrl ctrl) => {
                return ctrl.Type == type;
}              );
            if (subshop != null)
            {
                if (isAccessible)
                {
                    m_disabledSubshops.Remove(subshop);
                }
                else if (!m_disabledSubshops.Contains(subshop))
                {
                    m_disabledSubshops.Add(subshop);
                }
                RefreshTabs();
            }
        }

        /// <summary>
        /// Rebuilds every tab from the lookups. A tab is shown only when it maps to a valid active
        /// subshop and more than one subshop is active, so a store with a single subshop shows no
        /// tabs. Each shown tab gets the subshop's icon and a new-item badge, and is parented under
        /// the frame when selected or under the background otherwise. Its button is disabled when
        /// the tab is selected or when its subshop is in m_disabledSubshops; disabled subshops are
        /// also tinted grey.
        /// </summary>
        protected void RefreshTabs()
        {
            int shopCount = m_activeSubshops.Count;
            for (int i = 0; i < m_tabs.Count; ++i)
            {
                TabView tab = m_tabs[i];
                if (tab != null)
                {
                    int shopIndex = m_shopIndexLookup[i];
                    if (shopIndex >= 0 && shopIndex < shopCount && shopCount > 1)
                    {
                        SubshopCtrl shopCtrl = m_activeSubshops[shopIndex];

                        tab.Show();
                        tab.m_index = i;
                        tab.SetIcon(shopCtrl.Icon);

                        // Only Cultivation, Vanity, DecorBase and DecorGift map to a location
                        // here. DecorBase and DecorGift both read the DecorGift location, and
                        // every other type queries Unknown.
                        ItemAquisitionData.NewItemLocation location = ItemAquisitionData.NewItemLocation.Unknown;

                        switch(shopCtrl.Type)
                        {
                            case ShopType.Cultivation:
                            {
                                location = ItemAquisitionData.NewItemLocation.CultivationShop;
                                break;
                            }
                            case ShopType.Vanity:
                            {
                                location = ItemAquisitionData.NewItemLocation.VanityShop;
                                break;
                            }
                            case ShopType.DecorBase:
                            {
                                location = ItemAquisitionData.NewItemLocation.DecorGift;
                                break;
                            }
                            case ShopType.DecorGift:
                            {
                                location = ItemAquisitionData.NewItemLocation.DecorGift;
                                break;
                            }    
                        }

                        bool containsNewItem = m_player.ItemAquisitionData.ContainsNewItem(location);
                        tab.ContainsNewItem = containsNewItem;

                        tab.transform.SetParent(shopIndex == m_activeShopIndex ? m_frame : m_background);

                        UnityEngine.UI.Button button = tab.GetComponent<UnityEngine.UI.Button>();
                        UnityEngine.UI.Image[] images = tab.GetComponentsInChildren<UnityEngine.UI.Image>();

                        if (m_disabledSubshops.Contains(m_activeSubshops[shopIndex]))
                        {
                            for (int j = 0; j < images.Length; ++j)
                            {
                                images[j].color = Color.grey;
                            }
                            button.enabled = false;
                        }
                        else
                        {
                                                        for (int j = 0; j < images.Length; ++j)
                                                        {
                                                            images[j].color = Color.white;
                                                        }
                            button.enabled = (shopIndex == m_activeShopIndex) ? false : true;
                        }
                    }
                    else
                    {
                        tab.Hide();
                    }
                }
            }
        }

        /// <summary>
        /// Falls back to "SHOP" when no subshop is selected or its title is empty.
        /// </summary>
        protected void RefreshTitle()
        {
            SubshopCtrl subshop = (m_activeShopIndex >= 0 && m_activeShopIndex < m_activeSubshops.Count) ? m_activeSubshops[m_activeShopIndex] : null;
            View.Title = (subshop == null || string.IsNullOrEmpty(subshop.Title)) ? "SHOP" : subshop.Title;
        }

        /// <summary>
        /// Hides every tab regardless of the lookups; RefreshTabs shows the right ones again on the
        /// next open.
        /// </summary>
        protected void HideTabs()
        {
            for (int i = 0; i < m_tabs.Count; ++i)
            {
                m_tabs[i].Hide();
            }
        }

        /// <summary>
        /// Activates or deactivates only the selected subshop; an index past the end of the list
        /// does nothing.
        /// </summary>
        protected void ToggleActiveSubshop(bool doShow)
        {
            if (m_activeShopIndex < m_activeSubshops.Count)
            {
                SubshopCtrl subshopCtrl = m_activeSubshops[m_activeShopIndex];
                if (subshopCtrl != null)
                {
                    if (doShow)
                    {
                        subshopCtrl.Activate();
                    }
                    else
                    {
                        subshopCtrl.Deactivate();
                    }
                }
            }
        }

        /// <summary>
        /// Deactivates and unloads every configured subshop, not just the active ones. It then
        /// clears each active pairing from both lookups and empties the list, so the final
        /// RefreshTabs hides every tab.
        /// </summary>
        public void UnloadSubshops()
        {
            for (int i = 0; i < m_subshops.Count; ++i)
            {
                m_subshops[i].Deactivate();
                m_subshops[i].UnloadShop();
            }

            for (int i = 0; i < m_activeSubshops.Count; ++i)
            {
                // This must run before Clear, because the tab to free is found through the active
                // position.
                m_shopIndexLookup[m_tabIndexLookup[i]] = -1;
                m_tabIndexLookup[i] = -1;
            }

            m_activeSubshops.Clear();

            RefreshTabs();
        }

        /// <summary>
        /// Opens with the forced flag. The analytics call runs right after the open coroutine
        /// starts, and is skipped only when the flower-shop scene exists and is not in its
        /// ShowDisplayStands state.
        /// </summary>
        public virtual void ForceOpen()
        {
            Open(true);

            // Analytics for a forced open are logged only outside the flower-shop scene or when it
            // is in the ShowDisplayStands state.
            if (FlowerShopScene.Instance != null && FlowerShopScene.Instance.FlowerShop.CurrentState.StateID != (int)FlowerShopState.FlowerShopStateID.ShowDisplayStands)
            {
                // no-op
            }
            else
            {
                Singleton<BeldabexAnalytics>.Instance.LogShopOpened(wasForced: true);
            }
        }

        protected virtual void Open(bool wasForced)
        {
            StartCoroutine(ExecuteOpenSequence(wasForced));
        }

        /// <summary>
        /// Does nothing when no subshop is selected, which leaves IsShopOpen unchanged.
        /// StartCoroutine runs the body up to the first yield at once, so IsShopOpen is already
        /// true and the subshop active when Open returns. Tabs, title, view and the opened event
        /// follow one frame later.
        /// </summary>
        protected IEnumerator ExecuteOpenSequence(bool wasForced)
        {
            if (m_activeShopIndex < m_activeSubshops.Count)
            {
                SubshopCtrl subshop = m_activeSubshops[m_activeShopIndex];
                if (subshop != null)
                {
                    IsShopOpen = true;

                    subshop.Activate();
	
					// delayed one frame from active point to support building sizes
                    yield return null;

                    RefreshTabs();
                    RefreshTitle();

                    Show();

                    FireShopOpenedEvent(m_activeSubshops[m_activeShopIndex], wasForced);
                }
            }
            yield break;
        }

        /// <summary>
        /// Unlike Close, the unload flag defaults to false here, so a plain ForceClose only hides
        /// the view and keeps the subshops loaded.
        /// </summary>
        public virtual void ForceClose(bool doUnload = false)
        {
            Close(true, doUnload);
        }

        /// <summary>
        /// When unloading a shop that is open, the unload waits for the view's hidden event through
        /// OnShopViewClosed; when the shop is not open, it unloads at once. Without unloading, the
        /// view is just hidden. In every case IsShopOpen ends false and ShopClosedEvent fires
        /// before any deferred unload.
        /// </summary>
        protected virtual void Close(bool wasForced, bool doUnload = true)
        {
            if (doUnload)
            {
                if (IsShopOpen)
                {
                    m_shopView.OnHiddenEvent += OnShopViewClosed;
                    Hide();
                }
                else 
                {
                    FinalizeShopClosure();
                }
            }
            else
            {
                Hide();
            }

            IsShopOpen = false;

            FireShopClosedEvent(wasForced);
        }
        /// <summary>
        /// Tabs, title and the selected subshop are prepared before the view is asked to show, so
        /// they are in place when OnShopViewShown runs.
        /// </summary>
        protected virtual void Show()
        {
            RefreshTabs();
            RefreshTitle();
            ToggleActiveSubshop(true);

            m_shopView.Show();
        }

        protected virtual void Hide()
        {
            m_shopView.Hide();
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Toggles the shop. When it is open and visible, it closes without unloading. When active
        /// subshops exist, it reopens them; when none exist, it builds the general store. The
        /// analytics check below already sees IsShopOpen as true after Open, because the coroutine
        /// sets it before its first yield. After a close it is false, and nothing is logged.
        /// </summary>
        public void OnShopSelected()
        {
            if (m_shopView != null)
            {
                if (IsShopOpen && IsVisible)
                {
                    Close(wasForced: false, doUnload: false);
                }
                else if (m_activeSubshops.Count > 0)
                {
                    Open(wasForced: false);
                }
                else
                {
                    OpenGeneralStore();
                }
            }

            if (IsShopOpen)
            {
                // Inside the flower-shop scene, outside its ShowDisplayStands state, the open is
                // logged as a decor-shop entry; otherwise it is logged as an unforced shop open.
                if (FlowerShopScene.Instance != null && FlowerShopScene.Instance.FlowerShop.CurrentState.StateID != (int)FlowerShopState.FlowerShopStateID.ShowDisplayStands)
                {
                    Singleton<BeldabexAnalytics>.Instance.LogDecorShopEntered();
                }
                else
                {
                    Singleton<BeldabexAnalytics>.Instance.LogShopOpened(wasForced: false);
                }
            }
        }

        /// <summary>
        /// Maps the tab's index to an active position through m_shopIndexLookup and switches to
        /// that subshop if it differs from the current one. Unlike SelectSubshop, it does not check
        /// IsShopOpen.
        /// </summary>
        public void OnTabSelected(TabView tab)
        {

            if (tab != null)
            {
                int shopIndex = m_shopIndexLookup[tab.Index];
                if (shopIndex < m_activeSubshops.Count)
                {
                    if (m_activeShopIndex != shopIndex)
                    {
                        m_activeShopIndex = shopIndex;

                        // disable unselected shops
                        for (int i = 0; i < m_activeSubshops.Count; ++i)
                        {
                            SubshopCtrl shopCtrl = m_activeSubshops[i];
                            if (m_activeShopIndex != i)
                            {
                                shopCtrl.Deactivate();
                            }
                        }

                        // enable activated shop
                        SubshopCtrl activeShopCtrl = m_activeSubshops[m_activeShopIndex];
                        activeShopCtrl.Activate();
                        activeShopCtrl.OnShopOpened();

                        RefreshTabs();
                        RefreshTitle();
                    }
                }
            }
        }

        #endregion Public Methods

        #region Callbacks

        public void OnShopViewOpened(ShopView shopView)
        {
            m_shopView.OnShownEvent -= OnShopViewOpened;
        }

        /// <summary>
        /// Subscribed only by Close when it unloads an open shop. It removes itself so it runs
        /// once, and it skips the unload if the shop was reopened before the view finished hiding.
        /// </summary>
        public void OnShopViewClosed(ShopView shopView)
        {
            m_shopView.OnHiddenEvent -= OnShopViewClosed;

            if (!IsShopOpen)
            {
                FinalizeShopClosure();
            }
        }

        protected void FinalizeShopClosure()
        {
            UnloadSubshops();
        }

        /// <summary>
        /// Relays the view's shown event and tells the selected subshop that it is open, when one
        /// exists.
        /// </summary>
        public void OnShopViewShown(ShopView shopView)
        {
            FireShopShownEvent();

            if (m_activeShopIndex >= 0 && m_activeShopIndex < m_activeSubshops.Count && m_activeSubshops[m_activeShopIndex] != null)
            {
                m_activeSubshops[m_activeShopIndex].OnShopOpened();
            }
        }

        /// <summary>
        /// When it runs, the tabs are hidden and the selected subshop is deactivated before
        /// ShopHiddenEvent fires and OnShopClosed is called.
        /// </summary>
        public void OnShopViewHidden(ShopView shopView)
        {
            if (!IsShopOpen)
            {
                // only process state change if the shop hasn't been reopened
                HideTabs();
                ToggleActiveSubshop(false);

                FireShopHiddenEvent();

                if (m_activeShopIndex >= 0 && m_activeShopIndex < m_activeSubshops.Count && m_activeSubshops[m_activeShopIndex] != null)
                {
                    m_activeSubshops[m_activeShopIndex].OnShopClosed();
                }
            }
        }

        /// <summary>
        /// Clears whatever subshops were active, adds Cultivation and then Vanity on the first free
        /// tabs, and opens unforced. A type missing from m_subshops is skipped, and if neither type
        /// exists the open sequence does nothing.
        /// </summary>
        public void OpenGeneralStore()
        {
            UnloadSubshops();

            AddSubshop(ShopType.Cultivation);
            AddSubshop(ShopType.Vanity);

            Open(wasForced:false);

        }

        private void OnItemExited(SubshopCtrl subshop, CatalogEntry entry)
        {
            FireShopExitedEvent(subshop, entry);
        }

        /// <summary>
        /// Any change to any new-item location reruns the full toast and tab check; the arguments
        /// are ignored.
        /// </summary>
        private void OnItemLocationEvent(int location, bool containsNewItem)
        {
            ContainsNewItemCheck();
        }

        /// <summary>
        /// Adopts the replacement player and subscribes to its new-item events so the toast and
        /// badges follow it, then reevaluates them at once.
        /// </summary>
        private void OnPlayerReset(Player player)
        {
            m_player = player;
            m_player.ItemAquisitionData.ItemLocationUpdatedEvent += OnItemLocationEvent;
            m_player.ItemAquisitionData.ItemLocationEmptiedEvent += OnItemLocationEvent;

            ContainsNewItemCheck();
        }

        private void OnScrollEnded()
        {

        }

        private void OnScrollStarted()
        {

        }

        private void OnScrollCancelled()
        {

        }

        #endregion

        #region Fire Events

        /// <summary>
        /// Each Fire method raises its event only when the event has subscribers.
        /// </summary>
        protected void FireShopExitedEvent(SubshopCtrl subshop, CatalogEntry entry)
        {
            if (ShopExitedEvent != null )
            {
                ShopExitedEvent(entry, subshop, this);
            }
        }

        protected void FireShopOpenedEvent(SubshopCtrl subshop, bool wasForced)
        {
            if (ShopOpenedEvent != null)
            {
                ShopOpenedEvent(this, subshop, wasForced);
            }
        }

        protected void FireShopClosedEvent(bool wasForced)
        {
            if (ShopClosedEvent != null)
            {
                ShopClosedEvent(this, wasForced);
            }
        }

        protected void FireShopShownEvent()
        {
            if (ShopShownEvent != null)
            {
                ShopShownEvent(this);
            }
        }

        protected void FireShopHiddenEvent()
        {
            if (ShopHiddenEvent != null)
            {
                ShopHiddenEvent(this);
            }
        }

        #endregion Fire Events
    }
}
