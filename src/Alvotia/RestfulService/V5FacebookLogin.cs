/*
 * Logs in with a Facebook token. V5FacebookLogin.Do clears the nonce and posts the token together
 * with the session's user token. onResponse stores the new user id, token, nonce, install id and
 * server time only when success is true. V5RequestFacebookLogin wraps the call as a V5Request for
 * ServiceSession.AddRequest.
 */
using System;
using UnityEngine;
using UniRx;

namespace Alvotia.RestfulService
{
	[Serializable]
	public class V5FacebookLoginResult{
		public bool success;
		public string user_token;
		public string user_id;
		public string timestamp;
	}

	public class V5FacebookLogin
	{

		/// <summary>
		/// force_overwrite appears only when true; with session token T, user U, token F and false
		/// the body is {"user_token":"T","user_id":"U","token":"F"}.
		/// </summary>
		static string GenerateBody(string facebookToken, string userId, bool forceOverwrite = false)
		{
			string user_token = ServiceSession.UserToken;
            string data = "{"
                + "\"user_token\":\"" + user_token + "\""
                + ",\"user_id\":\"" + userId + "\""
                        + ",\"token\":\"" + facebookToken + "\""
                        + (forceOverwrite ? ",\"force_overwrite\":true" : string.Empty)
                    + "}";

            return data;
		}

		public static IObservable<V5FacebookLoginResult> Do(string facebookToken, string userId, bool forceOverwrite = false)
		{
            // This runs when Do is called, not when the observable is subscribed.
            ServiceSession.Nonce = string.Empty;

			var requestData = new RequestData(GenerateBody(facebookToken, userId, forceOverwrite), "users/login/facebook", RequestType.Post);
			// Retry(1) allows one attempt.
			return Request.Do(requestData).Retry(1).Select(r => onResponse(r));
		}

		static V5FacebookLoginResult onResponse(WWW response)
		{
			V5FacebookLoginResult result = JsonUtility.FromJson<V5FacebookLoginResult>(response.text);
            
			// When success is false the session is left as it was, except that Nonce stays empty
			// from Do.
			if(result.success) 
            {
    			ServiceSession.UserID = result.user_id;
    			ServiceSession.UserToken = result.user_token;
    			ServiceSession.Nonce = response.responseHeaders["mcs-nonce"];
                ServiceSession.ServiceConfigs.InstallID = response.responseHeaders["mcs-install-id"];
                int serverTime = 0;
                int.TryParse(result.timestamp, out serverTime);
                ServiceSession.LastServerTime = serverTime;
            }

			return result;
		}

	}

	public class V5RequestFacebookLogin : V5Request
	{
		/// <summary>
		/// These are captured at construction and passed to V5FacebookLogin.Do when Execute runs.
		/// </summary>
		string m_facebookToken;
        string m_userId;
        bool m_forceOverwrite;

        Action<V5FacebookLoginResult> m_successCallback;
        Action<Exception> m_errorCallback;

		public V5RequestFacebookLogin(string facebookToken, string userId, bool forceOverwrite, Action<V5FacebookLoginResult> successCallback, Action<Exception> errorCallback)
		{
			m_facebookToken = facebookToken;
            m_userId = userId;
            m_forceOverwrite = forceOverwrite;

            m_successCallback = successCallback;
            m_errorCallback = errorCallback;
		}

		/// <summary>
		/// completionHandler is required and is invoked before the caller's callback on both
		/// success and error.
		/// </summary>
		public override void Execute(System.Action completionHandler)
		{
			if (completionHandler == null)
				throw new ArgumentNullException("completionHandler");

			Action<V5FacebookLoginResult> onSuccess = delegate(V5FacebookLoginResult result) {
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

			ServiceSession.AddRequest<V5FacebookLoginResult>(V5FacebookLogin.Do(m_facebookToken, m_userId, m_forceOverwrite), onSuccess, onError);
		}
	}
}
