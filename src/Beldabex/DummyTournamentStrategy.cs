/*
 * Serves tournament requests from in-memory state and answers each request synchronously through
 * its result handler. The constructor seeds three tournaments, each with a leaderboard of fourteen
 * fixed players and an end time seven seconds after server time. JoinTournament rotates a
 * tournament's leaderboard: it archives the current one in m_expiredLeaderboards under the
 * tournament and leaderboard IDs, replaces it with a copy under the next ID, and records the
 * tournament for the player in m_playerTournaments. Score reads and writes use the current
 * leaderboard when the ID matches and otherwise look in the archive.
 */
namespace Beldabex
{
using System;
using System.Collections.Generic;
using Alvotia.RestfulService;

public class DummyTournamentStrategy : ITournamentStrategy
{
	private const int MAX_LEADERBAORD_HISTORY = 5;
	/// <summary>
	/// Live tournaments keyed by tournament ID. JoinTournament and SetScoreForLeaderboard change
	/// these objects in place.
	/// </summary>
	private Dictionary<string, TournamentData> m_tournaments;
	/// <summary>
	/// Player ID to the IDs of the tournaments that player joined. JoinTournament checks before
	/// adding, so an ID appears at most once per player.
	/// </summary>
	private Dictionary<string, List<string>> m_playerTournaments = new Dictionary<string,List<string>>();
	/// <summary>
	/// Tournament ID to leaderboard ID to archived leaderboard. Archived boards can still be read
	/// and written through the score methods.
	/// </summary>
	private Dictionary<string, Dictionary<int, LeaderboardData>> m_expiredLeaderboards = new Dictionary<string, Dictionary<int, LeaderboardData>>();

	public DummyTournamentStrategy()
	{
		m_tournaments=new Dictionary<string, TournamentData>()
		{
			{"tier_1",new TournamentData("tier_1")},
			{"tier_2",new TournamentData("tier_2")},
			{"tier_3",new TournamentData("tier_3")},
		};

		// The counter sets each tournament's leaderboard ID and its score multiplier. The first
		// tournament enumerated gets ID 1 and scores 100 to 1400, and the second gets ID 2 and
		// scores 200 to 2800.
		int i=0;
		foreach(var pair in m_tournaments)
		{
			i++;
			pair.Value.Leaderboard=new LeaderboardData(i);
			var lb=pair.Value.Leaderboard;
			lb.Scores=new Dictionary<string, int>()
			{
				{"0001", 100*i},
				{"0010", 200*i},
				{"0011", 300*i},
				{"0100", 400*i},
				{"0101", 500*i},
				{"0110", 600*i},
				{"0111", 700*i},
				{"1000", 800*i},
				{"1001", 900*i},
				{"1010", 1000*i},
				{"1011", 1100*i},
				{"1100", 1200*i},
				{"1101", 1300*i},
				{"1110", 1400*i},
			};
			pair.Value.EndDate = ServiceSession.ServerNow.AddSeconds(7);
		}
	}
	 
	///<summary>
	/// Retrieves the list of available tournaments.
	///</summary>
	public virtual void GetAvailableTournaments(Action<TournamentRequestResult, TournamentData[]> resultHandler)
	{
		VerifyResultHandler(resultHandler);
		
		int count=m_tournaments.Count;
		var tournaments = new TournamentData[count];
		int index = 0;
		foreach(var pair in m_tournaments)
		{
			// Hands out copies. The copy constructor keeps only the ID and a separate leaderboard
			// copy, so tag, dates and other fields come back as defaults.
			tournaments[index] = new TournamentData(pair.Value);
			index++;
		}
		
		resultHandler(new TournamentRequestResult(),tournaments);
	}
	
	///<summary>
	/// Retrieves a list of tournaments the player is enrolled in.
	///</summary>
	public virtual void GetPlayerTournaments(string playerID, Action<TournamentRequestResult, Dictionary<string, TournamentData>> resultHandler)
	{
		VerifyResultHandler(resultHandler);
		
		var playerTournaments = new Dictionary<string, TournamentData>();

		List<string> tourns=null;
		// An unknown player leaves tourns null, and the handler then gets an empty dictionary with
		// a success result.
		m_playerTournaments.TryGetValue(playerID,out tourns);

		if(tourns != null)
		{
			int count = tourns.Count;
			for(int i = 0; i < count; i++)
			{
				string id = tourns[i];
				TournamentData tournament=null;
				// IDs no longer present in m_tournaments are skipped. The entries are the live
				// objects, not copies.
				m_tournaments.TryGetValue(id,out tournament);
				if(tournament != null)
				{
					playerTournaments[id] = tournament;
				}
			}
		}
		resultHandler(new TournamentRequestResult(), playerTournaments);
	}
	
	///<summary>
	/// Retrieves the detailed competition information of a particular tournament for a player.
	///</summary>
	public virtual void GetTournamentForPlayer(string tournamentID, string playerID, Action<TournamentRequestResult, TournamentData> resultHandler)
	{
		VerifyResultHandler(resultHandler);

		TournamentData tourn=null;
		m_tournaments.TryGetValue(tournamentID,out tourn);
		if(tourn != null)
		{
			// An unknown tournament ID reaches the handler as null with a success result.
			tourn = new TournamentData(tourn);
		}
		resultHandler(new TournamentRequestResult(), tourn);
	}

	///<summary>
	/// Joins a tournament
	///</summary>
	public virtual void JoinTournament(string tournamentID, string playerID, Action<TournamentRequestResult, string> resultHandler)
	{
		VerifyResultHandler(resultHandler);

		if(!m_tournaments.ContainsKey(tournamentID))
		{
			var result=new TournamentRequestResult
			{
				m_code 		= 400,
				m_message 	= "tournament does not exist",
				m_wasSuccess= false
			};
			resultHandler(result,null);
		}
		else
		{
			var tourn=m_tournaments[tournamentID];

			if (!m_playerTournaments.ContainsKey(playerID)) 
			{
				m_playerTournaments.Add (playerID, new List<string> ());
			}

			// The current leaderboard is archived before it is replaced, and only once per
			// leaderboard ID, so a later score lookup by the old ID still finds it.
			if(!m_expiredLeaderboards.ContainsKey(tourn.ID))
			{
				m_expiredLeaderboards[tourn.ID]=new Dictionary<int, LeaderboardData>();
			}
			if(!m_expiredLeaderboards[tourn.ID].ContainsKey(tourn.Leaderboard.ID))
			{
				m_expiredLeaderboards[tourn.ID].Add(tourn.Leaderboard.ID,tourn.Leaderboard);
			}
			// The new board takes the next ID and a copy of the scores. For example, the first
			// join of tier_1 archives board 1 and creates board 2, and a second join archives 2
			// and creates 3. The joining player's score on the new board is reset to 0.
			var lb=new LeaderboardData(tourn.Leaderboard.ID+1,tourn.Leaderboard);
			tourn.Leaderboard=lb;
			tourn.Leaderboard.Scores[playerID]=0;

			// Every join moves the end time to five seconds after the current server time.
			tourn.EndDate = ServiceSession.ServerNow.AddSeconds(5);

			if(!m_playerTournaments[playerID].Contains(tournamentID))
			{
				m_playerTournaments[playerID].Add(tournamentID);
			}
			resultHandler(new TournamentRequestResult(), tourn.ID);
		}
	}
	
	/// <summary>
	/// Retrieves the most current leaderboard, depending on the given leaderboard id
	/// </summary>
	public virtual void GetTournamentLeaderboardForPlayer(string tournamentID, int leaderboardID, string playerID, Action<TournamentRequestResult, LeaderboardData> resultHandler)
	{
		VerifyResultHandler(resultHandler);

		// Returns the live current leaderboard whatever leaderboardID is passed.
		if(m_tournaments.ContainsKey(tournamentID))
		{
			resultHandler(new TournamentRequestResult(), m_tournaments[tournamentID].Leaderboard);
		}
		else
		{
			var result=new TournamentRequestResult
			{
				m_code 		= 400,
				m_message 	= "tournament does not exist",
				m_wasSuccess= false
			};
			resultHandler(result,null);
		}
	}

	public virtual void GetScoreForLeaderboard(string tournamentID, int leaderboardID, string playerID, Action<TournamentRequestResult, ScoreData> resultHandler)
	{
		if(m_tournaments.ContainsKey(tournamentID))
		{
			var leaderboard = m_tournaments[tournamentID].Leaderboard;
			// For a mismatched ID, TryGetValue sets leaderboard to null when the archive lacks
			// that ID, which produces the "leaderboard does not exist" result. If the tournament
			// has never been joined, there is no archive and the current board is used.
			if(leaderboard.ID != leaderboardID)
			{
				if (m_expiredLeaderboards.ContainsKey (tournamentID)) 
				{
					m_expiredLeaderboards [tournamentID].TryGetValue (leaderboardID, out leaderboard);
				}
			}

			ScoreData retScore=null;
			TournamentRequestResult result=null;
			if (leaderboard != null) 
			{
				if (leaderboard.Scores.ContainsKey (playerID)) 
				{
					retScore = new ScoreData (playerID, leaderboard.Scores [playerID]);
					result = new TournamentRequestResult();
				} 
				else 
				{
					// The player is not in the leaderboard
					result = new TournamentRequestResult
					{
						m_code 		= 400,
						m_message 	= "player does not exist on this leaderboard",
						m_wasSuccess= false
					};
				}
			}
			else 
			{
				// the leaderboard has expired/does not exist
				result = new TournamentRequestResult
				{
					m_code 		= 400,
					m_message 	= "leaderboard does not exist",
					m_wasSuccess= false
				};
			}
			resultHandler(result,retScore);
		}
		else
		{
			// The tournament under wich this leaderboard is running does not exist
			var result=new TournamentRequestResult
			{
				m_code 		= 400,
				m_message 	= "tournament does not exist",
				m_wasSuccess= false
			};
			resultHandler(result,null);
		}

	}

	public virtual void SetScoreForLeaderboard(string tournamentID, int leaderboardID, string playerID, int score, Action<TournamentRequestResult, ScoreData> resultHandler)
	{
		if(m_tournaments.ContainsKey(tournamentID))
		{
			var leaderboard = m_tournaments[tournamentID].Leaderboard;
			if(leaderboard.ID != leaderboardID)
			{
				if (m_expiredLeaderboards.ContainsKey (tournamentID)) 
				{
					m_expiredLeaderboards [tournamentID].TryGetValue (leaderboardID, out leaderboard);
				}
			}
			TournamentRequestResult result=null;
			if(leaderboard == null)
			{
				result = new TournamentRequestResult
				{
					m_code 		= 400,
					m_message 	= "leaderboard does not exist",
					m_wasSuccess= false
				};
				resultHandler(result,null);
			}
			else
			{
				// The indexer adds the player when absent, so this both creates and overwrites
				// scores, on the current board or on an archived one.
				leaderboard.Scores[playerID]=score;
				resultHandler(new TournamentRequestResult(),new ScoreData(playerID,score));
			}
		}
		else
		{
			// The tournament under wich this leaderboard is running does not exist
			var result=new TournamentRequestResult
			{
				m_code 		= 400,
				m_message 	= "tournament does not exist",
				m_wasSuccess= false
			};
			resultHandler(result,null);
		}
	}
	
	
	/// <summary>
	/// Throws for a null callback before any state is read or changed.
	/// </summary>
	protected void VerifyResultHandler(object resultHandler)
	{
		if(resultHandler == null)
		{
			throw new ArgumentNullException("resultHandler", "callback method required");
		}
	}
}
}
