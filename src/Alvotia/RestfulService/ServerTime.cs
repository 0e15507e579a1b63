/*
 * Fetches the server clock from the ts endpoint with up to three attempts, converts the timestamp
 * string to seconds and records it as ServiceSession.LastServerTime.
 */
using UnityEngine;
using UniRx;
using Alvotia.RestfulService;
using System;

namespace Alvotia.RestfulService
{
	[Serializable]
	public class ServerTimeResult{
	    public string timestamp;
        public int seconds;
	    
    }

	public class ServerTime{

		public static IObservable<ServerTimeResult> Do()
		{
			RequestData requestData = new RequestData(string.Empty, "ts", RequestType.Get);
			return Request.Do(requestData).Retry(3).Select(r => onResponse(r));
		}

		static ServerTimeResult onResponse(WWW response)
		{
			ServerTimeResult result = JsonUtility.FromJson<ServerTimeResult>(response.text);
			// int.Parse throws on a null or non-numeric timestamp, and because Retry sits before
			// Select that error is not retried.
			result.seconds = int.Parse(result.timestamp);
            ServiceSession.LastServerTime = result.seconds;
			return result;
		}

	}

}
