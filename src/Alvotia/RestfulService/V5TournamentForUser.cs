/*
 * Fetches one user's scores in a tournament with a single GET to
 * leaders/tournaments/{tournament}/scores/{user}, keeping the parsed success flag and the full
 * response text.
 */
using System;
using UnityEngine;
using UniRx;
using SimpleJSON;

namespace Alvotia.RestfulService
{
	[Serializable]
	public class V5TournamentForUserResult{
		public bool success;
		public string rawText;

	}


	public class V5TournamentForUser
	{
		public static IObservable<V5TournamentForUserResult> Do(string tournamentID, string userID)
		{
			RequestData requestData = new RequestData("{}", string.Format("leaders/tournaments/{0}/scores/{1}", tournamentID, userID), RequestType.Get);
			return Request.Do(requestData).Select(r => onResponse(r));	
		}

		static V5TournamentForUserResult onResponse(WWW response)
		{
			V5TournamentForUserResult result = JsonUtility.FromJson<V5TournamentForUserResult>(response.text);
			// Replaces any rawText parsed from the body with the whole response.
			result.rawText = response.text;
			return result;
		}
	}

}
