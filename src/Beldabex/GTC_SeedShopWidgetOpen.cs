/*
 * Tutorial condition that is true when the current cultivation widget view exists and is a
 * SeedShopWidgetView, negated when invert is set.
 */
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTC_SeedShopWidgetOpen : ITutorialCondition
    {
        private readonly bool m_invert;

        public GTC_SeedShopWidgetOpen()
        {
            m_invert = false;
        }

        public GTC_SeedShopWidgetOpen(bool invert)
        {
            m_invert = invert;
        }

        public bool Evaluate()
        {
            bool evaluates = (CultivationWidgetView.Current != null && CultivationWidgetView.Current is SeedShopWidgetView);
            return (m_invert ^ evaluates);
        }
    }
}
