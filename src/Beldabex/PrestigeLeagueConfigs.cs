using System;
using System.Collections.Generic;

namespace Beldabex {
    /// <summary>
    /// Read-only league settings: rank weights, the league table keyed by league ID, and the
    /// position threshold of each reward bracket.
    /// </summary>
    public class PrestigeLeagueConfigs {
        #region member variables
        public readonly float m_levelRankWeight = 1f;
        public readonly float m_previousPrestigeRankWeight = 1f;
        public readonly float m_overallPrestigeRankWeight = 1f;
        public readonly string m_defaultLeagueID = string.Empty;
        /// <summary>
        /// Length of a locally created default tournament. The countdown also treats a default
        /// tournament with more time left than this as expired.
        /// </summary>
        public readonly int m_defaultLeagueEndTime = 60; //in seconds
        public readonly float m_bannerRefreshInterval = 20f;
        //leagueID is key, LeagueData is value
        protected Dictionary<string, LeagueData> m_leagueData = new Dictionary<string, LeagueData>();
        //LeagueBracket is key, Value is threshold
        protected Dictionary<LeagueData.LeagueBracket, int> m_bracketThresholds;
        #endregion
        
        #region constructor
        public PrestigeLeagueConfigs(
            float levelRankWeight,
            float previousPrestigeRankWeight,
            float overallPrestigeRankWeight,
            float bannerRefreshInterval,
            string defaultLeagueID,
            int defaultLeagueEndTime,
            Dictionary<string, LeagueData> leagueData,
            Dictionary<LeagueData.LeagueBracket,int> bracketThresholds
            )
        {
            m_defaultLeagueID = defaultLeagueID;
            m_defaultLeagueEndTime = defaultLeagueEndTime;
            m_levelRankWeight = levelRankWeight;
            m_previousPrestigeRankWeight = previousPrestigeRankWeight;
            m_overallPrestigeRankWeight = overallPrestigeRankWeight;
            m_bannerRefreshInterval = bannerRefreshInterval;
            // Both dictionaries are copied, so later edits to the caller's dictionaries do not
            // change these configs. A null dictionary throws here.
            m_leagueData = new Dictionary<string,LeagueData>(leagueData);
            m_bracketThresholds = new Dictionary<LeagueData.LeagueBracket,int>(bracketThresholds);
        }
        #endregion
        #region methods
        public void GetLeagueIDs(out string[] out_leagueIDs)
        {
            out_leagueIDs = new string[m_leagueData.Keys.Count];
            m_leagueData.Keys.CopyTo(out_leagueIDs,0);
        }
        
        public void GetLeagueData(string leagueID,out LeagueData out_data)
        {
            // An unknown league ID leaves out_data null.
            m_leagueData.TryGetValue(leagueID,out out_data);
        }
        
        public void GetThresholdForBracket(LeagueData.LeagueBracket bracket,out int out_threshold)
        {
            // An unknown bracket leaves out_threshold at 0.
            m_bracketThresholds.TryGetValue(bracket,out out_threshold);
        }
        
        public void GetBrackets(out LeagueData.LeagueBracket[] out_brackets)
        {
            out_brackets = new LeagueData.LeagueBracket[m_bracketThresholds.Keys.Count];
            m_bracketThresholds.Keys.CopyTo(out_brackets,0);
        }
        
        /// <summary>
        /// Gets the default league tag if unable to find a league that accepts this ranking.
        /// Takes LeagueData.IsAvailable into account when getting league, so if it is a seasonally
        /// dependant league then it won't be returned in that time period.
        /// </summary>
        /// <returns>The tournament tag for rank.</returns>
        /// <param name="rank">Rank.</param>
        public string GetTournamentTagForRank(int rank)
        {
            // Picks the available league with the highest RequiredRank not above rank. With
            // thresholds 0, 10 and 25, rank 17 gets the league at 10. If no league qualifies, the
            // result is the default league ID, or empty when none is configured.
            string leagueTag = m_defaultLeagueID ?? string.Empty;
            // Starting at -1 lets a RequiredRank of 0 match. Because the comparison is strict, the
            // first league enumerated wins a tie.
            int topThreshold = -1;
            foreach (var l in m_leagueData)
            {
                if(l.Value.IsAvailable == false)
                {
                    continue;
                }
                int threshold = l.Value.RequiredRank;
                if(rank>=threshold &&  threshold > topThreshold)
                {
                    topThreshold = threshold;
                    leagueTag = l.Key;
                }
            }
            
            return leagueTag;
        }
        
        public KeyValuePair<string,int>[] GetLeagueRewardsForBracket(
            string leagueID,
            LeagueData.LeagueBracket bracket
            )
        {
            // Returns null when the league ID is unknown or the league has no rewards for the
            // bracket.
            LeagueData data = null;
            m_leagueData.TryGetValue(leagueID,out data);
            KeyValuePair<string,int>[] rewards = null;
            if(data!=null)
            {
                data.GetRewardsForBracket(bracket,out rewards);
            }
            return rewards;
        }
        
        public LeagueData.LeagueBracket GetBracketForPosition(
            int position,
            LeagueData.LeagueBracket defaultBracket = LeagueData.LeagueBracket.Undefined
            )
        {
            // Picks the bracket with the smallest threshold that is at least position. With Gold
            // 3, Silver 10 and Bronze 50, position 7 gets Silver. A position past every threshold
            // gets defaultBracket. On equal thresholds, the last one enumerated wins.
            LeagueData.LeagueBracket leagueThreshold = defaultBracket;
            int bestDelta = int.MaxValue;
            foreach(var b in m_bracketThresholds)
            {
                int threshold = b.Value;
                if(position<=threshold && threshold<=bestDelta)
                {
                    bestDelta = threshold;
                    leagueThreshold = b.Key;
                }
            }
            return leagueThreshold;
        }
        #endregion
    }
}
