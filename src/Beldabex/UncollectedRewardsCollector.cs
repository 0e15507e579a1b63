/*
 * Collects banked experience and prestige for the local player once after the scene starts. The
 * Start coroutine waits for HUDScene to exist and then for m_delay seconds. It discards prestige
 * the player lacks the league certificate for, picks origins for the reward animations, and
 * credits the amounts. It then zeroes the banked values and flags GameState and Profile as
 * changed.
 */
using Alvotia;
using System.Collections;
using UnityEngine;

namespace Beldabex
{
	public class UncollectedRewardsCollector : MonoBehaviour
	{
		[SerializeField]
		private bool m_allowDebug;
		/// <summary>
		/// Logging needs both a development build and the serialized toggle.
		/// </summary>
		public bool AllowDebug { get { return Debug.isDebugBuild && m_allowDebug; } }
		[SerializeField]
		private GameObject CenterOrigin;
		[SerializeField]
		private GameObject LeftOrigin;
		[SerializeField]
		private GameObject RightOrigin;
		[SerializeField]
		private float m_delay = 1.0f;

		private IEnumerator Start()
		{
			if (AllowDebug)
				Debug.Log("UncollectedRewardsCollector.Start -- Waiting for HUDScene...");
			while (HUDScene.Instance == null)
				yield return null;
			if (AllowDebug)
				Debug.LogFormat("UncollectedRewardsCollector.Start -- Waiting {0} seconds before collecting XP and prestige...", m_delay);
			yield return new WaitForSeconds(m_delay);

			var player = PlayerManager.Instance.CurrentPlayer;
			// Nothing is collected when the current player is not the local one.
			if (!player.isLocal)
				yield break;

			if (player.FlowerShopData.UncollectedPrestige > 0 && !player.HasCertificate("prestige_league_cert"))
			{
				if (AllowDebug)
					Debug.Log(string.Format("UncollectedRewardsCollector -- UNCOLLECTED PRESTIGE DISCARDED because the player does not have the {1}: {0} PRESTIGE", player.FlowerShopData.UncollectedPrestige, "prestige_league_cert"));
				player.FlowerShopData.UncollectedPrestige = 0;
			}

			if (AllowDebug)
				Debug.LogFormat("UncollectedRewardsCollector -- Now collecting {0} XP and {1} prestige.", player.FlowerShopData.UncollectedExperience, player.FlowerShopData.UncollectedPrestige);

			GameObject xpOrigin = null;
			GameObject prestigeOrigin = null;
			// With both rewards, XP starts at the left origin and prestige at the right, and a
			// single reward starts at the center. With neither, the coroutine ends without
			// flagging anything.
			if (player.FlowerShopData.UncollectedExperience > 0)
			{
				if (player.FlowerShopData.UncollectedPrestige > 0)
				{
					xpOrigin = LeftOrigin;
					prestigeOrigin = RightOrigin;
				}
				else
				{
					xpOrigin = CenterOrigin;
				}
			}
			else if (player.FlowerShopData.UncollectedPrestige > 0)
			{
				prestigeOrigin = CenterOrigin;
			}
			else
			{
				yield break;
			}

			if (player.FlowerShopData.UncollectedPrestige > 0)
			{
				if (AllowDebug)
					Debug.Log(string.Format("UncollectedRewardsCollector -- UNCOLLECTED PRESTIGE COLLECTED: {0} PRESTIGE", player.FlowerShopData.UncollectedPrestige));
				// Prestige goes to both the prestige resource and the league total. The banked
				// value is then zeroed so it is not credited again.
				player.Resources.IncrementCount("prestige", player.FlowerShopData.UncollectedPrestige, prestigeOrigin, true, -1);
				player.PrestigeLeague.IncrementPrestige(player.FlowerShopData.UncollectedPrestige, null);
				player.FlowerShopData.UncollectedPrestige = 0;
			}

			if (player.FlowerShopData.UncollectedExperience > 0)
			{
				if (AllowDebug)
					Debug.Log(string.Format("UncollectedRewardsCollector -- UNCOLLECTED XP COLLECTED: {0} XP", player.FlowerShopData.UncollectedExperience));
				player.Experience.IncrementExperience(player.FlowerShopData.UncollectedExperience, xpOrigin);
				player.FlowerShopData.UncollectedExperience = 0;
			}

			player.MarkComponentDirty(Player.PlayerComponent.GameState);
			player.MarkComponentDirty(Player.PlayerComponent.Profile);
		}
	}
}
