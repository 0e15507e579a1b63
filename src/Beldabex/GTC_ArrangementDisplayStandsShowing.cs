/*
 * Tutorial condition that is true when the flower shop's current state is a
 * ShowDisplayStandsFlowerShopState, flipped by m_invert. With no scene instance or no flower shop,
 * the uninverted result is false, so an inverted condition returns true.
 */
using UnityEngine;

namespace Beldabex
{
	public class GTC_ArrangementDisplayStandsShowing : Alvotia.Tutorials.ITutorialCondition
	{
		private readonly bool m_invert;

		public GTC_ArrangementDisplayStandsShowing()
		{
			m_invert = false;
		}

		public GTC_ArrangementDisplayStandsShowing(bool invert)
		{
			m_invert = invert;
		}
		
		public bool Evaluate()
		{
			if (FlowerShopScene.Instance == null)
			{
				return m_invert ^ false;
			}

			if (FlowerShopScene.Instance.FlowerShop == null)
			{
				return m_invert ^ false;
			}
			
			return m_invert ^ (FlowerShopScene.Instance.FlowerShop.CurrentState is ShowDisplayStandsFlowerShopState);
		}
	}
}
