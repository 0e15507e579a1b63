/*
 * Tutorial action that calls prepNow on every arrangement in the local player's flower shop data,
 * and does nothing when there is no local player.
 */
using UnityEngine;
using System.Collections.Generic;
using Alvotia.Inventory;

namespace Beldabex
{
	public class GTA_SellArrangements : Alvotia.Tutorials.ITutorialAction
	{
		public GTA_SellArrangements()
		{
		}

		public void Invoke()
		{
			if (PlayerManager.Instance.LocalPlayer != null)
			{
				// The loop runs over a copy, so changes to the shop's collection during prepNow do
				// not shift its indices.
				var arrangements = new List<ArrangementData>(PlayerManager.Instance.LocalPlayer.FlowerShopData.arrangementData);
				for (var i = 0; i < arrangements.Count; ++i)
				{
					arrangements[i].prepNow();
				}
			}
		}
	}
}
