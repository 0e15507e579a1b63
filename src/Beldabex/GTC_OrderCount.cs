/*
 * Tutorial condition that tests the local player's order board order count against an inclusive
 * range. A negative bound leaves that side open.
 */
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTC_OrderCount : ITutorialCondition
    {
        private readonly int m_min = -1;
        private readonly int m_max = -1;

        private GTC_OrderCount()
        {}

        /// <summary>
        /// Both bounds are stored as given. Pass -1 for a side that should not be checked.
        /// </summary>
        public GTC_OrderCount(int min, int max)
        {
            m_min = min;
            m_max = max;
        }

        public static GTC_PurchasedPlanters CreateWithMin(int min)
        {
            return new GTC_PurchasedPlanters(min, -1);
        }

        public static GTC_PurchasedPlanters CreateWithMax(int max)
        {
            return new GTC_PurchasedPlanters(-1, max);
        }

        public bool Evaluate()
        {
            if(Singleton<PlayerManager>.Instance.LocalPlayer == null)
            {
                return false;
            }

            int currentOrders = Singleton<PlayerManager>.Instance.LocalPlayer.OrderBoard.OrderCount;
            // For example, min -1 and max 2 accepts 0, 1 or 2 orders. If both bounds are negative,
            // this branch still runs and fails for any count of 0 or more.
            if(m_min < 0)
            {
                return (currentOrders <= m_max);
            }

            if(m_max < 0)
            {
                return (currentOrders >= m_min);
            }

            return (currentOrders <= m_max && currentOrders >= m_min);
        }
    }
}
