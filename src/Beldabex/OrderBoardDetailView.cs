/*
 * Drives the order board dialog: Create loads the prefab and places it through the DialogManager.
 * Callers then fill note slots, up to MaxOrders, by index and show the selected order's details,
 * which this view passes on to the serialized OrderDetailView. Note views are created lazily, one
 * per root transform, and cached in an array sized in Awake, so Awake must run before any note
 * method. Selecting a note raises OrderSelected with its index. The Fire methods raise the
 * dialog's other events, each passing this view, and Start, Show and Hide raise the shown and
 * hidden events.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using TMPro;
using Alvotia;

namespace Beldabex
{
    public class OrderBoardDetailView : MonoBehaviour
    {
        /// <summary>
        /// Explicit values keep Undefined at -1, so Bought starts the real actions at 0.
        /// </summary>
        public enum Action
        {
            Undefined = -1,
            Bought = 0,
            Trashed = 1,
            Replaced = 2
        }
        
        // ---- CONST ----

        private const string m_dialogPrefabPath = "Prefabs/Beldabex/OrderBoard/OrderBoardDialog";
        
        // -------- UI MEMBER VARIABLES ---------------------------------------

        public TMP_Text m_titleTxt;

        // ---- CACHE ----
        private DialogObjectLayer m_objectRootLayer = null;
        /// <summary>
        /// Looks up the DialogObjectLayer among the parents on first use and caches it. If none is
        /// found, the field stays null and the search runs again on the next access.
        /// </summary>
        private DialogObjectLayer ObjectLayer
        {
            get
            {
                if (m_objectRootLayer == null)
                {
                    m_objectRootLayer = GetComponentInParent<DialogObjectLayer>();
                }
                return m_objectRootLayer;
            }
        }

        // ---- Order Note Views ----

        [SerializeField] private OrderDetailView m_orderDetailView;
        /// <summary>
        /// One root per note slot; its length sets MaxOrders and the size of m_orderNoteViews.
        /// </summary>
        [SerializeField] private RectTransform[] m_orderNoteViewRoots;
        /// <summary>
        /// Template cloned under a slot's root the first time that slot is requested.
        /// </summary>
        [SerializeField] private OrderNoteView m_orderViewPrototype;

        /// <summary>
        /// Parallel to m_orderNoteViewRoots; entries stay null until GetOrderNoteView creates them.
        /// </summary>
        private OrderNoteView[] m_orderNoteViews;

        public OrderDetailView OrderDetailView
        {
            get
            {
                return m_orderDetailView;
            }
        }

        public string Title
        {
            get
            {
                return m_titleTxt.text;
            }
            set
            {
                m_titleTxt.text = value;
            }
        }

        public string Description { get; set; }
        /// <summary>
        /// Forwards to the detail view's complete-arrangement button object.
        /// </summary>
        public GameObject RewardOrigin
        {
            get
            {
                return m_orderDetailView.RewardOrigin;
            }
        }

        /// <summary>
        /// Loads the dialog prefab from Resources, hands it to the DialogManager singleton's
        /// PushToCanvas and returns the OrderBoardDetailView component taken from the result.
        /// </summary>
        public static OrderBoardDetailView Create()
        {
            GameObject original = Resources.Load(m_dialogPrefabPath) as GameObject;
            OrderBoardDetailView orderboardView =Singleton<DialogManager>.Instance.PushToCanvas(original).GetComponent<OrderBoardDetailView>();
            return orderboardView;
        }

        public void Awake()
        {
            m_orderNoteViews = new OrderNoteView[m_orderNoteViewRoots.Length];
        }

        public virtual void Start()
        {
            // ShownEvent fires here once on startup and again on every later Show call.
            FireShownEvent();
        }

        protected virtual void OnDestroy()
        {
            Destroy(gameObject);
        }

        public void Show()
        {
            // When a parent layer exists it is told about the new state before the GameObject is
            // toggled; without one, only the GameObject changes.
            if (ObjectLayer != null)
            {
                ObjectLayer.SetActiveState(transform, true);
            }

            gameObject.SetActive(true);
            FireShownEvent();
        }

        public void Hide()
        {
            if (ObjectLayer != null)
            {
                ObjectLayer.SetActiveState(transform, false);
            }

            gameObject.SetActive(false);

            FireHiddenEvent();
        }
        
        public void Close()
        {
        }

        // ---- Order Note Handling ----

        public int MaxOrders
        {
            get
            {
                return m_orderNoteViewRoots.Length;
            }
        }

        /// <summary>
        /// Does no bounds check, so callers must pass 0 to MaxOrders - 1. On first access to a slot
        /// it clones the prototype into that slot's root, resets local position and scale so the
        /// clone sits at the root's origin at unit size, tags it with the index and subscribes
        /// OnOrderSelected. The subscription happens only at creation, so repeated calls add no
        /// extra handlers.
        /// </summary>
        public OrderNoteView GetOrderNoteView(int index)
        {
            if(m_orderNoteViews[index] == null)
            {
                m_orderNoteViews[index] = Instantiate(m_orderViewPrototype, m_orderNoteViewRoots[index]) as OrderNoteView;
                m_orderNoteViews[index].transform.localPosition = Vector3.zero;
                m_orderNoteViews[index].transform.localScale = Vector3.one;
                m_orderNoteViews[index].Index = index;
                m_orderNoteViews[index].SelectedEvent += OnOrderSelected;
            }

            return m_orderNoteViews[index];
        }

        /// <summary>
        /// Out-of-range indexes are ignored; otherwise the slot's view is created if needed and
        /// shown with the given title, rewards and flags.
        /// </summary>
        public void AddOrderNote(int index, string title, int xp, int coins, bool isArrangement, bool isComplete)
        {
            if(index >=0 && index < MaxOrders)
            {
                OrderNoteView orderView = GetOrderNoteView(index);
                orderView.Show(title, xp, coins, isArrangement, isComplete);
            }
        }
        
        /// <summary>
        /// Creates the slot's view if it doesn't exist yet, then updates its checkmark.
        /// </summary>
        public void UpdateOrderNoteCheckmark(int index, bool isComplete)
        {
            if (index >= 0 && index < MaxOrders)
            {
                OrderNoteView orderView = GetOrderNoteView(index);
                if (orderView != null)
                {
                    orderView.UpdateCheckmark(isComplete);
                }
            }
        }

        /// <summary>
        /// Like AddOrderNote, this creates the view for the slot if needed before calling Trash on
        /// it.
        /// </summary>
        public void TrashOrderNote(int index)
        {
            if(index >= 0 && index < MaxOrders)
            {
                OrderNoteView orderView = GetOrderNoteView(index);
                m_orderNoteViews[index].Trash();
            }
        }

        /// <summary>
        /// Unlike the other note methods, this never creates a view: empty slots are skipped. A
        /// removed view stays in the array, so a later GetOrderNoteView for that index returns the
        /// same instance.
        /// </summary>
        public void RemoveOrderNote(int index)
        {
            if(index >= 0 && index < MaxOrders && m_orderNoteViews[index] != null)
            {
                m_orderNoteViews[index].Remove();
            }
        }

        /// <summary>
        /// Walks every slot and removes only the views that have been created.
        /// </summary>
        public void RemoveAllOrderNotes()
        {
            for(int i = 0; i < MaxOrders; ++i)
            {
                if(m_orderNoteViews[i] != null)
                {
                    m_orderNoteViews[i].Remove();
                }
            }
        }

        // ---- Order View Handling ----
        public void ClearOrderDetails()
        {
            // Hides the arrangement header, the message and all buttons, but leaves the cooldown
            // display as it is.
            m_orderDetailView.HideArrangementHeader();
            m_orderDetailView.HideArrangementMessage();
            m_orderDetailView.HideAllButtons();
        }

        /// <summary>
        /// Shows the countdown to the given time and hides the arrangement parts and every button,
        /// so no order action is offered during the cooldown.
        /// </summary>
        public void ShowCooldownDetails(DateTime coolDownCompleteTime)
        {
            m_orderDetailView.ShowCooldown(coolDownCompleteTime);
            m_orderDetailView.HideArrangementHeader();
            m_orderDetailView.HideArrangementMessage();
            m_orderDetailView.HideAllButtons();
        }

        /// <summary>
        /// Flower orders hide the cooldown and pass false to SetOrderRequirements, so requirements
        /// fill the spec rows from the first slot. When the buttons are not hidden, the complete
        /// button is always interactable and the trash button is shown.
        /// </summary>
        public void ShowFlowerOrderDetails(string orderTitle, int xp, int coins, List<OrderDetailSpec> orderDetails, bool hideActionButtons = false)
        {
            m_orderDetailView.HideCooldown();
            m_orderDetailView.SetOrderTitle(orderTitle);
            m_orderDetailView.SetOrderRewards(xp, coins);
            m_orderDetailView.SetOrderRequirements(orderDetails, false);
            m_orderDetailView.HideArrangementHeader();
            m_orderDetailView.HideArrangementMessage();

            if (hideActionButtons)
            {
                m_orderDetailView.HideAllButtons();
            }
            else
            {
                m_orderDetailView.ShowCompleteButton(true);
                m_orderDetailView.ShowTrashButton();
            }
        }

        /// <summary>
        /// Arrangement orders pass true to SetOrderRequirements, which shifts requirements one slot
        /// down, and always show the header. When hideActionButtons is set, the stand message is
        /// hidden along with the buttons.
        /// </summary>
        public void ShowArrangementOrderDetails(string orderTitle, ArrangementTypeEntry typeEntry, int upgradeIndex, int availableStands, bool upgradeRequired, string upgradeName, int xp, int coins, List<OrderDetailSpec> orderDetails, bool hideActionButtons = false)
        {
            m_orderDetailView.HideCooldown();
            m_orderDetailView.SetOrderTitle(orderTitle);
            m_orderDetailView.SetOrderRewards(xp, coins);
            m_orderDetailView.SetOrderRequirements(orderDetails, true);
            m_orderDetailView.ShowArrangementHeader(typeEntry, upgradeIndex);

            if (hideActionButtons)
            {
                m_orderDetailView.HideArrangementMessage();
                m_orderDetailView.HideAllButtons();
            }
            else
            {
                m_orderDetailView.ShowArrangementMessage(typeEntry, availableStands, upgradeRequired, upgradeName);

                // An upgrade takes priority over completing. Otherwise the complete-arrangement
                // button is interactable only when availableStands is above 0; for example, 0
                // stands shows it but disabled.
                if(upgradeRequired)
                {
                    m_orderDetailView.ShowUpgradeArrangementButton(true);
                }
                else
                {
                    m_orderDetailView.ShowCompleteArrangementButton(availableStands > 0);
                }

                m_orderDetailView.ShowTrashButton();
            }
        }

        // ---- Callback Handlers -----

        protected void OnOrderSelected(OrderNoteView view, int index)
        {
            // Passes on only the index, dropping the view argument, and only when there is a
            // subscriber.
            if (OrderSelected != null)
            {
                OrderSelected(index);
            }
        }

        /// <summary>
        /// Each Fire method raises its event only when there are subscribers and passes this view
        /// as the argument.
        /// </summary>
        public void FireTrashedEvent()
        {
            if(TrashOrderSelected != null)
            {
                TrashOrderSelected(this);
            }
        }

        public void FireCompleteOrderEvent()
        {
            if (CompleteOrderSelected != null)
            {
                CompleteOrderSelected(this);
            }
        }

        public void FireInstantRefreshOrderEvent()
        {
            if (RefreshOrderSelected != null)
            {
                RefreshOrderSelected(this);
            }
        }

        public void FireStandSpeedUpEvent()
        {
            if (StandSpeedUpSelected != null)
            {
                StandSpeedUpSelected(this);
            }
        }

        public void FireShownEvent()
        {
            if(ShownEvent != null)
            {
                ShownEvent(this);
            }
        }

        public void FireHiddenEvent()
        {
            if(HiddenEvent != null)
            {
                HiddenEvent(this);
            }
        }

        // -------- EVENTS SUBSCRIPTIONS --------------------------------------      

        public event Action<OrderBoardDetailView> TrashOrderSelected;
        public event Action<OrderBoardDetailView> CompleteOrderSelected;
        public event Action<OrderBoardDetailView> RefreshOrderSelected;
        public event Action<OrderBoardDetailView> StandSpeedUpSelected;
        public event Action<OrderBoardDetailView> ShownEvent;
        public event Action<OrderBoardDetailView> HiddenEvent;
        /// <summary>
        /// Carries the slot index of the OrderNoteView that was selected.
        /// </summary>
        public event Action<int> OrderSelected;
    }
}
