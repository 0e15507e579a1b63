/*
 * Shop cell for map entities that ties the cell state to a UISingleView on the same object and
 * shows inventory as used over max.
 */
using UnityEngine;
using UnityEngine.UI;
using Alvotia;
using TMPro;
using Beldabex;

namespace Beldabex
{
    public class MapEntityShopItemView : ShopItemView
    {
        /// <summary>
        /// Locked, unavailable and sneak-peek cells lose drag-and-drop and pass true to the
        /// UISingleView's usability state. Every other state passes false.
        /// </summary>
        public override void SetDescription(string text, CellState state)
        {
            base.SetDescription(text, state);

            UISingleView view = this.GetComponent<UISingleView>();

            switch (state)
            {
                default:
                    if (view != null)
                    {
                        view.SetUsabilityState(false);
                    }
                    break;

                case CellState.Locked:
                case CellState.Unavailable:
                case CellState.SneakPeek:
                    if (m_dropTargetBackground != null)
                    {
                        m_dropTargetBackground.enabled = false;
                    }

                    if (m_dropTarget != null)
                    {
                        m_dropTarget.enabled = false;
                    }

                    if (view != null)
                    {
                        view.SetUsabilityState(true);
                    }
                    break;
            }
        }

        /// <summary>
        /// The inventory group is forced visible when anything is used, a maximum exists or
        /// forceShow is set. The used and max counts are written after that.
        /// </summary>
        override public void SetInventoryCount(int stored, int used, int max, bool forceShow = false)
        {
            base.SetInventoryCount(stored, used, max, forceShow);

            if (used > 0 || max > 0 || forceShow)
            {
                if (m_inventoryParent != null)
                    m_inventoryParent.gameObject.SetActive(true);
            }

            SetFlowerShopInventoryAmount(used, max);
        }

        /// <summary>
        /// For example, (3, 10) shows "3/10" and (3, 0) shows "3". For (0, 0), the separate
        /// zero-count object is shown and the count hidden when that object exists; otherwise "0"
        /// is written. A value of 0 with max 5 still takes the first branch and shows "0/5".
        /// </summary>
        public override void SetFlowerShopInventoryAmount(int value, int max = 0)
        {
            if (value > 0 || max > 0)
            {
                if(m_zeroInventoryCount != null)
                    m_zeroInventoryCount.gameObject.SetActive(false);

                if (max > 0)
                {
                    m_inventoryCount.text = value.ToString() + "/" + max.ToString();
                    m_inventoryCount.gameObject.SetActive(true);
                }
                else
                {
                    m_inventoryCount.text = value.ToString();
                    m_inventoryCount.gameObject.SetActive(true);
                }
            }
            else if(m_zeroInventoryCount != null)
            {
                m_zeroInventoryCount.gameObject.SetActive(true);
                m_inventoryCount.gameObject.SetActive(false);
            }
            else
            {
                m_inventoryCount.text = "0";
                m_inventoryCount.gameObject.SetActive(true);
            }
        }
    }
}
