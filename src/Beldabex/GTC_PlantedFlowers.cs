/*
 * Tutorial condition that counts planters on the overworld map whose CanPlant is false, optionally
 * only those whose flower id matches, and tests the count against an inclusive range whose
 * negative bounds are open. It walks the map controller's entity list on every call. A missing
 * scene, overworld controller or map returns false.
 */
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTC_PlantedFlowers : ITutorialCondition
    {
        /// <summary>
        /// A null or empty value counts every planter, whatever its flower id.
        /// </summary>
        private readonly string m_flowerId;
        private readonly int m_min;
        private readonly int m_max;

        private GTC_PlantedFlowers()
        {}

        public GTC_PlantedFlowers(int min, int max)
        {
            m_flowerId = null;
            m_min = min;
            m_max = max;
        }

        public GTC_PlantedFlowers(string flowerId, int min, int max)
        {
            m_flowerId = flowerId;
            m_min = min;
            m_max = max;
        }

        public static GTC_PlantedFlowers CreateWithMin(int min)
        {
            return new GTC_PlantedFlowers(min, -1);
        }

        public static GTC_PlantedFlowers CreateWithMax(int max)
        {
            return new GTC_PlantedFlowers(-1, max);
        }

        public static GTC_PlantedFlowers CreateWithMin(string flowerId, int min)
        {
            return new GTC_PlantedFlowers(flowerId, min, -1);
        }

        public static GTC_PlantedFlowers CreateWithMax(string flowerId, int max)
        {
            return new GTC_PlantedFlowers(flowerId, -1, max);
        }

        public bool Evaluate()
        {
            int flowerCount = 0;
            if(OverWorldScene.Instance == null)
            {
                return false;
            }

            if(OverWorldScene.Instance.OverWorldCtrl == null)
            {
                return false;
            }

            MapCtrl map = OverWorldScene.Instance.OverWorldCtrl.MapCtrl;
            if(map == null)
            {
                return false;
            }

            for(int i = 0; i < map.Entities.Count; ++i)
            {
                // Entities that are not a PlanterCtrl are skipped.
                PlanterCtrl planter = map.Entities[i] as PlanterCtrl;
                if(planter == null)
                {
                    continue;
                }
                if(string.IsNullOrEmpty(m_flowerId) || m_flowerId.Equals(planter.FlowerID))
                {
                    // A planter counts only when CanPlant is false. For example, three planters of
                    // which two have CanPlant false give flowerCount 2 when no flower id is set.
                    if(!planter.CanPlant)
                    {
                        flowerCount++;
                    }
                }
            }

            // Both bounds are inclusive. For example, CreateWithMin(1) gives max -1, so the test
            // becomes flowerCount >= 1.
            if(m_min < 0)
            {
                return (flowerCount <= m_max);
            }

            if(m_max < 0)
            {
                return (flowerCount >= m_min);
            }

            return (flowerCount <= m_max && flowerCount >= m_min);
        }
    }
}
