/*
 * Tutorial action that sets the prep time of the arrangement held by the first FlowerShopCtrl
 * found in the scene to a fixed value, or does nothing if no such controller exists.
 */
using UnityEngine;

namespace Beldabex
{
	public class GTA_SetArrangementPrepTime : Alvotia.Tutorials.ITutorialAction
	{
		private readonly float m_prepTime;

		private GTA_SetArrangementPrepTime() {}

		public GTA_SetArrangementPrepTime(float prepTime)
		{
			m_prepTime = prepTime;
		}

		public void Invoke()
		{
			var flowerShopCtrl = Object.FindObjectOfType<FlowerShopCtrl>();
			if (flowerShopCtrl != null)
			{
				flowerShopCtrl.arrangementCtrl.arrangement.prepTime = m_prepTime;
			}
		}
	}
}
