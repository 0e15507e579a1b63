/*
 * Issues a GET to leaders/tournaments with up to five attempts, parses the reply as IdentifyResult
 * and logs it, without storing anything in ServiceSession.
 */
using System;
using UnityEngine;
using UniRx;
using SimpleJSON;

namespace Alvotia.RestfulService
{
	[Serializable]
	public class V5TournamentScoresResult{
		public bool success;
		public string user_token;
		public string user_id;
		public string timestamp;
	}

	public class V5TournamentScores
	{
		public static IObservable<IdentifyResult> Do()
		{
			var requestData = new RequestData("{}", "leaders/tournaments", RequestType.Get);
			return Request.Do(requestData).Retry(5).Select(r => onResponse(r));
		}

		static IdentifyResult onResponse(WWW response)
		{
			IdentifyResult result = JsonUtility.FromJson<IdentifyResult>(response.text);
			Debug.Log(result);
			return result;
		}

	}

}
