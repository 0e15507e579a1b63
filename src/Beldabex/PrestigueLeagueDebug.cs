/*
 * Debug hook that parses the given text as an integer and adds that amount to the local player's
 * prestige, ignoring the result. Unparsable text adds 0.
 */
using System;
using UnityEngine;
using Alvotia;

namespace Beldabex
{
	public class PrestigueLeagueDebug : MonoBehaviour
	{
		private static Action<TournamentRequestResult> callback;

		public void OnIncrementPrestigeSelected(string text)
		{
			int value = 0;
			int.TryParse(text, out value);

			// Increment the prestige for the user.
			Player player = Singleton<PlayerManager>.Instance.LocalPlayer;
			player.PrestigeLeague.IncrementPrestige(value, (TournamentRequestResult result) => { return; });
		}
	}
}
