/*
 * Tutorial condition that counts harvestable planters on the overworld map, optionally only those
 * growing one flower id, and checks the count against an inclusive min/max range. A negative min
 * or max leaves that side unbounded, and the CreateWithMin and CreateWithMax helpers rely on this
 * by passing -1. A missing scene, controller or map makes the result false regardless of the
 * bounds.
 */
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
	public class GTC_UnharvestedFlowers : ITutorialCondition
	{
		/// <summary>
		/// Null or empty means planters of any flower are counted.
		/// </summary>
		private readonly string m_flowerId;
		private readonly int m_min;
		private readonly int m_max;

		private GTC_UnharvestedFlowers() { }

		public GTC_UnharvestedFlowers(int min, int max)
		{
			m_flowerId = null;
			m_min = min;
			m_max = max;
		}

		public GTC_UnharvestedFlowers(string flowerId, int min, int max)
		{
			m_flowerId = flowerId;
			m_min = min;
			m_max = max;
		}

		public static GTC_UnharvestedFlowers CreateWithMin(int min)
		{
			return new GTC_UnharvestedFlowers(min, -1);
		}

		public static GTC_UnharvestedFlowers CreateWithMax(int max)
		{
			return new GTC_UnharvestedFlowers(-1, max);
		}

		public static GTC_UnharvestedFlowers CreateWithMin(string flowerId, int min)
		{
			return new GTC_UnharvestedFlowers(flowerId, min, -1);
		}

		public static GTC_UnharvestedFlowers CreateWithMax(string flowerId, int max)
		{
			return new GTC_UnharvestedFlowers(flowerId, -1, max);
		}

		public bool Evaluate()
		{
			int unharvestedFlowers = 0;

			if(OverWorldScene.Instance == null)
			{
				return false;
			}
			
			if(OverWorldScene.Instance.OverWorldCtrl == null)
			{
				return false;
			}

			MapCtrl mapCtrl = OverWorldScene.Instance.OverWorldCtrl.MapCtrl;

			if(mapCtrl == null)
			{
				return false;
			}

            //Count the number of unharvested flowers;
            for (int i=0; i<mapCtrl.Entities.Count; i++)
            {
                // Entities that are not a PlanterCtrl are skipped, because the as-cast yields null
                // for them.
                PlanterCtrl planter = mapCtrl.Entities[i] as PlanterCtrl;

                if(planter == null)
                {
                    continue;
                }

                if (!string.IsNullOrEmpty(m_flowerId) && !m_flowerId.Equals(planter.FlowerID))
                {
                    continue;
                }

                if(planter.CanHarvest) 
                {
                    unharvestedFlowers++;
                }
            }
			
			//Check that the count is within bounds
			if(m_min < 0)
			{
				return unharvestedFlowers <= m_max;
			}
			
			if(m_max < 0)
			{
				// Example: CreateWithMin(2) with 7 harvestable planters returns true here.
				return unharvestedFlowers >= m_min;
			}
			
			// Example: min 2 and max 5 with 3 harvestable planters gives true; 6 gives false.
			return unharvestedFlowers <= m_max && unharvestedFlowers >= m_min;
		}
	}
}
