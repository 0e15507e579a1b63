/*
 * Sends XP changes for a user. XPSet.Do posts the session token and id with the caller's changes
 * JSON to users/{user}/XP/. onResponse records the new nonce, or returns success=false on an error
 * response. V5RequestXPSet wraps the call as a V5Request for ServiceSession.AddRequest and invokes
 * the completion handler before the caller's callback.
 */
using System;
using UnityEngine;
using UniRx;



namespace Alvotia.RestfulService
{
	[Serializable]
	public class XPSetResult{
        public bool success;

	}

	public class XPSet
	{
        /// <summary>
        /// Keeps the trailing slash, so user "u1" gives users/u1/XP/.
        /// </summary>
        static string GenerateEndpoint(string user)
        {
            string endpoint = "users/" + user + "/XP/";

            return endpoint;
        }

		/// <summary>
		/// json becomes the unquoted changes value, so it must be valid JSON; the id and token come
		/// from ServiceSession, and [1,2] gives {"user_token":"T","user_id":"U","changes":[1,2]}.
		/// </summary>
		static string GenerateBody(string json)
		{
			string token = ServiceSession.UserToken;
			string user = ServiceSession.UserID;

			string data = "{\"user_token\":\"" + token + "\",\"user_id\":\"" + user + "\",\"changes\":"+json+"}";
			return data;
		}

		public static IObservable<XPSetResult> Do(string user, string json)
		{
			var requestData = new RequestData(GenerateBody(json), GenerateEndpoint(user), RequestType.Post);
			// Retry(1) subscribes once, so the XP changes are sent a single time.
			return Request.Do(requestData)
                .Retry(1)
                .Select(r => onResponse(r));
		}

		static XPSetResult onResponse(WWW response)
		{
			// An error response leaves the nonce unchanged and reports success=false instead of
			// parsing the body.
			if(string.IsNullOrEmpty(response.error))
            {
                //success	
                ServiceSession.Nonce = response.responseHeaders["mcs-nonce"];
                
    			XPSetResult result = JsonUtility.FromJson<XPSetResult>(response.text);
                return result;
            }
            else
            {
                //fail
                XPSetResult result = new XPSetResult();
                result.success = false;
                return result;
            }
			
		}
	}



	public class V5RequestXPSet : V5Request
	{
        Action<XPSetResult> m_successCallback;
        Action<Exception> m_errorCallback;

        public string m_playerID = string.Empty;
        public string m_json = string.Empty;
		
		public V5RequestXPSet(string playerID, string json, Action<XPSetResult> successCallback, Action<Exception> errorCallback)
		{
			
			m_playerID = playerID;
			m_json = json;

			m_successCallback = successCallback;
			m_errorCallback = errorCallback;
		}

		/// <summary>
		/// Reads m_playerID and m_json when called, so earlier edits to these public fields take
		/// effect; completionHandler is required.
		/// </summary>
		public override void Execute(System.Action completionHandler)
		{
			if (completionHandler == null)
				throw new ArgumentNullException("completionHandler");

			Action<XPSetResult> onSuccess = delegate(XPSetResult result) {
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

			ServiceSession.AddRequest<XPSetResult>(XPSet.Do(m_playerID, m_json), onSuccess, onError);
		}
	}

}
