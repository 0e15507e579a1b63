/*
 * Shows or hides world-space order markers by slot index, using a serialized array of
 * OrderWorldView whose length sets MaxOrders; out-of-range indexes are ignored.
 */
using UnityEngine;

namespace Beldabex
{
	public class OrderBoardWorldView : MonoBehaviour
	{
        [SerializeField] private OrderWorldView[] m_orderViews;

		public int MaxOrders
        {
            get
            {
                // A null array counts as zero slots, so every method does nothing.
                return m_orderViews != null ? m_orderViews.Length : 0;
            }
        }

        public void ShowOrder(int index, bool isArrangement, bool isComplete)
        {
            if(index >= 0 && index < MaxOrders)
            {
                m_orderViews[index].Show(isArrangement, isComplete);
            }
        }

        public void HideOrder(int index)
        {
            if (index >= 0 && index < MaxOrders)
            {
                m_orderViews[index].Hide();
            }
        }

        public void HideAllOrders()
        {
            for(int i = 0; i < MaxOrders; ++i)
            {
                m_orderViews[i].Hide();
            }
        }
	}
}
