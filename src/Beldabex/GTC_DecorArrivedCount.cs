/*
 * Tutorial condition that checks whether the local player's count of arrived flower-shop shipments
 * falls in a range, and can negate the result. A negative bound leaves that side open. The
 * constructors take both bounds, and the CreateWithMin and CreateWithMax factories pass -1 for the
 * side that is not used. Evaluate reads the count fresh on each call and keeps no state between
 * calls.
 */
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTC_DecorArrivedCount : ITutorialCondition
    {
        /// <summary>
        /// When true, the range result is negated. The early false returned when there is no local
        /// player is not negated.
        /// </summary>
        private readonly bool m_invert;
        private readonly int m_min = -1;
        private readonly int m_max = -1;

        private GTC_DecorArrivedCount()
        {}

        public GTC_DecorArrivedCount(int min, int max)
        {
            m_min = min;
            m_max = max;
            m_invert = false;
        }

        public GTC_DecorArrivedCount(int min, int max, bool invert)
        {
            m_min = min;
            m_max = max;
            m_invert = invert;
        }

        public static GTC_DecorArrivedCount CreateWithMin(int min)
        {
            return new GTC_DecorArrivedCount(min, -1);
        }

        public static GTC_DecorArrivedCount CreateWithMin(int min, bool invert)
        {
            return new GTC_DecorArrivedCount(min, -1, invert);
        }

        public static GTC_DecorArrivedCount CreateWithMax(int max)
        {
            return new GTC_DecorArrivedCount(-1, max);
        }

        public static GTC_DecorArrivedCount CreateWithMax(int max, bool invert)
        {
            return new GTC_DecorArrivedCount(-1, max, invert);
        }

        public bool Evaluate()
        {
            if(Singleton<PlayerManager>.Instance.LocalPlayer == null)
            {
                return false;
            }

            Player player = Singleton<PlayerManager>.Instance.LocalPlayer;
            int arrivedCount = Singleton<PlayerManager>.Instance.LocalPlayer.FlowerShopData.GetArrivedShipmentCount();
            bool evaluates = false;
            // Both bounds are inclusive, so min -1 and max 3 accepts counts 0 to 3. If both bounds
            // are negative, this branch still runs and tests count <= max, which fails for any
            // count of 0 or more.
            if(m_min < 0)
            {
                evaluates = (arrivedCount <= m_max);
            }
            else if(m_max < 0)
            {
                evaluates = (arrivedCount >= m_min);
            }
            else
            {
                evaluates = (arrivedCount <= m_max && arrivedCount >= m_min);
            }
            // XOR with m_invert. A count of 5 against min 3 passes, and invert turns that into
            // false.
            return (m_invert ^ evaluates);
        }
    }
}
