/*
 * Tutorial condition that sums the local player's resource counts over map entity ids and tests
 * the sum against an inclusive range whose negative bounds are open. It uses either every entry of
 * the map entity catalog or only one id. The catalog's values are copied into an array when the
 * condition is constructed, so entries added to the catalog later are not seen. Evaluate reads the
 * player's resources on every call.
 */
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTC_PurchasedPlanters : ITutorialCondition
    {
        private readonly string m_planterId;
        /// <summary>
        /// Each public constructor fills this array with the catalog's values, and Evaluate
        /// iterates over it.
        /// </summary>
        private readonly MapEntityEntry[] m_allMapEntities;
        private readonly int m_min = -1;
        private readonly int m_max = -1;

        private GTC_PurchasedPlanters()
        {}

        public GTC_PurchasedPlanters(string planterId, int min, int max)
        {
            m_planterId = planterId;
            m_min = min;
            m_max = max;
            // The array is sized from Count just before CopyTo, so the copy fills it exactly.
            m_allMapEntities = new MapEntityEntry[BeldabexResources.MapEntityCatalog.Count];
            BeldabexResources.MapEntityCatalog.Values.CopyTo(m_allMapEntities, 0);
        }

        public GTC_PurchasedPlanters(int min, int max)
        {
            m_planterId = null;
            m_min = min;
            m_max = max;
            m_allMapEntities = new MapEntityEntry[BeldabexResources.MapEntityCatalog.Count];
            BeldabexResources.MapEntityCatalog.Values.CopyTo(m_allMapEntities, 0);
        }

        public static GTC_PurchasedPlanters CreateWithMin(string planterId, int min)
        {
            return new GTC_PurchasedPlanters(planterId, min, -1);
        }

        public static GTC_PurchasedPlanters CreateWithMax(string planterId, int max)
        {
            return new GTC_PurchasedPlanters(planterId, -1, max);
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
            if(Singleton<PlayerManager>.Instance == null)
            {
                return false;
            }

            if(Singleton<PlayerManager>.Instance.LocalPlayer == null)
            {
                return false;
            }

            int planterCount = 0;
            for(int i = 0; i < m_allMapEntities.Length; ++i)
            {
                // With a planter id set, only entries with exactly that id contribute. The whole
                // array is still scanned.
                if(string.IsNullOrEmpty(m_planterId) || m_planterId.Equals(m_allMapEntities[i].ID))
                {
                    int tempCount = 0;
                    // Ids the player has no record of add nothing. With no id set, holding 2 of
                    // one entry and 1 of another gives planterCount 3.
                    if(Singleton<PlayerManager>.Instance.LocalPlayer.Resources.TryGetCount(m_allMapEntities[i].ID, out tempCount))
                    {
                        planterCount += tempCount;
                    }
                }
            }

            // Both bounds are inclusive. A negative min means only the max is checked.
            if(m_min < 0)
            {
                return (planterCount <= m_max);
            }

            if(m_max < 0)
            {
                return (planterCount >= m_min);
            }
            return (planterCount <= m_max && planterCount >= m_min);
        }
    }
}
