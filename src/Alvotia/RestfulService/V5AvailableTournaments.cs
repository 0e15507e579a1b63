/*
 * Lists tournaments with a single GET to leaders/tournaments and returns the response body
 * unparsed in rawText, leaving interpretation to the caller.
 */
using System;
using UnityEngine;
using UniRx;
using SimpleJSON;

namespace Alvotia.RestfulService
{
	[Serializable]
	public class V5AvailableTournamentsResult{
		public string rawText;

	}

	public class V5AvailableTournaments
	{
		//GET{URL}/{leaders}/tournaments

		public static IObservable<V5AvailableTournamentsResult> Do()
		{
			RequestData requestData = new RequestData("{}", "leaders/tournaments", RequestType.Get);
			return Request.Do(requestData).Select(r => onResponse(r));	
		}

		static V5AvailableTournamentsResult onResponse(WWW response)
		{
			V5AvailableTournamentsResult result = new V5AvailableTournamentsResult();
			result.rawText = response.text;
			return result;
		}

	}

}
