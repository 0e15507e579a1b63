/*
 * Tutorial condition that is true once the order board's detail view is open and, if that view has
 * an AnimatedPanel, the panel is showing and has finished animating. Invert negates the result.
 * The OrderBoardCtrl and the panel lookup are stored on the instance, so repeated calls on one
 * instance search the scene only while no controller is held.
 */
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTC_OrderBoardOpen : ITutorialCondition
    {
        private readonly bool m_invert;
        private OrderBoardCtrl m_orderBoardCtrl;
        private bool panelChecked;
        private AnimatedPanel m_animatedPanel;

        public GTC_OrderBoardOpen()
        {
            m_invert = false;
        }

        public GTC_OrderBoardOpen(bool invert)
        {
            m_invert = invert;
        }

        public bool Evaluate()
        {
            bool evaluates = false;
            if(OverWorldScene.Instance == null)
            {
                return (m_invert ^ evaluates);
            }

            if(OverWorldScene.Instance.OverWorldCtrl == null)
            {
                return (m_invert ^ evaluates);
            }

            // Finding a new controller resets panelChecked, so the panel is fetched again from the
            // new controller's detail view.
            if(m_orderBoardCtrl == null)
            {
                m_orderBoardCtrl = UnityEngine.Object.FindObjectOfType<OrderBoardCtrl>();
                panelChecked = false;
            }

            if(m_orderBoardCtrl == null)
            {
                return (m_invert ^ evaluates);
            }

            if(!m_orderBoardCtrl.DetailViewOpen)
            {
                return (m_invert ^ evaluates);
            }

            // The panel is looked up once per controller. If that lookup returns null, the null is
            // kept, and from then on an open detail view alone makes the condition true.
            if(!panelChecked)
            {
                m_animatedPanel = m_orderBoardCtrl.DetailView.GetComponent<AnimatedPanel>();
                panelChecked = true;
            }

            if(m_animatedPanel != null)
            {
                evaluates = (m_animatedPanel.isShowing && !m_animatedPanel.isAnimating);
            }
            else
            {
                evaluates = true;
            }

            return (m_invert ^ evaluates);
        }
    }
}
