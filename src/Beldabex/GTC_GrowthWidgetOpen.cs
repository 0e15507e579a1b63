/*
 * Tutorial condition that is true while the current growth widget view is displaying and has a
 * controller, optionally only when that controller carries a PlanterCtrl with a given id. Invert
 * negates the result.
 */
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTC_GrowthWidgetOpen : ITutorialCondition
    {
        private readonly string m_planterId;
        private readonly bool m_invert;
        private PlanterCtrl m_Planter;

        private GTC_GrowthWidgetOpen()
        {
        }

        public GTC_GrowthWidgetOpen(bool invert)
        {
            m_planterId = null;
            m_invert = invert;
        }

        public GTC_GrowthWidgetOpen(string planterId, bool invert)
        {
            m_planterId = planterId;
            m_invert = invert;
        }

        public bool Evaluate()
        {
            bool evaluates = false;
            // All three checks must pass. A widget that exists but is not displaying yields false
            // before invert is applied.
            if((GrowthWidgetView.Current != null) && GrowthWidgetView.Current.IsDisplaying && (GrowthWidgetView.Current.Controller != null))
            {
                // A null or empty planter id, which the invert-only constructor sets, accepts any
                // controller.
                if(string.IsNullOrEmpty(m_planterId))
                {
                    evaluates = true;
                }
                else
                {
                    PlanterCtrl pc = GrowthWidgetView.Current.Controller.GetComponent<PlanterCtrl>();
                    // The id match is exact string equality, and a controller without a
                    // PlanterCtrl fails.
                    if((pc != null) && m_planterId.Equals(pc.ID))
                    {
                        evaluates = true;
                    }
                }
            }
            return (m_invert ^ evaluates);
        }
    }
}
