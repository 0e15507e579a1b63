/*
 * Holds one leaderboard: an integer ID and a map from player ID to score, with copy constructors
 * and a rank lookup computed from the scores.
 */
namespace Beldabex
{
using System.Collections.Generic;

public class LeaderboardData
{
	protected int m_id;
	protected Dictionary<string, int> m_scores=new Dictionary<string, int>(); // string = player ID, value = score
	
	private List<int> m_sortedScores = new List<int>(15);
	private bool m_areSortedScoresDirty = true;

	public LeaderboardData(int id)
	{
		m_id = id;
	}
	
	/// <summary>
	/// Copies the entries into this object's own dictionary, so later changes to either board do
	/// not reach the other. The ID may differ from the source; JoinTournament passes the old ID
	/// plus one.
	/// </summary>
	public LeaderboardData(int id, LeaderboardData data) : this(id)
	{

		// Deep copy data.Scores into Scores
		foreach(var pair in data.Scores)
		{
			m_scores[pair.Key]=pair.Value;
		}
		m_areSortedScoresDirty = true;
	}
	
	public LeaderboardData(LeaderboardData data) : this(data.ID, data)
	{
	}
	

	public int ID
	{
		get{ return m_id; }
	}

	public Dictionary<string, int> Scores
	{
		get{ return m_scores;}
		// Stores the given dictionary itself, without copying it.
		set
		{
			m_scores 				= value; 
			m_areSortedScoresDirty 	= true;
		}
	}



	/// <summary>
	/// The rank is 1 plus the count of strictly higher scores, so ties share a rank. For {a:300,
	/// b:500, c:300}, b gets 1 and both a and c get 2. A score of 0 or an absent player gives -1.
	/// </summary>
	public int GetPositionForPlayer(string playerID)
	{
		int ret=-1;
		if(m_scores.ContainsKey(playerID))
		{
			int[] scores=new int[m_scores.Values.Count];
			m_scores.Values.CopyTo (scores, 0);

			var tmpScores=new Dictionary<string, int>();
			foreach(var id in m_scores.Keys)
			{
				ret=1;
				for(int i=0;i<m_scores.Keys.Count;i++)
				{
					if(m_scores [id] < scores [i])
					{
						ret++;
					}
				}
				if(m_scores.ContainsKey(id) && m_scores[id] == 0)
				{
					ret=-1;
				}
				tmpScores.Add(id,ret);
			}
			ret=tmpScores.ContainsKey(playerID)?tmpScores[playerID]:-1;
		}
		return ret;
	}
	
	/// <summary>
	/// Updates existing players only; an unknown ID is ignored.
	/// </summary>
	public void SetScoreForPlayer(string playerID, int score)
	{
		if(m_scores.ContainsKey(playerID))
		{
			m_scores[playerID] = score;
		}
		m_areSortedScoresDirty = true;
	}
	
	public override string ToString ()
	{
		string ret = string.Format("Leaderboard: ID={0}\n", ID);
		foreach(var pair in m_scores)
		{
			ret += pair.ToString()+"\n";
		}

		return ret;
	}
}
}
