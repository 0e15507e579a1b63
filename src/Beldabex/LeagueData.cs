/*
 * Describes one league: its ID, name, required rank, availability, and a list of reward ID and
 * count pairs for each bracket. The constructor and GetRewardsForBracket both copy the reward
 * arrays, so neither the caller's arrays nor the returned ones share storage with the league.
 */
namespace Beldabex
{
using System.Collections.Generic;

public class LeagueData
{
	/// <summary>
	/// Undefined is -1, which makes Gold 0, Silver 1 and Bronze 2.
	/// </summary>
	public enum LeagueBracket
	{
		Undefined=-1,
		Gold,
		Silver,
		Bronze
	}
	
	private string m_leagueID = string.Empty;
	private string m_leagueName = string.Empty;
	private int m_requiredRank = 0;

	protected Dictionary<LeagueBracket, KeyValuePair<string, int>[]> m_bracketRewards = new Dictionary<LeagueBracket, KeyValuePair<string, int>[]>();

	public LeagueData(string id, string name, int requiredRank, bool isAvailable, Dictionary<LeagueBracket, KeyValuePair<string, int>[]> bracketRewards)
	{
		m_leagueID = id;
		m_leagueName = name;
		m_requiredRank = requiredRank;
		IsAvailable = isAvailable;
		
		
		// Each bracket gets a new array filled by CopyTo. The pairs are value types, so later
		// edits to the caller's arrays do not reach this league.
		foreach(var entry in bracketRewards)
		{
			var rewards = entry.Value;
			var bracket = entry.Key;
			m_bracketRewards[bracket] = new KeyValuePair<string, int>[entry.Value.Length];
			rewards.CopyTo(m_bracketRewards[bracket], 0);
		}
	}
	
// PROPERTIES ================================================================	
	public string ID
	{
		get{ return m_leagueID; }
	}
	
	public string Name
	{
		get{ return m_leagueName; }
	}	
	
	public int RequiredRank
	{
		get{ return m_requiredRank; }
	}

	public bool IsAvailable { get; private set; }

// PUBLIC METHODS ============================================================
	public void GetRewardsForBracket(LeagueBracket bracket, out KeyValuePair<string, int>[] out_rewards)
	{
		out_rewards = null;
		KeyValuePair<string, int>[] rewards = null;
		m_bracketRewards.TryGetValue(bracket, out rewards);
		if(rewards != null)
		{
			int rewardCount = rewards.Length;
			if(rewardCount > 0)
			{
				out_rewards = new KeyValuePair<string, int>[rewardCount];
				for(int i = 0; i < rewardCount; i++)
				{
					out_rewards[i] = rewards[i];
				}
			}
		}
	}
}
}
