/*
 * Sets up the session identity: Do clears ServiceSession.Nonce as soon as it is called, then posts
 * "{}" to users/identify with up to five attempts. onResponse then copies the returned user id,
 * token, nonce and install-id headers, and server time into ServiceSession.
 */
using System;
using UnityEngine;
using UniRx;

using Alvotia.RestfulService;

namespace Alvotia.RestfulService {
public class Identify{

	public static IObservable<IdentifyResult> Do()
	{
		ServiceSession.Nonce = string.Empty;
		var requestData = new RequestData("{}", "users/identify", RequestType.Post);
		return Request.Do(requestData).Retry(5).Select(r => onResponse(r));
	}

	static IdentifyResult onResponse(WWW response)
	{
		IdentifyResult result = JsonUtility.FromJson<IdentifyResult>(response.text);
		ServiceSession.UserID = result.user_id;
		ServiceSession.UserToken = result.user_token;
		ServiceSession.Nonce = response.responseHeaders["mcs-nonce"];
        ServiceSession.ServiceConfigs.InstallID = response.responseHeaders["mcs-install-id"];
        int serverTime = 0;
        // TryParse leaves 0 for a missing or non-numeric timestamp, so "abc" gives LastServerTime
        // 0.
        int.TryParse(result.timestamp, out serverTime);
        ServiceSession.LastServerTime = serverTime;
		return result;
	}

}

}
