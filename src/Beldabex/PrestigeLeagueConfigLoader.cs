/*
 * Builds a PrestigeLeagueConfigs from a JSON string parsed with SimpleJSON. Each league entry that
 * has a league_rewards array becomes a LeagueData keyed by its ID, with each reward entry's
 * bracket name converted to a LeagueBracket and its rewards to ID and count pairs. It then reads
 * the bronze, silver and gold thresholds, the default league, its end time and the banner refresh
 * interval. It returns null when the root node fails JsonUtil's validity check.
 */
namespace Beldabex
{
using System.Collections.Generic;
using Alvotia.Parsing;
using SimpleJSON;
using System.Diagnostics;

public class PrestigeLeagueConfigLoader
{
	protected const string k_prestigeBannerRefreshInterval 	= "prestige_banner_interval";
	
	protected const string k_leagues = "leagues";
	protected const string k_leagueID = "id";
	protected const string k_leagueName = "name";
	protected const string k_leagueRank = "rank";
	
	protected const string k_defaultLeague = "default_league";
	protected const string k_defaultLeagueEndTime = "default_end_time";
	
	protected const string k_available = "available";

	protected const string k_leagueRewards = "league_rewards";
	protected const string k_bracket = "bracket";
	protected const string k_bracketRewards = "bracket_rewards";
	protected const string k_rewardID = "id";
	protected const string k_rewardCount = "count";	
	
	protected const string k_bracketThresholds = "thresholds";
	protected const string k_bronzeBracket = "bronze";
	protected const string k_silverBracket = "silver";
	protected const string k_goldBracket = "gold";
	
	protected const string k_placement = "placement";
	
	public PrestigeLeagueConfigLoader()
	{
	}

	public virtual PrestigeLeagueConfigs CreateConfigFromJson(string json)
	{
		// create root node
		var root = JSON.Parse(json);
		// StackTrace(true) captures file information. GetFileLineNumber returns 0 when no debug
		// symbols are available.
		if(!JsonUtil.IsNodeValid(root, new StackTrace(true).GetFrame(0).GetFileLineNumber()))
		{
			return null;
		}
		
		
		// Retrieve league data and bracket thresholds
		var leagues = new Dictionary<string, LeagueData>();
		{
			var leagueArray = root[k_leagues].AsArray;
			int count = leagueArray.Count;
			for(int i = 0; i < count; i++)
			{
				var node = leagueArray[i];
				// Null entries in the leagues array are skipped.
				if(node != null)
				{
					string leagueID = node[k_leagueID];
					string leagueName = node[k_leagueName];
					int leagueReqRank = node[k_leagueRank].AsInt;
					bool leagueIsAvailable = node[k_available].AsBool;
					
					var leagueRewardNode = node[k_leagueRewards].AsArray;
					// A league without a league_rewards array is left out of the result entirely.
					if(leagueRewardNode != null)
					{
						// count the number of brackets in the league rewards node array
						var bracketRewards = new Dictionary<LeagueData.LeagueBracket, KeyValuePair<string, int>[]>();
						int leagueRewardBracketCount = leagueRewardNode.Count;
						for(int j = 0; j < leagueRewardBracketCount; j++)
						{
							var bracketRewardNode = leagueRewardNode[j];
							// The parse ignores case, so "gold" gives Gold. A name that matches no
							// member makes Enum.Parse throw, which aborts the whole load.
							var bracket = (LeagueData.LeagueBracket)System.Enum.Parse(typeof(LeagueData.LeagueBracket), bracketRewardNode[k_bracket], true);
							var bracketRewardArray = bracketRewardNode[k_bracketRewards].AsArray;
							int bracketRewardCount = bracketRewardArray.Count;
							var rewards = new KeyValuePair<string, int>[bracketRewardCount];
							for(int k = 0; k < bracketRewardCount; k++)
							{
								var bracketRewardsNode = bracketRewardArray[k];
								// A null reward entry leaves that slot as the default pair: a null
								// ID with count 0.
								if(bracketRewardsNode != null)
								{
									rewards[k] = new KeyValuePair<string, int>(bracketRewardsNode[k_rewardID], bracketRewardsNode[k_rewardCount].AsInt);
								}
							}
							// When a bracket appears twice, the later entry replaces the earlier
							// one.
							bracketRewards[bracket] = rewards;
						}
						var league = new LeagueData(leagueID, leagueName, leagueReqRank, leagueIsAvailable, bracketRewards);
						// When a league ID appears twice, the later league wins.
						leagues[leagueID] = league;
					}
				}
			}
		}
		
		// Retrieve bracket thresholds
		var brackets = new Dictionary<LeagueData.LeagueBracket, int>();
		{
			var bracketNode = root[k_bracketThresholds];
			brackets[LeagueData.LeagueBracket.Bronze] = bracketNode[k_bronzeBracket].AsInt;
			brackets[LeagueData.LeagueBracket.Silver] = bracketNode[k_silverBracket].AsInt;
			brackets[LeagueData.LeagueBracket.Gold] = bracketNode[k_goldBracket].AsInt;
		}
		
		var defaultLeague 		= (string)root[k_defaultLeague];
		var defaultLeagueEndTime= root[k_defaultLeagueEndTime].AsInt;
		// An end time of 0 or below, for example -5, becomes 60.
		defaultLeagueEndTime 	= defaultLeagueEndTime <= 0 ? 60 : defaultLeagueEndTime;
		float prestigeBannerRefreshInterval = root[k_prestigeBannerRefreshInterval].AsFloat;
		
		// The first three constructor arguments are fixed at 1 and are not read from the JSON.
		var ret = new PrestigeLeagueConfigs(1f, 1f, 1f
		                                    , prestigeBannerRefreshInterval
		                                    , defaultLeague
		                                    , defaultLeagueEndTime
		                                    , leagues
		                                    , brackets);
		return ret;

	}
}
}
