/*
 * Tutorial condition that tests the flower count of the scene's arrangement against a range, where
 * a negative bound leaves that side open. The ArrangementCtrl is found once and cached. When there
 * is no controller or no arrangement, the result is false.
 */
using UnityEngine;

namespace Beldabex
{
	public class GTC_ArrangementFlowerCount : Alvotia.Tutorials.ITutorialCondition
	{
		private ArrangementCtrl m_arrangementCtrl;
		private readonly int m_min = -1;
		private readonly int m_max = -1;

		private GTC_ArrangementFlowerCount() {}
		
		public GTC_ArrangementFlowerCount(int min, int max)
		{
			m_min = min;
			m_max = max;
		}
		
		public static GTC_ArrangementFlowerCount CreateWithMin(int min)
		{
			return new GTC_ArrangementFlowerCount(min, -1);
		}
		
		public static GTC_ArrangementFlowerCount CreateWithMax(int max)
		{
			return new GTC_ArrangementFlowerCount(-1, max);
		}

		public bool Evaluate()
		{
			if (m_arrangementCtrl == null)
			{
				m_arrangementCtrl = Object.FindObjectOfType<ArrangementCtrl>();
			}

			if (m_arrangementCtrl == null)
			{
				return false;
			}

			if (m_arrangementCtrl.arrangement == null)
			{
				return false;
			}
			
			// Example: CreateWithMax(3) sets min to -1, so counts 0 to 3 pass. CreateWithMin(2)
			// sets max to -1, so counts of 2 and above pass. (2, 5) accepts 2 through 5.
			if (m_min < 0)
			{
				return (m_arrangementCtrl.arrangement.GetFlowerCount() <= m_max);
			}
			
			if (m_max < 0)
			{
				return (m_arrangementCtrl.arrangement.GetFlowerCount() >= m_min);
			}
			
			return (m_arrangementCtrl.arrangement.GetFlowerCount() <= m_max &&
					m_arrangementCtrl.arrangement.GetFlowerCount() >= m_min);
		}
	}
}
