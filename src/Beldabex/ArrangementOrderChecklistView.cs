/*
 * Maps an order's entries by index onto a fixed array of checklist rows and compares each required
 * count with the arrangement's count of that flower. Rows with no entry get a null icon and are
 * hidden. UpdateIcons is meant for when the order changes, and UpdateValues for when counts
 * change. The panel can show itself, and a UnityEvent fires each time the order becomes fulfilled.
 */
using UnityEngine;
using UnityEngine.Events;
using Alvotia.Cataloging;

namespace Beldabex
{
    public class ArrangementOrderChecklistView : MonoBehaviour
    {
        [SerializeField] private FlowerPathCatalog flowerPathCatalog;

        [SerializeField] private ArrangementOrderChecklistItemView[] items;

        [SerializeField] private UnityEvent m_fulfillmentEvent;
        private bool m_fulfilled = false;

        [SerializeField, Header("Animated Panel")] private AnimatedPanel m_panel;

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

        [SerializeField] private bool m_autoShow = true;

        public void UpdateIcons(OrderData order)
        {
            for (int i = 0; i < items.Length; i++)
            {
                // The loop is bounded by the number of rows, so entries past the last row are not
                // displayed.
                if (i < order.m_entries.Count)
                {
                    items[i].SetIcon(order.m_entries[i].ItemID, flowerPathCatalog);
                }
                else
                {
                    items[i].SetIcon(null, flowerPathCatalog);
                }
            }
        }

        public void UpdateValues(ArrangementData arrangement, OrderData order)
        {
            int totalRequiredValues = 0;
            // Starts true, so an order with no entries counts as fulfilled but, with a total of 0,
            // does not auto-show.
            bool isFulfilled = true;

            for (int i = 0; i < items.Length; i++)
            {
                if (i < order.m_entries.Count)
                {
                    int requiredValue = order.m_entries[i].ItemCount;
                    int value = arrangement.GetFlowerCount(order.m_entries[i].ItemID);
                    totalRequiredValues += requiredValue;
                    // Once any shown entry falls short, the order stays unfulfilled for this call.
                    if (isFulfilled && value < requiredValue)
                        isFulfilled = false;
                    items[i].SetValues(value, requiredValue);
                    items[i].gameObject.SetActive(true);
                }
                else
                {
                    items[i].gameObject.SetActive(false);
                }
            }

            // Auto-shows only when something is actually required, and never hides itself.
            if (m_autoShow && !IsShowing && totalRequiredValues > 0)
            {
                Show();
            }

            // Fires only on a change from unfulfilled to fulfilled. Repeated fulfilled updates
            // stay silent, while dropping below and refilling fires again. Because m_fulfilled
            // starts false, the first fulfilled call also fires.
            if (isFulfilled && !m_fulfilled)
            {
                m_fulfillmentEvent.Invoke();
            }
            m_fulfilled = isFulfilled;

        }
    }
}
