/*
 * Holds a tournament's ID, tag, default flag, leaderboard, start and end dates and participant
 * cap, mostly as settable properties.
 */
namespace Beldabex
{
using System;

public class TournamentData
{
	protected string m_id = string.Empty;
	protected string m_tag = string.Empty;
	
	protected bool m_isDefaultTournament;
	protected LeaderboardData m_leaderboard;
	protected DateTime m_startDate;
	protected DateTime m_endDate;
	protected int m_maxParticipants;
	
	public TournamentData(string id)
	{
		m_id = id;
	}

	/// <summary>
	/// Copies only the ID and a separate copy of the leaderboard. Tag, flag, dates and cap keep
	/// their defaults, and a source whose leaderboard is null cannot be copied.
	/// </summary>
	public TournamentData(TournamentData data)
	{
		m_id = data.ID;
		m_leaderboard = new LeaderboardData(data.Leaderboard);
	}
	
// PROPERTIES ================================================================	
	

	public string ID
	{
		get{ return m_id; }
	}

	public string Tag
	{
		get{ return m_tag; }
		set{ m_tag = value; }
	}

	public bool IsDefaultTournament
	{
		get { return m_isDefaultTournament; }
		set { m_isDefaultTournament = value; }
	}

	public LeaderboardData Leaderboard
	{
		get { return m_leaderboard; }
		set { m_leaderboard = value; }
	}

	public DateTime StartDate 
	{
		get { return m_startDate; }
		set { m_startDate = value; }
	}

	public DateTime EndDate
	{
		get { return m_endDate; }
		set { m_endDate = value; }
	}

	public int MaxParticipants
	{
		get { return m_maxParticipants; }
		set { m_maxParticipants = value; }
	}

// PUBLIC METHODS ============================================================
	public override string ToString()
	{
		// The placeholders are not in argument order: {4} is Tag, and {1} prints the leaderboard
		// through its own multi-line ToString.
		return string.Format("[TournamentData: ID={0}, Tag={4}], StartDate={2}, EndDate={3}\nLeaderboard={1}", ID, Leaderboard, StartDate, EndDate, Tag);

	}
}
}
