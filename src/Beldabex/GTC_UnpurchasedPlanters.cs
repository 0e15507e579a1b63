using System.Collections.Generic;
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
	/// <summary>
	/// Sums, over catalog entries, how far the player's count is below its max, then checks that
	/// total against inclusive bounds where a negative bound means unbounded.
	/// </summary>
	public class GTC_UnpurchasedPlanters : ITutorialCondition
	{
		private readonly string m_planterId;
		private readonly MapEntityEntry[] m_allMapEntities;
		private readonly int m_min = -1;
		private readonly int m_max = -1;
		
		private GTC_UnpurchasedPlanters() { }
		
		public GTC_UnpurchasedPlanters(string planterId, int min, int max)
		{
			m_planterId = planterId;
			m_min = min;
			m_max = max;

			// The catalog is copied once at construction, so entries added to it later are not
			// counted.
			m_allMapEntities = new MapEntityEntry[BeldabexResources.MapEntityCatalog.Count];
			BeldabexResources.MapEntityCatalog.Values.CopyTo(m_allMapEntities, 0);
		}

		public GTC_UnpurchasedPlanters(int min, int max)
		{
			m_planterId = null;
			m_min = min;
			m_max = max;

			m_allMapEntities = new MapEntityEntry[BeldabexResources.MapEntityCatalog.Count];
			BeldabexResources.MapEntityCatalog.Values.CopyTo(m_allMapEntities, 0);
		}

		public static GTC_UnpurchasedPlanters CreateWithMin(string planterId, int min)
		{
			return new GTC_UnpurchasedPlanters(planterId, min, -1);
		}
		
		/// <summary>
		/// The first argument is used as a planter id, not a flower id.
		/// </summary>
		public static GTC_UnpurchasedPlanters CreateWithMax(string flowerId, int max)
		{
			return new GTC_UnpurchasedPlanters(flowerId, -1, max);
		}
		
		public static GTC_UnpurchasedPlanters CreateWithMin(int min)
		{
			return new GTC_UnpurchasedPlanters(min, -1);
		}
		
		public static GTC_UnpurchasedPlanters CreateWithMax(int max)
		{
			return new GTC_UnpurchasedPlanters(-1, max);
		}
		
		public bool Evaluate()
		{
			if(PlayerManager.Instance == null)
			{
				return false;
			}
			
			if(PlayerManager.Instance.LocalPlayer == null)
			{
				return false;
			}
			
			int count = 0;
			for(int i=0; i<m_allMapEntities.Length; i++)
			{
				//Skip this iteration if we are looking for a specific planter id and this is not it
				if(!string.IsNullOrEmpty(m_planterId) && !m_planterId.Equals(m_allMapEntities[i].ID))
				{
					continue;
				}
				
				int max = 0;
				
				//Try to lookup the max holding capacity for this type of planter
				if(PlayerManager.Instance.LocalPlayer.Resources.TryGetMax(m_allMapEntities[i].ID, out max))
				{
					//Get the current holding capacity for this type of planter
					int currentCount = 0;
					PlayerManager.Instance.LocalPlayer.Resources.TryGetCount(m_allMapEntities[i].ID, out currentCount);
					
					//Add the unpurchased count
					if(currentCount < max)
					{
						count += max - currentCount;
					}
				}
			}
			
			//Check that the count is within bounds
			if(m_min < 0)
			{
				return count <= m_max;
			}
			
			if(m_max < 0)
			{
				return count >= m_min;
			}
			
			return count <= m_max && count >= m_min;
		}
	}
}
