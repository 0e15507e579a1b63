/*
 * Implements the tournament strategy for the V5 servers. Each public method first rejects a null
 * callback, then wraps that callback in success and error lambdas and hands a request to either
 * ServiceSession or V5RequestQueue. Success lambdas turn the typed server result into a
 * TournamentRequestResult plus domain data, using the protected SimpleJSON deserializers for raw
 * text. Error lambdas report failure either as a null pair or as a result with status 400 and the
 * exception message, so callers must handle both shapes.
 */
using System;
using Alvotia;
using UnityEngine;
using System.Diagnostics;
using Alvotia.RestfulService;
using System.Collections.Generic;

using SimpleJSON;
using Alvotia.Parsing;

namespace Beldabex
{
/// <summary>
/// Strategy used for interacting with the V5 tournament servers.
/// </summary>
public class V5TournamentStrategy : ITournamentStrategy
{
	/// <summary>
	/// On success, the raw response text is parsed into an array and paired with a
	/// default-constructed TournamentRequestResult. The array is null when the JSON fails
	/// validation.
	/// </summary>
	public virtual void GetAvailableTournaments(System.Action<TournamentRequestResult, TournamentData[]> resultHandler)
	{
		// Throws ArgumentNullException before any request is created, so the null checks inside
		// the lambdas cannot trigger.
		VerifyResultHandler(resultHandler);

		System.Action<V5AvailableTournamentsResult> successHandler = (V5AvailableTournamentsResult result) =>
		{
			if (resultHandler != null)
			{
				TournamentRequestResult tournamentResult = new TournamentRequestResult();
				TournamentData[] tournaments = DeserializeTournaments(result.rawText);
				if (resultHandler != null)
				{
					resultHandler(tournamentResult, tournaments);
				}
			}
		};

		// Transport failures pass null for both the result and the tournaments, not a result
		// marked as failed.
		System.Action<System.Exception> errorHandler = (System.Exception error) =>
		{
			if (resultHandler != null)
			{
				resultHandler(null, null);
			}
		};

		// Create the request and add it to the session.
		ServiceSession.AddRequest<V5AvailableTournamentsResult>(V5AvailableTournaments.Do(), successHandler, errorHandler);
	}

	public virtual void GetPlayerTournaments(string playerID, System.Action<TournamentRequestResult, Dictionary<string, TournamentData>> resultHandler)
	{
		VerifyResultHandler(resultHandler);
	}

	public virtual void GetTournamentForPlayer(string tournamentID, string playerID, System.Action<TournamentRequestResult, TournamentData> resultHandler)
	{
		VerifyResultHandler(resultHandler);

		// The server's success flag is forwarded with status 200. The data is null if the JSON
		// fails validation, even when that flag is true.
		System.Action<V5TournamentForUserResult> successHandler = (V5TournamentForUserResult result) =>
		{
			if (resultHandler != null)
			{
				TournamentRequestResult request = new TournamentRequestResult(result.success, string.Empty, 200);
				TournamentData data = DeserializeTournamentData(result.rawText);

				// Invoke the result handler.
				resultHandler(request, data);
			}
		};

		System.Action<System.Exception> errorHandler = (System.Exception error) =>
		{
			if (resultHandler != null)
			{
				resultHandler(null, null);
			}
		};

		// Create the request and add it to the session.
		ServiceSession.AddRequest<V5TournamentForUserResult>(V5TournamentForUser.Do(tournamentID, playerID), successHandler, errorHandler);
	}

	/// <summary>
	/// Joining goes through V5RequestQueue instead of ServiceSession. On success, the callback
	/// receives the tournament id the server reports.
	/// </summary>
	public virtual void JoinTournament(string tournamentID, string playerID, System.Action<TournamentRequestResult, string> resultHandler)
	{
		VerifyResultHandler(resultHandler);

		System.Action<V5JoinTournamentResult> successHandler = (V5JoinTournamentResult joinResult) => 
		{
			if (resultHandler != null)
			{
				TournamentRequestResult result = new TournamentRequestResult(true, "tournament joined", 200);
				resultHandler(result, joinResult.tournament_id);
			}
		};

		System.Action<System.Exception> errorHandler = (System.Exception error) =>
		{
			if (resultHandler != null)
			{
				// Failures carry the exception message and status 400, with a null tournament id.
				TournamentRequestResult result = new TournamentRequestResult(false, error.Message, 400);
				resultHandler(result, null);
			}
		};

		// Create the request and add it to the queue.
		V5RequestQueue.AddRequest(new V5RequestJoinTournamentWithUser(tournamentID, playerID, successHandler, errorHandler));
	}

	/// <summary>
	/// Builds on GetTournamentForPlayer and extracts the leaderboard from its TournamentData. The
	/// null pair that method sends on error is turned into a non-null failed result here.
	/// </summary>
	public virtual void GetTournamentLeaderboardForPlayer(string tournamentID, int leaderboardID, string playerID, System.Action<TournamentRequestResult, LeaderboardData> resultHandler)
	{
		VerifyResultHandler(resultHandler);

		System.Action<TournamentRequestResult, TournamentData> successHandler = (TournamentRequestResult result, TournamentData data) => 
		{
			// If the fetch fails or returns no data, a failed result and a null leaderboard are
			// passed on.
			if (resultHandler != null)
			{
				if (result == null || data == null)
				{
					result = new TournamentRequestResult(false, "no tournament data", 400);
				}
				// The leaderboard is null whenever the tournament data is null, so a failed result
				// always arrives with a null leaderboard.
				resultHandler(result, data != null ? data.Leaderboard : null);
			}
		};

		GetTournamentForPlayer(tournamentID, playerID, successHandler);
	}

	public virtual void GetScoreForLeaderboard(string tournamentID, int leaderboardID, string playerID, System.Action<TournamentRequestResult, ScoreData> resultHandler)
	{
		VerifyResultHandler(resultHandler);

		// On success, a default result is paired with ScoreData built from the user id and score
		// the server returns.
		System.Action<V5GetTournamentScoreResult> successHandler = (V5GetTournamentScoreResult result) =>
		{
			if (resultHandler != null)
			{
				resultHandler(new TournamentRequestResult(), new ScoreData(result.user_id, result.score));
			}
		};

		System.Action<System.Exception> errorHandler = (System.Exception error) =>
		{
			if (resultHandler != null)
			{
				resultHandler(new TournamentRequestResult(false, error.Message, 400), null);
			}
		};

		// Create the request and add it to the session.
		ServiceSession.AddRequest<V5GetTournamentScoreResult>(V5GetTournamentScore.Do(tournamentID, playerID), successHandler, errorHandler);
	}

	/// <summary>
	/// Posting is queued like joining. Success reports status 200 with the user id and score the
	/// server echoes back.
	/// </summary>
	public virtual void SetScoreForLeaderboard(string tournamentID, int leaderboardID, string playerID, int score, System.Action<TournamentRequestResult, ScoreData> resultHandler)
	{
		VerifyResultHandler(resultHandler);

		System.Action<V5SetTournamentScoreResult> successHandler = (V5SetTournamentScoreResult successResult) =>
		{
			if (resultHandler != null)
			{
				TournamentRequestResult result = new TournamentRequestResult(true, "score posted", 200);
				resultHandler(result, new ScoreData(successResult.user_id, successResult.score));
			}
		};

		System.Action<System.Exception> errorHandler = (System.Exception error) =>
		{
			if (resultHandler != null)
			{
				TournamentRequestResult result = new TournamentRequestResult(false, error.Message, 400);
				resultHandler(result, null);
			}
		};

		// Create the request and add it to the queue.
		V5RequestQueue.AddRequest(new V5RequestSetTournamentScore(tournamentID, playerID, score, successHandler, errorHandler));
	}


	#region Protected methods

	/// <summary>
	/// Ensures the provided callback is not null.
	/// </summary>
	/// <param name="resultHandler">Callback to check.</param>
	protected static void VerifyResultHandler(object resultHandler)
	{
		// Takes object so that a callback of any delegate type can be checked.
		if (resultHandler == null)
		{
			throw new System.ArgumentNullException("resultHandler", "callback method required");
		}
	}

	/// <summary>
	/// Converts a json string to tournament data.
	/// </summary>
	/// <param name="json">Json string to be converted.</param>
	/// <returns>Tournament data.</returns>
	protected static TournamentData DeserializeTournamentData(string json)
	{
		JSONNode root = JSON.Parse(json);
		// Passes the current source line from the stack trace to the validator. That line number
		// is 0 when no debug symbols are available.
		if (JsonUtil.IsNodeValid(root, new StackTrace(true).GetFrame(0).GetFileLineNumber()) == false)
		{
			return null;
		}

		// Leaderboard data.
		JSONArray scoreArray = root["leaderboard"].AsArray;
		int scoreCount = scoreArray.Count;
		Dictionary<string, int> scores = new Dictionary<string, int>(scoreCount);
		for(int i = 0; i < scoreCount; i++)
		{
			// Each leaderboard element is an object, and only its first key/value pair is read.
			// For example, [{"p1":40},{"p2":15}] gives p1→40 and p2→15. An empty object is
			// skipped, and a repeated key keeps its last score.
			System.Collections.IEnumerator iterator = scoreArray[i].AsObject.GetEnumerator();
			if(iterator.MoveNext())
			{
				KeyValuePair<string, JSONNode> entry = (KeyValuePair<string, JSONNode>)iterator.Current;
				string key = entry.Key;
				int value = entry.Value.AsInt;
				scores[key] = value;
			}
		}

		// The active instance id identifies the leaderboard that the parsed scores belong to.
		int activeInstanceID = root["active_leaderboard_instance_id"].AsInt;
		LeaderboardData leaderboard = new LeaderboardData(activeInstanceID);
		leaderboard.Scores = scores;

		// Tournament Data
		string id = root["tournament_id"];
		TournamentData data = new TournamentData(id);

		JSONNode tournament = root["tournament"];
		data.Tag = tournament["tournament_type"];
		// Start and end times arrive as Unix seconds and are converted to DateTime.
		data.StartDate = DateTimeHelper.UnixTimeToDateTime(tournament["start_time"].AsInt);
		data.EndDate = DateTimeHelper.UnixTimeToDateTime(tournament["end_time"].AsInt);
		data.MaxParticipants = tournament["group_size"].AsInt;

		int interval = tournament["interval"].AsInt;
		// When the interval is shorter than the tournament's span, the tournament repeats within
		// that span. For example, an interval of 86400 in a 604800-second span triggers this
		// branch, and the dates become the active leaderboard's start and end timestamps.
		if(interval < (data.EndDate - data.StartDate).TotalSeconds)
		{
			// Use the leaderboard data as it should 
			// contain the current instance times.
			data.StartDate = DateTimeHelper.UnixTimeToDateTime(root["active_leaderboard_tournament_start_timestamp"].AsInt);
			data.EndDate = DateTimeHelper.UnixTimeToDateTime(root["active_leaderboard_tournament_end_timestamp"].AsInt);
		}

		data.Leaderboard = leaderboard;
		return data;
	}

	/// <summary>
	/// Converts a json string into an array of tournament data objects.
	/// </summary>
	/// <param name="json">Json string to convert.</param>
	/// <returns>Array of tournament data.</returns>
	protected static TournamentData[] DeserializeTournaments(string json)
	{
		JSONNode root = JSON.Parse(json);
		if (JsonUtil.IsNodeValid(root, new StackTrace(true).GetFrame(0).GetFileLineNumber()) == false)
		{
			return null;
		}

		JSONArray tournamentArray = root["tournaments"].AsArray;

		int count = tournamentArray.Count;
		// The result array has one slot per JSON element, so an empty "tournaments" array yields
		// an empty array rather than null.
		TournamentData[] tournaments = new TournamentData[count];
		for (int i = 0; i < count; i++)
		{
			tournaments[i] = CreateTournamentData(tournamentArray[i]);
		}

		return tournaments;
	}

	/// <summary>
	/// Converts a json node to tournament data.
	/// </summary>
	/// <param name="node">Node to convert.</param>
	/// <returns>Tournament data.</returns>
	protected static TournamentData CreateTournamentData(JSONNode node)
	{
		// Throws when the node is null. Otherwise it fills only the id, tag and dates, leaving
		// MaxParticipants and Leaderboard unset, unlike DeserializeTournamentData.
		if(node == null)
		{
			throw new System.ArgumentNullException();
		}
		string id = node["tournament_id"];
		string tag = node["tournament_type"];
		int start = node["start_time"].AsInt;
		int end = node["end_time"].AsInt;

		return new TournamentData(id) { Tag = tag, StartDate = Alvotia.DateTimeHelper.UnixTimeToDateTime(start), EndDate = Alvotia.DateTimeHelper.UnixTimeToDateTime(end)};
	}

	#endregion Protected methods
}
}
