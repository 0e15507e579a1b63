/*
 * Keeps a list of node views, each cloned from a hidden template and each able to hold one
 * draggable flower item, and shows a "quantity/capacity" label. GetFlowerNodeView looks first for
 * a view already holding the flower, then for an empty view, and otherwise clones a new one. Each
 * view created here has its four item events wired to private handlers, which pass them on to the
 * public OnFlower delegates. Removal unwires those handlers before destroying the view. Awake must
 * run before any clone is made, and Init clears every view before storing the new arrangement type
 * and player.
 */
using Alvotia;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

namespace Beldabex
{
    public class ArrangementNodeViewCtrl : MonoBehaviour
    {
        /// <summary>
        /// Set only by Init.
        /// </summary>
        private Player m_player;

        private ArrangementTypeEntry m_arrangementTypeEntry;
        public ArrangementTypeEntry arrangementTypeEntry { get { return m_arrangementTypeEntry; } }

        /// <summary>
        /// Awake subscribes to this control's OnUpgrade event, which is the only path here that
        /// raises capacity after it is set.
        /// </summary>
        [SerializeField] private ArrangementTypeUpgradeCtrl m_arrangementTypeUpgradeCtrl;

        [SerializeField, Header("Animated Panel")] private AnimatedPanel m_panel;

        /// <summary>
        /// Uses the animated panel when one is assigned and otherwise toggles the GameObject, so
        /// IsShowing below reads the same mechanism.
        /// </summary>
        public void Show()
        {
            if (m_panel != null)
                m_panel.Show(this);
            else
                gameObject.SetActive(true);
        }

        public void Hide()
        {
            if (m_panel != null)
                m_panel.Hide(this);
            else
                gameObject.SetActive(false);
        }

        public bool IsShowing
        {
            get { return (m_panel != null) ? m_panel.isShowing : gameObject.activeSelf; }
        }

        [SerializeField] private TMP_Text m_capacityTMP;
        [SerializeField] private Text m_capacityText;
        /// <summary>
        /// Both values are kept so either setter can rewrite the whole label. For example,
        /// SetCapacity(5) followed by SetQuantity(3) shows "3/5". The label is not written until
        /// one of the setters runs.
        /// </summary>
        private int m_quantity = 0;
        private int m_capacity = 0;

        public void SetCapacity(int capacity)
        {
            m_capacity = capacity;

            // The label goes to the TextMeshPro text and to the legacy Text, whichever of them are
            // assigned.
            if (m_capacityTMP != null)
                m_capacityTMP.text = string.Format("{0}/{1}", m_quantity, m_capacity);

            if (m_capacityText != null)
                m_capacityText.text = string.Format("{0}/{1}", m_quantity, m_capacity);
        }

        public void SetQuantity(int quantity)
        {
            m_quantity = quantity;

            if (m_capacityTMP != null)
                m_capacityTMP.text = string.Format("{0}/{1}", m_quantity, m_capacity);

            if (m_capacityText != null)
                m_capacityText.text = string.Format("{0}/{1}", m_quantity, m_capacity);
        }

        [SerializeField] private ArrangementNodeView m_arrangementNodeViewTemplate;
        /// <summary>
        /// Views are kept in creation order, and GetNodeViewIndex reports positions in this order.
        /// The public wrapper is read-only, so only this class adds or removes views.
        /// </summary>
        private List<ArrangementNodeView> m_nodeViews = new List<ArrangementNodeView>();
        public IList<ArrangementNodeView> nodeViews { get { return m_nodeViews.AsReadOnly(); } }

        public int GetNodeViewIndex(ArrangementNodeView nodeView)
        {
            for (int i = 0; i < m_nodeViews.Count; i++)
            {
                ArrangementNodeView view = m_nodeViews[i];
                if (view == nodeView)
                    return i;
            }
            // Returned when the view is not in the list.
            return -1;
        }

        /// <summary>
        /// These are plain delegate fields, each called by its handler below with the node view
        /// that raised it and the item.
        /// </summary>
        public ArrangementDropTarget.ItemEventDelegate OnFlowerAdded;
        public ArrangementDropTarget.ItemEventDelegate OnFlowerRemoved;
        public ArrangementDropTarget.ItemEventDelegate OnFlowerHoverEnter;
        public ArrangementDropTarget.ItemEventDelegate OnFlowerHoverExit;

        /// <summary>
        /// With views holding "rose", nothing, and "rose", a request for "rose" returns the first
        /// view and "tulip" returns the empty second view. If there is no match and no empty view,
        /// a new clone is made.
        /// </summary>
        public ArrangementNodeView GetFlowerNodeView(string flowerTypeId)
        {
            for (int i = 0; i < m_nodeViews.Count; i++)
            {
                if (m_nodeViews[i].CurrentItem != null && m_nodeViews[i].CurrentItem.ItemId.CompareTo(flowerTypeId) == 0)
                    return m_nodeViews[i];
            }

            for (int i = 0; i < m_nodeViews.Count; i++)
            {
                if (m_nodeViews[i].CurrentItem == null)
                    return m_nodeViews[i];
            }

            return CreateFlowerNodeView();
        }

        private ArrangementNodeView CreateFlowerNodeView()
        {
            // The clone is parented beside the template, keeping its world position. Because Awake
            // deactivated the template, the clone starts inactive and is only activated after its
            // listeners are attached.
            ArrangementNodeView nodeview = Instantiate(m_arrangementNodeViewTemplate, m_arrangementNodeViewTemplate.transform.parent, true) as ArrangementNodeView;
            m_nodeViews.Add(nodeview);
            AddNodeViewEventListeners(nodeview);
            nodeview.gameObject.SetActive(true);
            return nodeview;
        }

        private void RemoveFlowerNodeView(ArrangementNodeView nodeView)
        {
            // The held item is detached from the view and then destroyed with it, so removing a
            // view also removes its flower.
            ArrangementDraggable ad = nodeView.CurrentItem;
            if (ad != null)
            {
                nodeView.RemoveItem();
                Destroy(ad.gameObject);
            }
            RemoveNodeViewEventListeners(nodeView);
            Destroy(nodeView.gameObject);
            // Destroy takes effect at the end of the frame, so the reference is still usable for
            // removing it from the list here.
            m_nodeViews.Remove(nodeView);
        }

        /// <summary>
        /// Removes only the first view holding that flower, and does nothing when no view holds it.
        /// </summary>
        public void RemoveFlowerNodeView(string flowerTypeId)
        {
            for (int i = 0; i < m_nodeViews.Count; i++)
            {
                if (m_nodeViews[i].CurrentItem != null && m_nodeViews[i].CurrentItem.ItemId.CompareTo(flowerTypeId) == 0)
                {
                    RemoveFlowerNodeView(m_nodeViews[i]);
                    return;
                }
            }
        }

        public void RemoveEmptyFlowerNodeViews()
        {
            // Walks backwards because each removal shifts the later indices down.
            for (int i = m_nodeViews.Count - 1; i >= 0; i--)
            {
                if (m_nodeViews[i].CurrentItem == null)
                    RemoveFlowerNodeView(m_nodeViews[i]);
            }
        }

        public void RemoveAllFlowerNodeViews()
        {
            // Removes the last view each pass until the list is empty.
            while (m_nodeViews.Count > 0)
            {
                int i = m_nodeViews.Count - 1;
                RemoveFlowerNodeView(m_nodeViews[i]);
            }
        }

        private void handleItemAdded(ArrangementDropTarget sender, ArrangementDraggable item)
        {
            // Skips the call when nothing is assigned.
            if (OnFlowerAdded != null)
            {
                OnFlowerAdded(sender, item);
            }
        }

        private void handleItemRemoved(ArrangementDropTarget sender, ArrangementDraggable item)
        {
            if (OnFlowerRemoved != null)
            {
                OnFlowerRemoved(sender, item);
            }
        }

        private void handleItemHoverEnter(ArrangementDropTarget sender, ArrangementDraggable item)
        {
            if (OnFlowerHoverEnter != null)
            {
                OnFlowerHoverEnter(sender, item);
            }
        }

        private void handleItemHoverExit(ArrangementDropTarget sender, ArrangementDraggable item)
        {
            if (OnFlowerHoverExit != null)
            {
                OnFlowerHoverExit(sender, item);
            }
        }

        public delegate void UpgradeDelegate(ArrangementNodeViewCtrl sender, int capacityIncrease);
        public UpgradeDelegate OnUpgrade;

        /// <summary>
        /// Adds the increase to the current capacity and redraws the label. For example, capacity 5
        /// with an increase of 2 gives "q/7". The sender is not used.
        /// </summary>
        private void handleUpgrade(ArrangementTypeUpgradeCtrl sender, int capacityIncrease)
        {
            SetCapacity(m_capacity + capacityIncrease);
        }

        private void AddNodeViewEventListeners(ArrangementNodeView nodeView)
        {
            // These four subscriptions must match the four unsubscriptions below, or a destroyed
            // view would keep calling this controller.
            nodeView.OnItemAdded += handleItemAdded;
            nodeView.OnItemRemoved += handleItemRemoved;
            nodeView.OnItemHoverEnter += handleItemHoverEnter;
            nodeView.OnItemHoverExit += handleItemHoverExit;
        }

        private void RemoveNodeViewEventListeners(ArrangementNodeView nodeView)
        {
            nodeView.OnItemAdded -= handleItemAdded;
            nodeView.OnItemRemoved -= handleItemRemoved;
            nodeView.OnItemHoverEnter -= handleItemHoverEnter;
            nodeView.OnItemHoverExit -= handleItemHoverExit;
        }

        void Awake()
        {
            // Hides the template so it never appears as a node itself. Clones made from it then
            // start inactive.
            m_arrangementNodeViewTemplate.gameObject.SetActive(false);
            m_arrangementTypeUpgradeCtrl.OnUpgrade += handleUpgrade;
        }

        public void Init(ArrangementTypeEntry arrangementType, Player player)
        {
            // Clearing first means that re-initialising for another arrangement starts with no
            // views. Capacity and quantity are not reset here.
            RemoveAllFlowerNodeViews();
            m_player = player;
            m_arrangementTypeEntry = arrangementType;
        }


    }
}
