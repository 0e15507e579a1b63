using System;
using System.Collections.Generic;

namespace Beldabex
{
	/// <summary>
	/// Where tournament, leaderboard and score data come from (the V5 server or a local dummy).
	/// Each call answers through its result handler.
	/// </summary>
	public interface ITournamentStrategy
	{
		void GetAvailableTournaments(Action<TournamentRequestResult, TournamentData[]> resultHandler);

		void GetPlayerTournaments(string playerID, Action<TournamentRequestResult, Dictionary<string, TournamentData>> resultHandler);

		void GetTournamentForPlayer(string tournamentID, string playerID, Action<TournamentRequestResult, TournamentData> resultHandler);

		void JoinTournament(string tournamentID, string playerID, Action<TournamentRequestResult, string> resultHandler);

		void GetTournamentLeaderboardForPlayer(string tournamentID, int leaderboardID, string playerID, Action<TournamentRequestResult, LeaderboardData> resultHandler);

		void GetScoreForLeaderboard(string tournamentID, int leaderboardID, string playerID, Action<TournamentRequestResult, ScoreData> resultHandler);

		void SetScoreForLeaderboard(string tournamentID, int leaderboardID, string playerID, int score, Action<TournamentRequestResult, ScoreData> resultHandler);
	}
}
