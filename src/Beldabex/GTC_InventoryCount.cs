/*
 * Tutorial condition that reads how many of an item id the local player holds and tests that
 * number against an inclusive range. A negative bound leaves that side open. The count comes from
 * the first store that contains the id, checked in the order resources, greenhouse, decor
 * inventory. Counts are not summed across stores.
 */
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTC_InventoryCount : ITutorialCondition
    {
        private readonly string m_id;
        private readonly int m_min;
        private readonly int m_max;

        private GTC_InventoryCount()
        {}

        public GTC_InventoryCount(string id, int min, int max)
        {
            m_id = id;
            m_min = min;
            m_max = max;
        }

        public static GTC_InventoryCount CreateWithMin(string id, int min)
        {
            return new GTC_InventoryCount(id, min, -1);
        }

        public static GTC_InventoryCount CreateWithMax(string id, int max)
        {
            return new GTC_InventoryCount(id, -1, max);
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

            Player player = Singleton<PlayerManager>.Instance.LocalPlayer;
            int count = 0;
            // Only the first matching store is read: an id held as 2 in resources and 5 in the
            // greenhouse gives count 2. An id found in no store leaves count at 0.
            if(player.Resources.Contains(m_id))
            {
                count = player.Resources.GetCount(m_id);
            }
            else if(player.Greenhouse.Contains(m_id))
            {
                count = player.Greenhouse.GetCount(m_id);
            }
            else if(player.DecorInventory.Contains(m_id))
            {
                count = player.DecorInventory.GetCount(m_id);
            }

            // For example, CreateWithMin(id, 1) gives max -1 and reduces to count >= 1.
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
