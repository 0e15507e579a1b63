/*
 * Reads one player's score on a tournament leaderboard with a single GET and parses it with
 * JsonUtility.
 */
using System;
using SimpleJSON;
using UnityEngine;
using UniRx;

namespace Alvotia.RestfulService
{
	[Serializable]
	public class V5GetTournamentScoreResult{
		public bool success;
		public int score;
		public string user_id;
		public int timestamp;

	}



	public class V5GetTournamentScore
	{

		public static IObservable<V5GetTournamentScoreResult> Do(string tournamentID, string playerID)
		{
			
			RequestData requestData = new RequestData("{}", GenerateURL(tournamentID, "scores", playerID), RequestType.Get);
			return Request.Do(requestData).Select(r => onResponse(r));
		
		}

		static V5GetTournamentScoreResult onResponse(WWW response)
		{
			V5GetTournamentScoreResult result = JsonUtility.FromJson<V5GetTournamentScoreResult>(response.text);
			// Logs the result object itself, so the console shows its ToString rather than its
			// fields.
			Debug.Log(result);
			return result;
		}

		
		/// <summary>
		/// Tournament "t1", leaderboard "scores" and player "p9" give leaders/t1/scores/p9.
		/// </summary>
		static string GenerateURL(string tournamentID, string leaderboardID, string playerID)
		{
			string endpoint = string.Format("leaders/{0}/{1}/{2}", tournamentID, leaderboardID, playerID);

			return endpoint;
		}
	}

}
