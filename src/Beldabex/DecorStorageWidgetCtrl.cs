/*
 * Drives the decor storage meter beside the decor subshop. The meter appears when the shop
 * activates outside SelectableCells mode and hides when the shop deactivates. m_targetCount tracks
 * the inventory's real item count and m_currentCount is the count on display. On each inventory
 * update, AddItem adds the difference, flying one resource icon from the origin object to the
 * meter and adding the rest at once. The icon's landing adds the last unit, and every change
 * recomputes m_currentPCT and redraws the view.
 */
using Alvotia;
using Alvotia.Cataloging;
using Alvotia.Inventory;
using Alvotia.ResourceManagement;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
    public class DecorStorageWidgetCtrl : MonoBehaviour
    {
        [SerializeField] private ResourcePathCatalog m_decorPathCatalog;
        [SerializeField] private int m_decorPathCatalogIndex;
        [SerializeField] private DecorSubshopCtrl m_decorSubshopCtrl = null;
        [SerializeField] private DecorStorageWidgetView m_view = null;
        [SerializeField] private GameObject m_upgradeButton = null;

        /// <summary>
        /// Displayed fill fraction: the displayed count over the inventory size.
        /// </summary>
        protected float m_currentPCT;
        /// <summary>
        /// Last item count taken from the inventory, which AddItem measures each difference
        /// against.
        /// </summary>
        protected double m_targetCount;
        /// <summary>
        /// Count shown on the meter, which lags m_targetCount while an icon is in flight.
        /// </summary>
        protected double m_currentCount;
        protected Player m_player;

        /// <summary>
        /// Seconds an icon takes to fly to the meter.
        /// </summary>
        [SerializeField] protected float m_itemTravelTime = 5f;

        protected virtual void Start()
        {
            m_player = PlayerManager.Instance.LocalPlayer;

            //Listen for DecorSubshopCtrl's Show/Hide messages.
            if (m_decorSubshopCtrl != null)
            {                
                m_decorSubshopCtrl.OnActivate += handleShopActivated;
                m_decorSubshopCtrl.OnDeactivate += handleShopDeactivated;
            }

            // Both counts start equal, so the first update shows only real changes.
            m_currentCount = m_targetCount = m_player.DecorInventory.ItemCount;
            m_player.DecorInventory.InventoryUpdatedEvent += AddItem;
            m_currentPCT = (float)(m_currentCount / m_player.DecorInventory.Size);
        }

        protected virtual void OnDestroy()
        {
            if (m_decorSubshopCtrl != null)
            {
                m_decorSubshopCtrl.OnActivate -= handleShopActivated;
                m_decorSubshopCtrl.OnDeactivate -= handleShopDeactivated;
            }

            if (m_player != null)
            {
                m_player.DecorInventory.InventoryUpdatedEvent -= AddItem;
            }
        }

        private void handleShopActivated(SubshopCtrl sender)
        {
            OnShow();

            if (sender is DecorSubshopCtrl)
            {
                DecorSubshopCtrl decorShop = (DecorSubshopCtrl)sender;
                // In SelectableCells mode the meter and the upgrade button stay hidden.
                if (!decorShop.SelectableCells)
                {
                    m_view.Show();
                    m_upgradeButton.SetActive(true);
                }

            }
        }

        private void handleShopDeactivated(SubshopCtrl sender)
        {
            OnHide();
            if (m_view != null)
            {
                m_view.Hide();
            }
            if(m_upgradeButton != null)
            {
                m_upgradeButton.SetActive(false);
            }
        }

        protected virtual void UpdateMeterPCT()
        {
            // Each call raises the fraction by half the frame time, so going from 0 to 1 takes
            // about 2 seconds of per-frame calls, and the last step can pass the target.
            if (m_currentPCT < m_currentCount / m_player.DecorInventory.Size)
            {
                m_currentPCT += Time.deltaTime / 2f;
            }

            m_view.UpdateMeterPosition(m_currentPCT, (int)m_currentCount, (int)m_player.DecorInventory.Size);
        }

        protected void AddItem(string id, int count, GameObject origin, Inventory<DecorItemData> inventory)
        {
            // An emptied inventory resets both counts to 0, so the difference computed below is 0
            // and the method returns.
            if (inventory.ItemCount == 0L)
            {
                m_targetCount = m_currentCount = 0;
                if (m_view != null)
                {
                    OnValueAdded(0);
                }
            }

            // With a target of 10 and the inventory now at 13, the difference is 3. If an icon
            // flies, 2 are added now and 1 when it lands, reaching 13.
            int dif = (int)(inventory.ItemCount - m_targetCount);

            if (dif == 0)
            {
                return;
            }

            // The target moves at once, so updates that arrive while an icon is flying are
            // measured against the new count.
            m_targetCount += dif;

            //New Model
            if (m_view != null)
            {
                OnShow();
                Transform tr = null;
                string path = m_decorPathCatalog.GetPath(id, m_decorPathCatalogIndex);
                // Flies an icon only when items were added, there is an origin object and a path
                // exists for this id; otherwise the count is added at once.
                if (origin != null && dif > 0 && path != string.Empty)
                {
                    tr = ResourceManager.Inventory.CreateResourceAtPath(path).transform;
                    tr.SetParent(transform);
                    tr.localScale = Vector3.one;
                    tr.localPosition = Vector3.zero;
                }

                if (tr != null && origin != null)
                {
                    // Only one icon flies and its landing adds 1 (see OnTweenFinished), so the
                    // rest of the difference is added at once.
                    OnValueAdded(dif - 1);
                    OnItemQueued(tr, dif, origin.transform);
                }
                else
                {
                    // Removals (a negative difference) and updates without an icon are applied
                    // immediately.
                    OnValueAdded(dif);
                }
            }
        }

        protected virtual void OnShow()
        {
            m_view.UpdateMeterPosition(m_currentPCT, (int)m_currentCount, (int)m_player.DecorInventory.Size);
            m_currentPCT = (float)(m_currentCount / m_player.DecorInventory.Size);
        }

        protected virtual void OnHide()
        {
            m_targetCount = m_player.DecorInventory.ItemCount;
        }

        protected virtual void OnItemQueued(Transform item, int inc, Transform origin)
        {
            if (origin != null)
            {
                TweenPositionWithCurve tween = null;
                item.gameObject.AddComponent<TweenPositionWithCurve>();
                tween = item.GetComponent<TweenPositionWithCurve>();
                tween.m_transform = item;

                // The icon slides 150 units toward the origin's side: right when the origin's x is
                // 0 or more, otherwise left.
                int mult = origin.position.x >= 0 ? 1 : -1;
                tween.m_slideDist = 150 * mult;

                tween.TweenFinishedEvent += OnTweenFinished;
                // Starts at the origin's screen position as seen by the main camera and ends at
                // the view's AnimTarget.
                tween.StartTween(Camera.main.WorldToScreenPoint(origin.position), m_view.AnimTarget.position, m_itemTravelTime);
                return;
            }
        }

        private void OnTweenFinished(TweenPositionWithCurve tween)
        {
            // The icon object is destroyed, then its single unit is counted.
            Destroy(tween.gameObject);
            OnValueAdded(1);
            m_view.UpdateMeterPosition(m_currentPCT, (int)m_currentCount, (int)m_player.DecorInventory.Size);
        }

        public virtual void OnValueAdded(int val)
        {
            m_currentCount += val;
            // Recomputes the fraction from the new count: 30 in a size of 40 gives 0.75.
            m_currentPCT = (float)(m_currentCount / m_player.DecorInventory.Size);
            m_view.UpdateMeterPosition(m_currentPCT, (int)m_currentCount, (int)m_player.DecorInventory.Size);
        }
    }
}
