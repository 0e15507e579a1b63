/*
 * Ends the current session. V5Logout.Do clears the nonce and posts the session token with the
 * given user id, allowing up to five attempts. On success, onResponse empties the stored user id
 * and token and records the new nonce, install id and server time. V5RequestLogout wraps the call
 * as a V5Request for ServiceSession.AddRequest.
 */
using System;
using UnityEngine;
using UniRx;

namespace Alvotia.RestfulService
{
	[Serializable]
	public class V5LogoutResult{
		public bool success;
		public string user_id;
		public string timestamp;
	}

	public class V5Logout
	{

		/// <summary>
		/// The token is read when Do builds the body, before onResponse empties it; token T with
		/// user U gives {"user_token":"T","user_id":"U"}.
		/// </summary>
		static string GenerateBody(string userId)
		{
			string user_token = ServiceSession.UserToken;
            string data = "{" 
                + "\"user_token\":\"" + user_token + "\""
                + ",\"user_id\":\"" + userId + "\"" 
                    + "}";

            return data;
		}

		public static IObservable<V5LogoutResult> Do(string userId)
		{
            ServiceSession.Nonce = string.Empty;
			var requestData = new RequestData(GenerateBody(userId), "users/logout", RequestType.Post);
			return Request.Do(requestData).Retry(5).Select(r => onResponse(r));
		}

		static V5LogoutResult onResponse(WWW response)
		{
			V5LogoutResult result = JsonUtility.FromJson<V5LogoutResult>(response.text);

            // On success=false the user id and token are kept, and the nonce stays empty from Do.
            if(result.success)
            {
                ServiceSession.UserID = string.Empty;
                ServiceSession.UserToken = string.Empty;
                ServiceSession.Nonce = response.responseHeaders["mcs-nonce"];
                ServiceSession.ServiceConfigs.InstallID = response.responseHeaders["mcs-install-id"];
                int serverTime = 0;
                int.TryParse(result.timestamp, out serverTime);
                ServiceSession.LastServerTime = serverTime;
            }
			return result;
		}
	}

	public class V5RequestLogout: V5Request
	{
		string m_facebookToken;
        string m_userId;
        bool m_forceOverwrite;

        Action<V5LogoutResult> m_successCallback;
        Action<Exception> m_errorCallback;

		public V5RequestLogout(string userId, Action<V5LogoutResult> successCallback, Action<Exception> errorCallback)
		{
            m_userId = userId;
            m_successCallback = successCallback;
            m_errorCallback = errorCallback;
		}

		/// <summary>
		/// Passes m_userId to V5Logout.Do; completionHandler is required and runs before the
		/// caller's callback on both paths.
		/// </summary>
		public override void Execute(System.Action completionHandler)
		{
			if (completionHandler == null)
				throw new ArgumentNullException("completionHandler");

			Action<V5LogoutResult> onSuccess = delegate(V5LogoutResult result) {
                if (completionHandler != null)
                    completionHandler();

                if (m_successCallback != null)
                    m_successCallback(result);
            };

			Action<Exception> onError = delegate(Exception error) {
                if (completionHandler != null)
                    completionHandler();

                if (m_errorCallback != null)
                    m_errorCallback(error);
            };

			ServiceSession.AddRequest<V5LogoutResult>(V5Logout.Do(m_userId), onSuccess, onError);
		}
	}
}
