/*
 * Registers a user in a tournament. V5JoinTournamentWithUser.Do posts the session token and user
 * id to leaders/tournaments/{tournament}/register_user/{user} in a single attempt. onResponse
 * records the new nonce, or returns success=false on an error response.
 * V5RequestJoinTournamentWithUser wraps the call as a V5Request for ServiceSession.AddRequest.
 */
using System;
using UnityEngine;
using UniRx;
using SimpleJSON;

namespace Alvotia.RestfulService
{
	[Serializable]
	public class V5JoinTournamentResult{
		public bool success;
		public string tournament_id;
	}

	public class V5JoinTournamentWithUser
	{
		
		/// <summary>
		/// Protected so derived classes can reuse it; the token is read from ServiceSession when Do
		/// is called, and token T with user U gives {"user_token":"T","user_id":"U"}.
		/// </summary>
		protected static string GenerateBody(string userID)
		{
			string token = ServiceSession.UserToken;

			string data = "{\"user_token\":\"" + token + "\",\"user_id\":\"" + userID + "\"}";
			return data;
		}


		public static IObservable<V5JoinTournamentResult> Do(string tournamentID, string userID)
		{

			RequestData requestData = new RequestData(GenerateBody(userID), string.Format("leaders/tournaments/{0}/register_user/{1}", tournamentID, userID), RequestType.Post);
			return Request.Do(requestData).Select(r => onResponse(r));
		}

		static V5JoinTournamentResult onResponse(WWW response)
		{
			V5JoinTournamentResult result = null;

			// On an error response the nonce is left unchanged and no body is parsed.
			if(string.IsNullOrEmpty(response.error))
			{
				ServiceSession.Nonce = response.responseHeaders["mcs-nonce"];
				result = JsonUtility.FromJson<V5JoinTournamentResult>(response.text);		
			} 
			else 
			{
				result = new V5JoinTournamentResult(){success = false};
			}

			return result;
		}

	}

	public class V5RequestJoinTournamentWithUser : V5Request
	{
        Action<V5JoinTournamentResult> m_successCallback;
        Action<Exception> m_errorCallback;

        public string m_tournamentID = string.Empty;
		public string m_playerID = string.Empty;
		

		public V5RequestJoinTournamentWithUser(string tournamentID, string playerID, Action<V5JoinTournamentResult> successCallback, Action<Exception> errorCallback)
		{
			m_tournamentID = tournamentID;
			m_playerID = playerID;
			
			m_successCallback = successCallback;
			m_errorCallback = errorCallback;
		}

		/// <summary>
		/// Reads m_tournamentID and m_playerID when called; completionHandler is required and runs
		/// before the caller's callback on both paths.
		/// </summary>
		public override void Execute(System.Action completionHandler)
		{
			if (completionHandler == null)
				throw new ArgumentNullException("completionHandler");

			Action<V5JoinTournamentResult> onSuccess = delegate (V5JoinTournamentResult result) {
				if (completionHandler != null)
					completionHandler();

				if (m_successCallback != null)
					m_successCallback(result);
			};

			Action<Exception> onError = delegate (Exception error) {
				if (completionHandler != null)
					completionHandler();

				if (m_errorCallback != null)
					m_errorCallback(error);
			};

			ServiceSession.AddRequest<V5JoinTournamentResult>(V5JoinTournamentWithUser.Do(m_tournamentID, m_playerID), onSuccess, onError);
		}
	}


}
