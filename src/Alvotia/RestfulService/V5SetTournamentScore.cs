/*
 * Posts a player's score to a tournament leaderboard and wraps that call for the request queue. Do
 * builds the body from the session token, player id and score, picks the path, and maps each
 * response through onResponse into a result. V5RequestSetTournamentScore keeps its arguments until
 * Execute, then hands the observable to ServiceSession.AddRequest with delegates that signal
 * completion to the queue first.
 */
using System;
using UnityEngine;
using UniRx;
using SimpleJSON;

namespace Alvotia.RestfulService
{
	[Serializable]
	public class V5SetTournamentScoreResult{
		public bool success;
		public int score;
		public string user_id;
		public string subgame_id;
		public int leaderboard_id;
		/// <summary>
		/// timestamp is an int here, unlike the string timestamps of the other results, and
		/// onResponse does not copy it into LastServerTime.
		/// </summary>
		public int timestamp;
	}

	public class V5SetTournamentScore
	{

		public static IObservable<V5SetTournamentScoreResult> Do(string tournamentID, string playerID, int score)
		{
			
			// The leaderboard segment is fixed to "scores", so tournament t1 and player p9 give
			// the path leaders/t1/scores/p9.
			RequestData requestData = new RequestData(GenerateBody(playerID, score), GenerateURL(tournamentID, "scores", playerID), RequestType.Post);
			// Retry(5) can post the same score more than once.
			return Request.Do(requestData).Retry(5).Select(r => onResponse(r));
		
		}

		static V5SetTournamentScoreResult onResponse(WWW response)
		{
			V5SetTournamentScoreResult result = null;

			// An HTTP error gives success=false and leaves the nonce unchanged.
			if(string.IsNullOrEmpty(response.error))
			{
				// The nonce is stored before the body is parsed, so a body that fails to parse
				// still leaves the new nonce in the session.
				ServiceSession.Nonce = response.responseHeaders["mcs-nonce"];
				result = JsonUtility.FromJson<V5SetTournamentScoreResult>(response.text);		
			} 
			else 
			{
				result = new V5SetTournamentScoreResult(){success = false};
			}

			return result;
		}

		static string GenerateBody(string playerID, int score)
		{
			// JSONClass escapes the values, unlike the hand-built bodies elsewhere.
			var jsonClass = new JSONClass();
			jsonClass["user_token"] = ServiceSession.UserToken;
			jsonClass["user_id"] = playerID;
			// The score is sent as a JSON string, for example 1200 becomes "1200".
			jsonClass["user_score"] = score.ToString();

			string json = jsonClass.ToString();
			return json;			
		}

		static string GenerateURL(string tournamentID, string leaderboardID, string playerID)
		{
			// string.Format inserts each segment as given, with no URL escaping.
			string endpoint = string.Format("leaders/{0}/{1}/{2}", tournamentID, leaderboardID, playerID);

			return endpoint;
		}
	}


	/// <summary>
	/// This queues a score submission; m_leaderboardID is never passed on, and the leaderboard is
	/// always "scores".
	/// </summary>
	public class V5RequestSetTournamentScore : V5Request
	{
		public int m_score = 0;

        Action<V5SetTournamentScoreResult> m_successCallback;
        Action<Exception> m_errorCallback;

        public string m_tournamentID = string.Empty;
		public int m_leaderboardID = -1;
		public string m_playerID = string.Empty;
		

		public V5RequestSetTournamentScore(string tournamentID, string playerID, int score, Action<V5SetTournamentScoreResult> successCallback, Action<Exception> errorCallback)
		{
			m_tournamentID = tournamentID;
			m_playerID = playerID;
			m_score = score;

			m_successCallback = successCallback;
			m_errorCallback = errorCallback;
		}

		public override void Execute(System.Action completionHandler)
		{
			// This throws before any request is built, so a missing handler queues nothing.
			if (completionHandler == null)
				throw new ArgumentNullException("completionHandler");

			Action<V5SetTournamentScoreResult> onSuccess = delegate(V5SetTournamentScoreResult result) {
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

			ServiceSession.AddRequest<V5SetTournamentScoreResult>(V5SetTournamentScore.Do(m_tournamentID, m_playerID, m_score), onSuccess, onError);
		}
	}

}
