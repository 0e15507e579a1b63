/*
 * Tutorial condition that is true when the order board's detail view is open with an order
 * selected, either any order or the one at a given index. The OrderBoardCtrl is found by a scene
 * search the first time it is needed and then held on the instance. An index of -1, set by the
 * constructors that take no index, means any selection.
 */
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTC_OrderSelected : ITutorialCondition
    {
        private readonly int m_index;
        private readonly bool m_invert;
        private OrderBoardCtrl m_orderBoardCtrl;

        public GTC_OrderSelected()
        {
            m_index = -1;
            m_invert = false;
        }

        public GTC_OrderSelected(bool invert)
        {
            m_index = -1;
            m_invert = invert;
        }

        public GTC_OrderSelected(int index)
        {
            m_index = index;
            m_invert = false;
        }

        public GTC_OrderSelected(int index, bool invert)
        {
            m_index = index;
            m_invert = invert;
        }

        public bool Evaluate()
        {
            // These constructors take invert, which flips every result below.
            if(OverWorldScene.Instance == null)
            {
                return m_invert;
            }

            if(OverWorldScene.Instance.OverWorldCtrl == null)
            {
                return m_invert;
            }

            // The scene is searched only while no controller is held. If the held controller is
            // destroyed, Unity's null comparison makes it equal null, so the search runs again.
            if(m_orderBoardCtrl == null)
            {
                m_orderBoardCtrl = UnityEngine.Object.FindObjectOfType<OrderBoardCtrl>();
            }

            if(m_orderBoardCtrl == null)
            {
                return m_invert;
            }

            if(m_index >= 0)
            {
                // Using != with a bool acts as XOR. With index 2 and invert false, the result is
                // true only when the detail view is open and order 2 is selected.
                return (m_orderBoardCtrl.DetailViewOpen && m_orderBoardCtrl.SelectedOrderIndex.Equals(m_index)) != m_invert;
            }

            // A SelectedOrderIndex of 0 or more counts as a selection.
            return (m_orderBoardCtrl.DetailViewOpen && m_orderBoardCtrl.SelectedOrderIndex >= 0) != m_invert;
        }
    }
}
