/*
 * Tutorial condition that counts how many display stands in the catalog the local player has
 * available, then tests that count against an inclusive range whose negative bounds are open. A
 * stand counts if its cost score is zero or less, or if the player's resources hold at least one
 * of its id. The catalog is walked on every call and nothing is cached.
 */
using Alvotia;
using Alvotia.Tutorials;
using System.Collections.Generic;

namespace Beldabex
{
    public class GTC_DisplayStandsPurchased : ITutorialCondition
    {
        private readonly int m_min = -1;
        private readonly int m_max = -1;

        private GTC_DisplayStandsPurchased()
        {}

        public GTC_DisplayStandsPurchased(int min, int max)
        {
            m_min = min;
            m_max = max;
        }

        public static GTC_DisplayStandsPurchased CreateWithMin(int min)
        {
            return new GTC_DisplayStandsPurchased(min, -1);
        }

        public static GTC_DisplayStandsPurchased CreateWithMax(int max)
        {
            return new GTC_DisplayStandsPurchased(-1, max);
        }

        public bool Evaluate()
        {
            if(Singleton<PlayerManager>.Instance.LocalPlayer == null)
            {
                return false;
            }

            Player player = Singleton<PlayerManager>.Instance.LocalPlayer;
            int foundInventoryEntries = 0;
            // Iteration order does not matter here, because only a running total is kept.
            Dictionary<string, DisplayStandEntry>.Enumerator iter = BeldabexResources.DisplayStandCatalog.GetEnumerator();
            while(iter.MoveNext())
            {
                DisplayStandEntry displayStand = iter.Current.Value;
                // Stands with a cost score of 0 or below count without a resource check. Each
                // stand adds at most 1: two free stands plus one paid stand held twice gives 3.
                bool evaluated = (displayStand.CostScore <= 0);
                if(!evaluated)
                {
                    int count = 0;
                    if(player.Resources.TryGetCount(displayStand.ID, out count))
                    {
                        evaluated = (count > 0);
                    }
                }
                if(evaluated)
                {
                    foundInventoryEntries += 1;
                }
            }
            // Both bounds are inclusive. A negative min means only the max is checked.
            if(m_min < 0)
            {
                return (foundInventoryEntries <= m_max);
            }

            if(m_max < 0)
            {
                return (foundInventoryEntries >= m_min);
            }

            return (foundInventoryEntries <= m_max && foundInventoryEntries >= m_min);
        }
    }
}
