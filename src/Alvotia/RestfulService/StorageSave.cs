/*
 * Saves caller-supplied JSON into a user's storage bucket. StorageSave.Do builds a POST body from
 * the session token and user id and allows up to five attempts. onResponse either records the new
 * nonce and server time or returns success=false. V5RequestStorageSave hands that observable to
 * ServiceSession.AddRequest as a V5Request and runs the completion handler before the caller's
 * callback.
 */
using System;
using UnityEngine;
using UniRx;

namespace Alvotia.RestfulService
{
	[Serializable]
	public class StorageSaveResult{
		public bool success;
		public string user_id;
		public string item_name;
		public string timestamp;
	}

	public class StorageSave
	{
		
		static string GenerateEndpoint(string user, string bucket)
		{
			string endpoint = "users/" + user + "/storage/" + bucket;

			return endpoint;
		}

		/// <summary>
		/// json is inserted unquoted as the storage_data value, so it must already be valid JSON;
		/// with token T and id U, {"lvl":3} gives
		/// {"user_token":"T","user_id":"U","storage_data":{"lvl":3}}.
		/// </summary>
		static string GenerateBody(string json)
		{
			string token = ServiceSession.UserToken;
			string user = ServiceSession.UserID;

			string data = "{\"user_token\":\"" + token + "\",\"user_id\":\"" + user + "\",\"storage_data\":" + json + "}";
			return data;
		}

		public static IObservable<StorageSaveResult> Do(string user, string bucket, string json)
		{
			// The body takes its user id from ServiceSession, while the path uses the user
			// argument.
			var requestData = new RequestData(GenerateBody(json), GenerateEndpoint(user, bucket), RequestType.Post);
			return Request.Do(requestData)
                .Retry(5)
                .Select(r => onResponse(r));
		}

		static StorageSaveResult onResponse(WWW response)
		{
			// A response carrying an error string yields success=false and leaves the session
			// nonce unchanged.
			if(string.IsNullOrEmpty(response.error))
            {
                //success	
                ServiceSession.Nonce = response.responseHeaders["mcs-nonce"];
                
    			StorageSaveResult result = JsonUtility.FromJson<StorageSaveResult>(response.text);
                int serverTime = 0;
                int.TryParse(result.timestamp, out serverTime);
                ServiceSession.LastServerTime = serverTime;
                return result;
            }
            else
            {
                //fail
                StorageSaveResult result = new StorageSaveResult();
                result.success = false;
                return result;
            }
			
		}
	}

	public class V5RequestStorageSave : V5Request
	{
        Action<StorageSaveResult> m_successCallback;
        Action<Exception> m_errorCallback;

        public string m_playerID = string.Empty;
		public string m_bucketID = string.Empty;
        public string m_json = string.Empty;
		
		public V5RequestStorageSave(string playerID, string bucketID, string json, Action<StorageSaveResult> successCallback, Action<Exception> errorCallback)
		{
			m_bucketID = bucketID;
			m_playerID = playerID;
			m_json = json;

			m_successCallback = successCallback;
			m_errorCallback = errorCallback;
		}

		/// <summary>
		/// The public fields are read when Execute runs, so edits made before then are what gets
		/// sent; completionHandler is required and is invoked before the caller's success or error
		/// callback.
		/// </summary>
		public override void Execute(System.Action completionHandler)
		{
			if (completionHandler == null)
				throw new ArgumentNullException("completionHandler");

			Action<StorageSaveResult> onSuccess = delegate(StorageSaveResult result) {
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

			ServiceSession.AddRequest<StorageSaveResult>(StorageSave.Do(m_playerID, m_bucketID, m_json), onSuccess, onError);
		}
	}

}
