/*
 * Drives a decor shop cell on top of the base shop item view: star rating, currency icons,
 * arrangement reward, and a shipping timer that can switch to a speed-up layout for watching an
 * ad. Awake connects the view to two event sources, the arrival state's state-change event and the
 * shipment time text's watch-ad event, so shipping changes and ad presses arrive as callbacks.
 * ResetCell puts every piece back to its idle look. Several setters only switch elements on, so a
 * cell should be reset before it is filled again.
 */
using UnityEngine;
using UnityEngine.UI;

using Beldabex;
using Nucleus;

using TMPro;

namespace Beldabex
{
    public class DecorShopItemView : ShopItemView
    {
        /// <summary>
        /// Indices into m_cellSubView for the default layout and the speed-up layout that
        /// OnSpeedUpOptionEntered and OnSpeedUpOptionExited switch between.
        /// </summary>
        private const int k_defaultSubViewIndex = 0;
        private const int k_speedUpSubViewIndex = 1;

        [HideInInspector]
        public ShopItemAdCtrl m_adCtrl;

        //  Decor
        [Space(5f)]
        [Header("Decor")]
        public DecorShipmentArrivalState m_decorShipmentArrivalState;

        public Transform m_shippingTimeParent;
        public DecorShipmentTimeText m_shipmentTimeText;
        public GameObject m_timeIcon;
        /// <summary>
        /// One icon per currency. The visible one matches the currencyIndex given to
        /// ShowPurchaseButton, and index 0 is the default.
        /// </summary>
        public Image[] m_purchaseCostIcons;
        /// <summary>
        /// Anchors for the shipping timer. Index 0 is used outside the Shipping state, and the
        /// Shipping case indexes by that state's integer value.
        /// </summary>
        public Transform[] m_purchaseTextLocations;
        public GameObject m_starsParent;
        public GameObject[] m_starHalf;
        public GameObject[] m_starFull;

        public Transform m_arrangementRewardParent;
        public Image[] m_arrangementRewardIcons;
        public TMP_Text m_arrangementRewardValue;

        /// <summary>
        /// Alternative cell layouts. The code keeps exactly one active, chosen by index.
        /// </summary>
        [SerializeField]
        protected GameObject[] m_cellSubView;

        /// <summary>
        /// Showing only icon 0 at start keeps the cost display on the default currency until
        /// ShowPurchaseButton picks another.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            if (m_decorShipmentArrivalState != null)
            {
                m_decorShipmentArrivalState.DecorShipmentArrivalStateChanged += HandleShipmentStateChange;
            }

            if (m_purchaseCostIcons != null)
            {
                for(int a = 0; a < m_purchaseCostIcons.Length; ++a)
                {
                    m_purchaseCostIcons[a].gameObject.SetActive(a == 0);
                }
            }

            if(m_shipmentTimeText != null)
            {
                m_shipmentTimeText.WatchAdPressed += OnWatchAdPressed;
            }
        }

        /// <summary>
        /// Passing NoShipment takes the default branch of HandleShipmentStateChange, which restores
        /// sub view 0, shows the button and time icon, and moves the timer to its default anchor
        /// before the base reset runs.
        /// </summary>
        public override void ResetCell()
        {
            m_arrangementRewardParent.gameObject.SetActive(false);
            m_shippingTimeParent.gameObject.SetActive(false);
            HandleShipmentStateChange(DecorShipmentArrivalState.ShipState.NoShipment);

            base.ResetCell();

            for (int a = 0; a < m_purchaseCostIcons.Length; ++a)
            {
                m_purchaseCostIcons[a].gameObject.SetActive(a == 0);
            }

            if(m_decorShipmentArrivalState != null)
            {
                m_decorShipmentArrivalState.decorId = string.Empty;
            }

            // Only SetStarRating switches stars on, so clearing both arrays here stops a previous
            // item's rating from showing through.
            foreach(GameObject star in m_starFull)
            {
                if(star != null)
                {
                    star.SetActive(false);
                }
            }

            foreach (GameObject star in m_starHalf)
            {
                if (star != null)
                {
                    star.SetActive(false);
                }
            }

            if(m_starsParent != null)
            {
                m_starsParent.SetActive(false);
            }
        }

        /// <summary>
        /// The whole part gives the full stars and any fraction gives one half star. For example,
        /// 3.5 turns on m_starFull[0..2] and m_starHalf[3], while 4.0 turns on four full stars and
        /// no half. Nothing is turned off here, so call ResetCell first. Counts past the array
        /// lengths are clipped.
        /// </summary>
        public void SetStarRating(float starCount)
        {
            int starIndex = (int)(starCount);

            for(int starFilledIndex = 0; starFilledIndex < starIndex; ++starFilledIndex)
            {
                if(starFilledIndex < m_starFull.Length)
                {
                    m_starFull[starFilledIndex].SetActive(true);
                }
            }

            if((starCount % 1f) > 0f && (starIndex < m_starHalf.Length))
            {
                m_starHalf[starIndex].SetActive(true);
            }
        }

        /// <summary>
        /// Currency icon 0 is shown only when displayCurrency is true and all others are hidden,
        /// which discards any currency chosen earlier by ShowPurchaseButton.
        /// </summary>
        public override void SetButtonValue(string text, int textSize = 20, bool displayCurrency = true)
        {
            base.SetButtonValue(text, textSize, displayCurrency);

            if (m_purchaseCostIcons != null)
            {
                for (int a = 0; a < m_purchaseCostIcons.Length; ++a)
                {
                    m_purchaseCostIcons[a].gameObject.SetActive(a == 0 && displayCurrency);
                }
            }
        }

        /// <summary>
        /// Also records id as the decor id watched by the arrival state. If currencyIndex is
        /// outside the icon array, no cost icon is shown.
        /// </summary>
        public override void ShowPurchaseButton(int value, string id, int currencyIndex = 0)
        {
            base.ShowPurchaseButton(value, id, currencyIndex);
            SetDecorShipmentID(id);

            for (int a = 0; a < m_purchaseCostIcons.Length; ++a)
            {
                m_purchaseCostIcons[a].gameObject.SetActive(a == currencyIndex);
            }
        }

        public void SetDecorShipmentID(string decorId)
        {
            if(m_decorShipmentArrivalState != null)
            {
                m_decorShipmentArrivalState.decorId = decorId;
            }
        }

        public void HideButton()
        {
            if(m_button != null)
            {
                m_button.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Locked, unavailable and sneak-peek cells lose drag-and-drop, stars and the buy button.
        /// Any other state only re-shows the star container and leaves the rest as the base class
        /// set it.
        /// </summary>
        public override void SetDescription(string text, CellState state)
        {
            base.SetDescription(text, state);

            switch(state)
            {
                default:
                    if(m_starsParent != null)
                    {
                        m_starsParent.SetActive(true);
                    }
                    break;

                case CellState.Locked:
                case CellState.Unavailable:
                case CellState.SneakPeek:
                    if (m_dropTargetBackground != null)
                    {
                        m_dropTargetBackground.enabled = false;
                    }

                    if (m_starsParent != null)
                    {
                        m_starsParent.SetActive(false);
                    }

                    if(m_dropTarget != null)
                    {
                        m_dropTarget.enabled = false;
                    }

                    if(m_button != null)
                    {
                        m_button.gameObject.SetActive(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// The reward group is visible only for positive values, but the text is written either
        /// way. For example, value 0 hides the group yet still sets "0".
        /// </summary>
        public void SetArrangementReward(int value, int currencyIndex = 0)
        {
            if(m_arrangementRewardParent != null)
            {
                m_arrangementRewardParent.gameObject.SetActive(value > 0);
            }

            if(m_arrangementRewardValue != null)
            {
                m_arrangementRewardValue.text = value.ToString();
            }

            for(int a = 0; a < m_arrangementRewardIcons.Length; ++a)
            {
                m_arrangementRewardIcons[a].gameObject.SetActive(a == currencyIndex);
            }
        }

        /// <summary>
        /// Setting decorId on the time text ties the countdown to that decor. HideShipTime clears
        /// it with an empty id.
        /// </summary>
        public void ShowShipTime(string decorId)
        {
            m_shippingTimeParent.gameObject.SetActive(true);
            m_shipmentTimeText.decorId = decorId;
        }

        public void HideShipTime()
        {
            m_shipmentTimeText.decorId = string.Empty;
            m_shippingTimeParent.gameObject.SetActive(false);
        }

        /// <summary>
        /// The enum value is cast to an index, but every state other than Shipping is forced to sub
        /// view 0 and the default anchor. Shipping hides the button and time icon and moves the
        /// timer to the anchor at the Shipping value. It leaves the active sub view unchanged.
        /// </summary>
        protected virtual void HandleShipmentStateChange(DecorShipmentArrivalState.ShipState state)
        {
            int shipSubView = (int)state;
            switch (state)
            {
                default:
                    {
                        shipSubView = 0;

                        if (shipSubView < m_cellSubView.Length)
                        {
                            for (int a = 0; a < m_cellSubView.Length; ++a)
                            {
                                m_cellSubView[a].SetActive(a == shipSubView);
                            }
                        }

                        if (m_button != null)
                        {
                            m_button.gameObject.SetActive(true);
                        }

                        if (m_timeIcon != null)
                        {
                            m_timeIcon.SetActive(true);
                        }

                        if (m_shippingTimeParent != null && m_purchaseTextLocations != null && m_purchaseTextLocations.Length > 0 && m_purchaseTextLocations[0] != null)
                        {
                            m_shippingTimeParent.position = m_purchaseTextLocations[shipSubView].position;
                        }
                        break;
                    }
                case DecorShipmentArrivalState.ShipState.Shipping:
                    {
                        if (m_button != null)
                        {
                            m_button.gameObject.SetActive(false);
                        }
                        if (m_timeIcon != null)
                        {
                            m_timeIcon.SetActive(false);
                        }
                        if (m_shippingTimeParent != null && m_purchaseTextLocations != null && m_purchaseTextLocations.Length > 0 && m_purchaseTextLocations[1] != null)
                        {
                            m_shippingTimeParent.position = m_purchaseTextLocations[shipSubView].position;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Switches to the speed-up layout. If m_cellSubView has fewer than two entries, nothing
        /// changes.
        /// </summary>
        public void OnSpeedUpOptionEntered()
        {
            if(k_speedUpSubViewIndex < m_cellSubView.Length)
            {
                for (int a = 0; a < m_cellSubView.Length; ++a)
                {
                    m_cellSubView[a].SetActive(a == k_speedUpSubViewIndex);
                }
            }
        }

        public void OnSpeedUpOptionExited()
        {
            if(k_defaultSubViewIndex < m_cellSubView.Length)
            {
                for (int a = 0; a < m_cellSubView.Length; ++a)
                {
                    m_cellSubView[a].SetActive(a == k_defaultSubViewIndex);
                }
            }
        }

        /// <summary>
        /// Called through the time text's WatchAdPressed event. The request passes the shipment,
        /// this view, 0f and the drop target's object to the ad controller. The cell then returns
        /// to its default layout.
        /// </summary>
        protected virtual void OnWatchAdPressed(DecorShipmentData shipmentData)
        {
            if(m_adCtrl != null)
            {
                if(shipmentData == null && m_allowDebug)
                {
                    Debug.Log("OnWatchAdPressed() failed becaused shipmentData is null.");
                    return;
                }

                ShopItemAdRequest adRequest = new ShopItemAdRequest(shipmentData, this, 0f, m_dropTarget.gameObject);
                m_adCtrl.ViewAd(adRequest);

                OnSpeedUpOptionExited();
            }
            else if(m_allowDebug)
            {
                Debug.Log("OnWatchAdPressed() failed because m_adCtrl is null.");
            }
        }
    }
}
