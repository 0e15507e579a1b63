/*
 * Tutorial condition that checks whether the local player's decor inventory holds a count of one
 * item id inside an inclusive range. A negative bound leaves that side open. There is no invert
 * option, and a missing manager or local player makes Evaluate return false.
 */
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTC_DecorInventoryCount : ITutorialCondition
    {
        private readonly string m_id;
        private readonly int m_min = -1;
        private readonly int m_max = -1;

        private GTC_DecorInventoryCount()
        {}

        public GTC_DecorInventoryCount(string id, int min, int max)
        {
            m_id = id;
            m_min = min;
            m_max = max;
        }

        public static GTC_DecorInventoryCount CreateWithMin(string id, int min)
        {
            return new GTC_DecorInventoryCount(id, min, -1);
        }

        public static GTC_DecorInventoryCount CreateWithMax(string id, int max)
        {
            return new GTC_DecorInventoryCount(id, -1, max);
        }

        public bool Evaluate()
        {
            if(Singleton<PlayerManager>.Instance == null)
            {
                return false;
            }

            if(Singleton<PlayerManager>.Instance.LocalPlayer == null)
            {
                return false;
            }

            int count = 0;
            // The boolean returned by TryGetCount is discarded, so the range test uses whatever
            // value it writes to count.
            Singleton<PlayerManager>.Instance.LocalPlayer.DecorInventory.TryGetCount(m_id, out count);
            // For example, CreateWithMax(id, 0) gives min -1, so only a count of 0 or less passes.
            if(m_min < 0)
            {
                return (count <= m_max);
            }

            if(m_max < 0)
            {
                return (count >= m_min);
            }

            return (count <= m_max && count >= m_min);
        }
    }
}
