/*
 * Sends a POST of bank changes for a user and maps the reply to a BankSetResult. On success it
 * saves the server's mcs-nonce header into the session so the next signed request can use it.
 */
using System;

using UniRx;
using UnityEngine;

namespace Alvotia.RestfulService
{
	[Serializable]
	public class BankSetResult
	{
		public bool success = false;
	}

	public class BankSet
	{
	    private static string GenerateEndpoint(string user) 
	    {
	        return "users/" + user + "/bank/";
	    }

	    private static string GenerateBody(string json)
	    {
	        string userToken = ServiceSession.UserToken;
	        string userId = ServiceSession.UserID;

	        // The json argument is inserted raw as the value of changes, so it must already be
	        // valid JSON; the token and id come from the current session.
	        return "{\"user_token\":\"" + userToken + "\",\"user_id\":\"" + userId + "\",\"changes\":" + json + "}";
	    }

	    public static IObservable<BankSetResult> Do(string user, string json)
		{
			var data = new RequestData(GenerateBody(json), GenerateEndpoint(user), RequestType.Post);

			return Request.Do(data)
				.Retry(1)
				.Select(r => onResponse(r));
		}

		private static BankSetResult onResponse(WWW response)
		{
			if (string.IsNullOrEmpty(response.error))
			{
				ServiceSession.Nonce = response.responseHeaders["mcs-nonce"];
				return JsonUtility.FromJson<BankSetResult>(response.text);
			}
			else
			{
				var result = new BankSetResult();
				result.success = false;
				return result;
			}
		}

	}
}
