/*
 * Fills the order detail panel for the selected order: the title, XP and coin rewards, one row per
 * required item, an arrangement header and stand message for arrangement orders, and the action
 * buttons. SetOrderViewerDetails does all of this from a Player's stand data, while
 * OrderBoardDetailView calls the same pieces one by one. A cooldown mode swaps the details for a
 * countdown and a refresh cost. The stored completion time acts as the cooldown switch, with the
 * default DateTime meaning off, and LateUpdate refreshes the countdown each frame while it is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

using Alvotia;

namespace Beldabex
{
    public class OrderDetailView : MonoBehaviour
    {
        private const string k_coolDownMessage = "This order isn't available. \n Wait or speed up!";
        private const string k_selectAnOrderMessage = "Please select an order.";

        // -------- UI MEMBER VARIABLES ---------------------------------------

        [SerializeField] private string m_displayStandCountFormat = "Available: {0}";
        [SerializeField] private string m_upgradeRequiredMessageFormat = "<i>{0}</i> Required";
        /// <summary>
        /// Used when no stand is free and an upgrade is needed. {0} receives the upgrade name,
        /// while the stand count in this text is fixed rather than a placeholder.
        /// </summary>
        [SerializeField, Multiline] private string m_combinedMessageFormat = "<size=17.3>Available Stands: <#BF2121FF>0</size>\n<i>{0}</i> Required</color>";

        [SerializeField] private GameObject m_container;
        [SerializeField] private GameObject m_detailsXP;
        [SerializeField] private GameObject m_detailsCoins;

        // ---- Flower Order ----

        [Header("Active Flower Order")]
        [SerializeField] private TMP_Text m_viewerTitleTxt;
        [SerializeField] private TMP_Text m_viewerXpTxt;
        [SerializeField] private TMP_Text m_viewerCoinsTxt;
        [SerializeField] private RectTransform m_detailsContainer;
        /// <summary>
        /// Requirement rows filled by SetOrderRequirements; arrangement orders start one slot
        /// later.
        /// </summary>
        [SerializeField] private OrderDetailSpecView[] m_detailSpecViews;

        // ---- Arrangement Order ----

        [Header("Active Arrangement Order")]
        [SerializeField] private GameObject m_arrangementHeaderParent;
        [SerializeField] private ArrangementPathCatalog m_arrangementPathCatalog;
        [SerializeField] private Transform m_arrangementIconParent;
        /// <summary>
        /// The arrangement icon currently shown; it is destroyed before a new one is made.
        /// </summary>
        private GameObject m_arrangementIconInstance;
        [SerializeField] private TMP_Text m_arrangementTypeText;
        [SerializeField] private TMP_Text m_arrangementUpgradeText;

        [Header("Default Arrangement Message")]
        [SerializeField] private GameObject m_displayStandCountParent;
        [SerializeField] private TMP_Text m_displayStandCountText;

        [Header("No Display Stands Message")]
        [SerializeField] private GameObject m_noDisplayStandMessageParent;
        
        [Header("Upgrade Required Message")]
        [SerializeField] private GameObject m_upgradeRequiredMessageParent;
        [SerializeField] private TMP_Text m_upgradeRequiredMessageText;

        [Header("Combined Message")]
        [SerializeField] private bool m_disableCombinedMessage;
        [SerializeField] private GameObject m_combinedMessageParent;
        [SerializeField] private TMP_Text m_combinedMessageText;

        // ---- Buttons ----

        [Header("Detail Buttons")]
        [SerializeField] private Button m_viewerCompleteBtn;
        [SerializeField] private Button m_viewerCompleteArrangementBtn;
        [SerializeField] private Button m_viewerUpgradeArrangementBtn;
        [SerializeField] private Button m_viewerTrashBtn;

        // ---- Cooldown ----

        [Header("Cooldown")]
        [SerializeField] private TMP_Text m_viewerTimerTxt;
        [SerializeField] private TMP_Text m_viewerCooldownTxt;
        [SerializeField] private GameObject m_viewerRefreshTag;
        [SerializeField] private GameObject m_viewerRefreshBtn;

        // ---- Image to reflect order being placed ----
        [SerializeField] private Image m_defualtIcon;
        [SerializeField] private Image m_selectedIcon;

        // ---- Replace Details -----
        public TMP_Text m_refreshCost;
        private  ScaleUI m_uiFX;
        /// <summary>
        /// The default DateTime means no cooldown is running; LateUpdate and HideCooldown rely on
        /// this value.
        /// </summary>
        private DateTime m_coolDownCompleteTime = new DateTime();

        // ---- Core ----

        private void Awake()
        {
            m_uiFX = GetComponent<ScaleUI>();
        }

        // ------------- PUBLIC ---------------------------------------------

        public void SetOrderTitle(string title)
        {
            if(m_viewerTitleTxt != null)
            {
                m_viewerTitleTxt.text = title;
            }
        }

        public GameObject RewardOrigin
        {
            get
            {
                // Returns the complete-arrangement button's object, whichever order type is shown.
                return m_viewerCompleteArrangementBtn.gameObject;
            }
        }

        public void SetOrderRewards(int xp, int coins)
        {
            string format = string.Empty;

            if(m_viewerXpTxt != null)
            {
                // Both numbers go through the shared StringFormatter; a text field left unassigned
                // just skips its value.
                format = StringFormatter.Instance.GetFormattedString(xp);
                m_viewerXpTxt.text = format;
            }

            if(m_viewerCoinsTxt != null)
            {
                format = StringFormatter.Instance.GetFormattedString(coins);
                m_viewerCoinsTxt.text = format;
            }
        }

        /// <summary>
        /// Slot use depends on the order type. For a flower order, detail i goes into slot i. For
        /// an arrangement order, detail i goes into slot i + 1 and slot 0 is turned off. With 4
        /// slots, an arrangement therefore shows at most 3 details (slots 1 to 3), because the
        /// fourth iteration finds no slot.
        /// </summary>
        public void SetOrderRequirements(List<OrderDetailSpec> orderDetails, bool isArrangementOrder)
        {
            int count = orderDetails.Count;
            int total = m_detailSpecViews.Length;

            for (int i = 0; i < total; ++i)
            {
                int index = isArrangementOrder ? i + 1 : i;

                if (index < m_detailSpecViews.Length)
                {
                    OrderDetailSpecView specView = m_detailSpecViews[index];

                    if (specView != null)
                    {

                        // Rows past the number of details are switched off here, which also clears
                        // slots left over from an earlier, longer order.
                        bool validDetail = i < count;

                        specView.gameObject.SetActive(validDetail);

                        if (isArrangementOrder)
                        {
                            if(i == 0 || i == total - 1)
                            {
                                m_detailSpecViews[i].gameObject.SetActive(false);
                            }
                        }

                        if (validDetail)
                        {
                            OrderDetailSpec spec = orderDetails[i];

                            specView.SetName(spec.m_name);
                            specView.SetCount(spec.m_numAvailable, spec.m_numRequired);
                            specView.SetComplete(spec.m_numAvailable >= spec.m_numRequired);

                            // Builds the item image through the UI factory with an inventory
                            // selectable. It then gives the image a tooltip with the name,
                            // description and growth time from the flower catalogue entry keyed by
                            // the same image ID. Finally it hands the object to the row.
                            GameObject fuiGameobject = BeldabexUIFactory.Instance.CreateUI(spec.m_imageID, spec.m_pathCatalog).AddInventorySelectable(i, null).GetUI();
                            var selectable = fuiGameobject.GetComponent<InventorySelectable>();
                            FlowerEntry flowerEntry = BeldabexResources.FlowerCatalogue[spec.m_imageID];
                            ToolTipData tooldata = new ToolTipData();
                            tooldata.m_title = flowerEntry.Name;
                            tooldata.m_description = flowerEntry.Description;
                            tooldata.m_time = DateTimeHelper.GetTimeDisplayString(flowerEntry.GrowthTime, true);
                            selectable.OnToolTipAction(tooldata, false);
                            specView.SetImage(fuiGameobject);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A null entry hides the header. Otherwise the type name and the upgrade name for
        /// upgradeCount are written. The previous icon is destroyed before a new one is loaded from
        /// the type's path and placed at the parent's origin at unit scale, so icons never pile up.
        /// </summary>
        public void ShowArrangementHeader(ArrangementTypeEntry typeEntry, int upgradeCount)
        {
            if (typeEntry != null)
            {
                m_arrangementTypeText.text = typeEntry.Name;
                m_arrangementUpgradeText.text = BeldabexResources.FlowerShopConfig.GetUpgradeName(upgradeCount);

                if (m_arrangementIconInstance != null)
                {
                    Destroy(m_arrangementIconInstance);
                }

                var itemPath = m_arrangementPathCatalog.GetPath(typeEntry.ID, 1);
                m_arrangementIconInstance = Instantiate(Resources.Load<GameObject>(itemPath));
                m_arrangementIconInstance.transform.SetParent(m_arrangementIconParent);
                m_arrangementIconInstance.transform.localPosition = Vector3.zero;
                m_arrangementIconInstance.transform.localScale = Vector3.one;

                m_arrangementHeaderParent.SetActive(true);
            }
            else
            {
                HideArrangementHeader();
            }
        }

        public void HideArrangementHeader()
        {
            m_arrangementHeaderParent.SetActive(false);
        }

        public void ShowArrangementMessage(ArrangementTypeEntry typeEntry, int availableStands, bool upgradeRequired, string upgradeName)
        {
            // Every message is hidden first, so at most one shows afterwards, and none when
            // typeEntry is null. With stands free, the choice is the count (3 gives "Available: 3"
            // with the default format) or, if an upgrade is needed, the upgrade-required text.
            // With no stand free, it is the combined message when an upgrade is needed and that
            // message is enabled, otherwise the plain no-stands message.
            HideArrangementMessage();

            if(typeEntry != null)
            {
                if(availableStands > 0)
                {
                    if(!upgradeRequired)
                    {
                        m_displayStandCountParent.SetActive(true);
                        m_displayStandCountText.text = string.Format(m_displayStandCountFormat, availableStands);
                    }
                    else
                    {
                        m_upgradeRequiredMessageParent.SetActive(true);
                        m_upgradeRequiredMessageText.text = string.Format(m_upgradeRequiredMessageFormat, upgradeName);
                    }
                }
                else
                {
                    if(upgradeRequired && !m_disableCombinedMessage)
                    {
                        m_combinedMessageParent.SetActive(true);
                        m_combinedMessageText.text = string.Format(m_combinedMessageFormat, upgradeName);
                    }
                    else
                    {
                        m_noDisplayStandMessageParent.SetActive(true);
                    }
                }
            }
        }

        public void HideArrangementMessage()
        {
            m_displayStandCountParent.SetActive(false);
            m_noDisplayStandMessageParent.SetActive(false);
            m_upgradeRequiredMessageParent.SetActive(false);
            m_combinedMessageParent.SetActive(false);
        }

        /// <summary>
        /// Full refresh from a Player: it leaves cooldown mode, clears the buttons and reads the
        /// stand counts, then fills every section in turn.
        /// </summary>
        public void SetOrderViewerDetails(string title, string type, int xp, int coins, List<OrderDetailSpec> orderDetails, Player player, bool orderBlocked)
        {
            SetCoolDownView(false);
            HideAllButtons();

            // get stand information
            int availableStands;
            int freeStands;
            int totalStands;

            player.GetDisplayStandInfo(out availableStands, out freeStands, out totalStands);


            // get arrangement requirements
            int requiredUpgradeCount = 0;
            int currentUpgradeCount = 0;

            // A non-empty type marks an arrangement order.
            bool isArrangementOrder = !string.IsNullOrEmpty(type);
            ArrangementTypeEntry typeEntry = null;
            
            if (isArrangementOrder)
            {
                if (BeldabexResources.ArrangementTypeCatalog.TryGetValue(type, out typeEntry))
                {
                    // The arrangement size is the sum of the required counts over all details; for
                    // example, rows needing 3 and 2 give 5, which the type turns into a required
                    // upgrade count.
                    int flowerCount = 0;
                    int total = orderDetails.Count;

                    for (int i = 0; i < total; ++i)
                    {
                        flowerCount += orderDetails[i].m_numRequired;
                    }

                    requiredUpgradeCount = typeEntry.GetRequiredUpgradeCount(flowerCount);
                    currentUpgradeCount = typeEntry.GetUpgradeCount(player);
                }
                else
                {
                    // An unknown type is logged, and the order is treated as a flower order from
                    // here on, with typeEntry left null.
                    Debug.LogError("Arrangement Type not found: " + type);
                    isArrangementOrder = false;
                }
            }

            // Flower orders never need an upgrade. For an arrangement, a required count of 2
            // against a current count of 1 makes this true.
            bool upgradeRequired = isArrangementOrder && requiredUpgradeCount > currentUpgradeCount;

            // show displays
            SetOrderTitle(title);
            SetOrderRewards(xp, coins);
            SetOrderRequirements(orderDetails, isArrangementOrder);
            ShowArrangementHeader(typeEntry, requiredUpgradeCount);
            // The free stand count, not the available one, drives both the message here and the
            // complete-arrangement button below.
            ShowArrangementMessage(typeEntry, freeStands, upgradeRequired, BeldabexResources.FlowerShopConfig.GetUpgradeName(requiredUpgradeCount));
            
            // show buttons
            
            if(typeEntry != null)
            {
                if(upgradeRequired)
                {
                    ShowUpgradeArrangementButton(true);
                }
                else
                {
                    // A blocked order, or an order with no free stand, shows the button but leaves
                    // it not interactable.
                    ShowCompleteArrangementButton(!orderBlocked && freeStands > 0);
                }
            }
            else
            {
                ShowCompleteButton(!orderBlocked);
            }

            ShowTrashButton();
        }
        /// <summary>
        /// Enters cooldown mode. The title is turned back on after SetCoolDownView hides it, so
        /// that it can show a waiting text. Storing the time starts LateUpdate's per-frame refresh,
        /// and the immediate update fills in the timer and cost before the first frame.
        /// </summary>
        public void ShowCooldown(DateTime coolDownCompleteTime)
        {
            SetCoolDownView(true);

            if (m_viewerTitleTxt != null)
            {
                m_viewerTitleTxt.gameObject.SetActive(true);
                m_viewerTitleTxt.text = "Please Stand By...";
            }

            m_viewerCooldownTxt.text = k_coolDownMessage;
            m_coolDownCompleteTime = coolDownCompleteTime;
            UpdateCooldownValues();
        }

        public void DeselectOrder()
        {
            // Without the cooldown text there is nowhere to show the prompt, so nothing changes.
            if (m_viewerCooldownTxt == null)
                return;

            // Reuses the cooldown text to ask for a selection, then hides the refresh tag, title,
            // timer, container, rewards and buttons.
            m_viewerCooldownTxt.text = k_selectAnOrderMessage;
            m_viewerCooldownTxt.gameObject.SetActive(true);
           
            if (m_viewerRefreshTag != null)
            {
                m_viewerRefreshTag.SetActive(false);
            }

            if (m_viewerTitleTxt != null)
            {
                m_viewerTitleTxt.gameObject.SetActive(false);
            }
           
            if (m_viewerTimerTxt != null)
            {
                m_viewerTimerTxt.gameObject.SetActive(false);
            }

            if (m_container != null)
            {
                m_container.SetActive(false);
            }

            if (m_detailsXP != null)
            {
                m_detailsXP.SetActive(false);
            }

            if (m_detailsCoins != null)
            {
                m_detailsCoins.SetActive(false);
            }

            HideAllButtons();
        }

        public void HideCooldown()
        {
            SetCoolDownView(false);
            // Resetting to the default value stops LateUpdate from updating the countdown.
            m_coolDownCompleteTime = new DateTime();
        }

        /// <summary>
        /// The cooldown parts (refresh tag, timer, cooldown text) and the detail parts (title,
        /// container, XP, coins) are always set to opposite states.
        /// </summary>
        private void SetCoolDownView(bool onCoolDown)
        {
                if (m_viewerTitleTxt != null)
                {
                    m_viewerTitleTxt.gameObject.SetActive(!onCoolDown);
                }
               
                if (m_viewerRefreshTag != null)
                {
                    m_viewerRefreshTag.SetActive(onCoolDown);
                }
                
                if (m_viewerTimerTxt != null)
                {
                    m_viewerTimerTxt.gameObject.SetActive(onCoolDown);
                }
                
                if (m_viewerCooldownTxt != null)
                {
                    m_viewerCooldownTxt.gameObject.SetActive(onCoolDown);
                }

                if (m_container != null)
                {
                    m_container.SetActive(!onCoolDown);
                }

                if (m_detailsXP != null)
                {
                    m_detailsXP.gameObject.SetActive(!onCoolDown);
                }

                if (m_detailsCoins != null)
                {
                    m_detailsCoins.gameObject.SetActive(!onCoolDown);
                }
        }

        private void LateUpdate()
        {
            // Refreshes only while a completion time is stored.
            if (!m_coolDownCompleteTime.Equals(new DateTime()))
            {
                UpdateCooldownValues();
            }
        }

        private void UpdateCooldownValues()
        {
            // Time left against the server clock, in fractional minutes; for example, 90 seconds
            // left gives 1.5. That value sets both the gem cost to refresh and the timer text.
            TimeSpan difference = m_coolDownCompleteTime.Subtract(Alvotia.RestfulService.ServiceSession.ServerNow);
            float minutes = (float)difference.TotalMinutes;
            int cost = OrderData.GetRefreshGemCost(minutes);
            m_refreshCost.text = cost.ToString();
            m_viewerTimerTxt.text = DateTimeHelper.GetTimeDisplayString(minutes);
        }

        /// <summary>
        /// Shows the plain complete button and hides the two arrangement buttons. Visibility is set
        /// on each button's parent, while interactable is set on the button itself.
        /// </summary>
        public void ShowCompleteButton(bool interactable)
        {
            m_viewerCompleteBtn.transform.parent.gameObject.SetActive(true);
            m_viewerCompleteBtn.interactable = interactable;

            m_viewerCompleteArrangementBtn.transform.parent.gameObject.SetActive(false);
            m_viewerUpgradeArrangementBtn.transform.parent.gameObject.SetActive(false);
        }

        /// <summary>
        /// Same pattern as above, for the complete-arrangement button.
        /// </summary>
        public void ShowCompleteArrangementButton(bool interactable)
        {
            m_viewerCompleteArrangementBtn.transform.parent.gameObject.SetActive(true);
            m_viewerCompleteArrangementBtn.interactable = interactable;

            m_viewerCompleteBtn.transform.parent.gameObject.SetActive(false);
            m_viewerUpgradeArrangementBtn.transform.parent.gameObject.SetActive(false);
        }

        public void ShowUpgradeArrangementButton(bool interactable)
        {
            m_viewerUpgradeArrangementBtn.transform.parent.gameObject.SetActive(true);
            m_viewerUpgradeArrangementBtn.interactable = interactable;

            m_viewerCompleteBtn.transform.parent.gameObject.SetActive(false);
            m_viewerCompleteArrangementBtn.transform.parent.gameObject.SetActive(false);
        }

        /// <summary>
        /// Trash is independent of the three buttons above, which never hide it.
        /// </summary>
        public void ShowTrashButton()
        {
            m_viewerTrashBtn.transform.parent.gameObject.SetActive(true);
        }

        /// <summary>
        /// Hides all four button parents, including trash.
        /// </summary>
        public void HideAllButtons()
        {
            m_viewerCompleteBtn.transform.parent.gameObject.SetActive(false);
            m_viewerCompleteArrangementBtn.transform.parent.gameObject.SetActive(false);
            m_viewerUpgradeArrangementBtn.transform.parent.gameObject.SetActive(false);
            m_viewerTrashBtn.transform.parent.gameObject.SetActive(false);
        }
    }
}
