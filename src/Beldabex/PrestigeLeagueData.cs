/*
 * Holds one player's prestige league state: the active tournament, the pending league rewards and
 * the events that report changes to them. Tournament and score requests go through an
 * ITournamentStrategy, and each request reports back through a callback instead of a return value.
 * Joining runs from the available tournaments to the player's rank, then to a league tag, then to
 * a tournament ID. A default league is built locally; any other tournament is joined on the server
 * and then fetched, which sets ActiveTournament and raises ActiveLeagueChangedEvent. Rewards are
 * queued by ID with AddRewards and removed with ClaimRewards, and LeagueResultData carries one
 * ended tournament's outcome.
 */
using System;
using System.Collections.Generic;

namespace Beldabex {
    public class PrestigeLeagueData {
        #region enums
        public enum RequestCode
        {
            /// <summary>
            /// Result code sent with a success result when the active tournament is the default
            /// league, which these methods answer locally without a server call.
            /// </summary>
            DefaultLeague = 600
        }
        
        /// <summary>
        /// Undefined is -1, so the remaining values count up from 0.
        /// </summary>
        public enum LeagueError {
            Undefined = -1,
            PostScore,
            JoinTournament,
            GetLeagueData,
            RewardsAlreadyAdded,
        }
        #endregion
        
        #region constants
        private const string k_defaultLeagueMsg = "player is currently in the default league";
        public const int k_undefinedTournament = -1;
        #endregion

        #region events
        public event Action<LeagueError,TournamentRequestResult> LeagueErrorEvent;
        
        public event Action<int> RewardsPendingEvent;
        
        public event Action<int> RewardsCollectedEvent;
        
        public event Action<string,int> PrestigeChangedEvent;
        
        public event Action<TournamentData> ActiveLeagueChangedEvent;

        public event Action<LeaderboardData> LeaderboardChangedEvent;
        
        /// <summary>
        /// Raised by ClaimRewards whenever the pending set is empty after a call; its argument is
        /// then always 0.
        /// </summary>
        public event Action<int> AllPendingRewardsClaimed;

        #endregion

        #region member variables
        protected bool m_allowDefaultLeague;
        protected ILeagueContestant m_leaguePlayer;
        protected TournamentData m_activeTournament;
        public bool m_allowDebug = true;
        /// <summary>
        /// Tournament, leaderboard and score requests go through this strategy. Only the
        /// server-time query in GetLeagueTimeRemaining bypasses it.
        /// </summary>
        protected ITournamentStrategy m_tournamentStrategy = new V5TournamentStrategy();
        /// <summary>
        /// Keyed by the rewards ID passed to AddRewards; an entry stays here until ClaimRewards
        /// removes it.
        /// </summary>
        protected Dictionary<int, LeagueResultData> m_pendingRewards = new Dictionary<int, LeagueResultData>();
        #endregion
        #region constructor
        public PrestigeLeagueData(
            ILeagueContestant player,
            TournamentData activeTournament
            )
        {
            m_leaguePlayer = player;
            // Assigning through the property raises ActiveLeagueChangedEvent, though nothing can
            // have subscribed yet during construction.
            ActiveTournament = activeTournament;
        }
        #endregion

        #region properties
        public TournamentData ActiveTournament {
            get{ return m_activeTournament; }
            // The event fires on every assignment, even for the same object or for null.
            // RefreshLeagueData relies on this to announce a default tournament again.
            protected set {
                m_activeTournament = value;
                FireActiveLeagueChangedEvent(m_activeTournament);
            }
        }
        public bool AllowDefaultLeague { get { return m_allowDefaultLeague; } }
        #endregion
        #region methods
        public void Reset(ILeagueContestant player,TournamentData activeTournament)
        {
            m_leaguePlayer = player;
            // Unlike construction, this raises ActiveLeagueChangedEvent to any current
            // subscribers.
            ActiveTournament = activeTournament;
        }
        
        public void IncrementPrestige(int score,Action<TournamentRequestResult> resultHandler)
        {
            // There are three cases. The default league takes no score and answers success with
            // code 600. No tournament answers failure with code 400 and raises a PostScore error.
            // Otherwise the current server score is fetched and the increment is added to it.
            if(m_activeTournament != null && m_activeTournament.IsDefaultTournament)
            {
                if(resultHandler!=null) {
                    resultHandler(new TournamentRequestResult(true,k_defaultLeagueMsg,(int)RequestCode.DefaultLeague));
                }
            } else if(m_activeTournament == null) {
                TournamentRequestResult result = new TournamentRequestResult(
                    false,
                    "no tournament available",
                    400);
                if(resultHandler!=null) {
                    resultHandler(result);
                }
                FireErrorEvent(LeagueError.PostScore,result);
            }else {
                Action<TournamentRequestResult,ScoreData> getScoreResult
                    = (result,data)=>
                {
                    // Example: a stored score of 120 plus an increment of 30 posts 150. If the
                    // fetch fails, the increment alone is posted as the new total.
                    if(result.m_wasSuccess) {
                        ScoreData scoreData = data;
                        SetPrestige(score+scoreData.Score,resultHandler);
                    }
                    else {
                        SetPrestige(score,resultHandler);
                    }
                };
                m_tournamentStrategy.GetScoreForLeaderboard(
                    m_activeTournament.ID,
                    m_activeTournament.Leaderboard.ID,
                    m_leaguePlayer.ID,getScoreResult);
            }
        }
        
        public void SetPrestige(int score,Action<TournamentRequestResult> resultHandler)
        {
            // Assumes an active tournament; unlike IncrementPrestige, there is no branch for null.
            if(m_activeTournament.IsDefaultTournament)
            {
                if(resultHandler!=null) {
                    resultHandler(new TournamentRequestResult(true,k_defaultLeagueMsg,(int)RequestCode.DefaultLeague));
                }
            }
            else {
                Action<TournamentRequestResult,ScoreData> setScoreResult
                    = (result,data)=>
                {
                    if(result.m_wasSuccess) {
                        // On success the local leaderboard is updated before the caller's handler
                        // runs, and PrestigeChangedEvent fires after the handler.
                        m_activeTournament.Leaderboard.SetScoreForPlayer(data.ID,data.Score);
                    }
                    if(resultHandler!=null) {
                        resultHandler(result);
                    }
                    if(result.m_wasSuccess) {
                        FirePrestigeChangedEvent(data.ID,data.Score);
                    }
                };
                m_tournamentStrategy.SetScoreForLeaderboard(
                    m_activeTournament.ID,
                    m_activeTournament.Leaderboard.ID,
                    m_leaguePlayer.ID,
                    score,
                    setScoreResult);
            }
        }
        
        /// <summary>
        /// Gets the available tournaments.
        /// </summary>
        /// <param name="resultHandler">Result handler.</param>
        public void GetAvailableTournaments(Action<TournamentRequestResult,TournamentData[]> resultHandler) {
            m_tournamentStrategy.GetAvailableTournaments(resultHandler);
        }
        
        /// <summary>
        /// Refreshs the leaderboard by placing cursor near players prestige score.
        /// </summary>
        public void RefreshLeaderboard(
            Action<TournamentRequestResult,LeaderboardData> resultHandler
            )
        {
            // For the default league, the cached leaderboard is returned as a success with code
            // 600.
            if (m_activeTournament.IsDefaultTournament)
            {
                if (resultHandler != null)
                {
                    resultHandler(
                        new TournamentRequestResult(true, 
                            k_defaultLeagueMsg, (int)RequestCode.DefaultLeague),
                            m_activeTournament.Leaderboard);
                }
            }
            else
            {
                Action<TournamentRequestResult,LeaderboardData> leaderboardFetched 
                    = (result,data) =>
                    {
                        if(result.m_wasSuccess)
                        {
                            // The tournament may have been cleared while the request was in
                            // flight, so it is checked again here.
                            if (m_activeTournament != null) {
                                m_activeTournament.Leaderboard = data;
                                FireLeaderboardChangedEvent(data);
                            }
                            else if (m_allowDebug) {
                                UnityEngine.Debug.LogWarning(
                                    "The active tournament is null and cannot be updated.");
                            }
                        }
                        // On failure the handler still receives the existing leaderboard. If the
                        // tournament is gone, it receives a failure with code 400 and null.
                        if(resultHandler!=null && m_activeTournament != null) {
                            resultHandler(result,m_activeTournament.Leaderboard);
                        }
                        else if(resultHandler!=null) {
                            resultHandler(new TournamentRequestResult(false,"no tournament available",400),null);
                        }
                    };
                m_tournamentStrategy.GetTournamentLeaderboardForPlayer(
                    m_activeTournament.ID, 
                    m_activeTournament.Leaderboard.ID, 
                    m_leaguePlayer.ID,
                    leaderboardFetched);
            }
        }
        
        /// <summary>
        /// Joins the tournament by posting the players score to their
        /// default tournament and set the Prestige.ActiveLeague to 
        /// that value. when complete the success param will let you know
        /// if it worked correctly.
        /// </summary>
        /// <param name="configs">League configs.</param>
        /// <param name="resultHandler">Result handler.</param>
        public void JoinTournament(
            PrestigeLeagueConfigs configs,
            Action<TournamentRequestResult,TournamentData> resultHandler
            )
        {
            Action<TournamentRequestResult,TournamentData[]> tournamentsHandler
            = (requestResult,tournaments) =>
            {
                TournamentData[] availableTournaments = tournaments;
                // A null or failed listing is passed straight on with no tournament.
                if(requestResult == null || requestResult.m_wasSuccess == false) {
                    if(resultHandler!=null) {
                        resultHandler(requestResult,null);
                    }
                    return;
                }
                DateTime now = Alvotia.RestfulService.ServiceSession.ServerNow;
                // The rank selects a tag through GetTournamentTagForRank, and the tag selects a
                // running tournament or the default league ID.
                int rank = PrestigeLeagueRankCalculator.GetRankForPlayer(configs,m_leaguePlayer);
                string tournamentTag = configs.GetTournamentTagForRank(rank);
                string tournamentID = GetTournamentID(now,tournamentTag,configs,availableTournaments);
                // An empty listing yields an empty ID, which is answered as a failure with code
                // 400.
                if(tournamentID == string.Empty)
                {
                    if(resultHandler!=null) {
                        resultHandler(new TournamentRequestResult(
                            false,
                            "no tournament available",
                            400),null);
                    }
                    return;
                }
                if(tournamentID == configs.m_defaultLeagueID)
                {
                    // The default league is a local tournament with no participants that lasts
                    // m_defaultLeagueEndTime seconds from server time; it is never joined on the
                    // server. Example: with 60 configured, it ends one minute after now.
                    TournamentData tournament = new TournamentData(configs.m_defaultLeagueID);
                    tournament.IsDefaultTournament = true;
                    tournament.StartDate = now;
                    tournament.EndDate = now.AddSeconds((double)configs.m_defaultLeagueEndTime);
                    tournament.MaxParticipants = 0;
                    // Setting it raises ActiveLeagueChangedEvent before the caller's handler runs.
                    ActiveTournament = tournament;
                    if(resultHandler!=null) {
                        resultHandler(new TournamentRequestResult(
                            true,
                            k_defaultLeagueMsg,
                            (int)RequestCode.DefaultLeague),tournament);
                    }
                    return;
                }
                Action<TournamentRequestResult,TournamentData> resultHandlerWrapper
                =(joinResult,joinData) => {
                    if( joinResult.m_wasSuccess == false && m_allowDebug) {
                        UnityEngine.Debug.Log(string.Format("no tournament with tag \"{0}\" available",tournamentTag));
                    }
                    if(resultHandler!=null) {
                        resultHandler(joinResult,joinData);
                    }
                };
                JoinTournament(tournamentID,m_leaguePlayer.ID,resultHandlerWrapper);
            };
            GetAvailableTournaments(tournamentsHandler);
        }
        
        protected void JoinTournament(
            string tournamentID,
            string playerID,
            Action<TournamentRequestResult,TournamentData> resultHandler
            )
        {
            Action<TournamentRequestResult,string> joinHandler
                = (result,tournament_id) => {
                    // On success the tournament is fetched, which sets ActiveTournament. On
                    // failure the caller gets the unchanged active tournament.
                    if(result.m_wasSuccess)
                    {
                        if(m_allowDebug && UnityEngine.Debug.isDebugBuild) {
                            UnityEngine.Debug.Log("tournament joined: "+tournament_id);
                        }
                        RefreshLeagueData(tournament_id,resultHandler);
                    }
                    else if(resultHandler!=null)
                    {
                        resultHandler(result,m_activeTournament);
                    }
                };
            m_tournamentStrategy.JoinTournament(tournamentID,playerID,joinHandler);
        }
        
        /// <summary>
        /// Gets the tournament identifier.
        /// </summary>
        /// <returns>The tournament identifier.</returns>
        /// <param name="now">Now.</param>
        /// <param name="tournamentTag">Tournament tag.</param>
        /// <param name="tournaments">Tournaments.</param>
        protected string GetTournamentID(
            DateTime now,
            string tournamentTag,
            PrestigeLeagueConfigs configs,
            TournamentData[] tournaments
            )
        {
            string tournamentID = string.Empty;
            // Returns the first listed tournament that has started, has not ended, carries the tag
            // and belongs to an available league. After a non-matching entry the result becomes
            // the default league ID, but a later match can still replace it. An empty list returns
            // an empty string.
            for(int i = 0 , count = tournaments.Length; i < count;++i)
            {
                TournamentData t = tournaments[i];
                LeagueData leagueInfo = null;
                configs.GetLeagueData(tournamentTag,out leagueInfo);
                //its active and of the right tag && available
                if(t.StartDate <= now && t.EndDate >=now && t.Tag == tournamentTag && leagueInfo.IsAvailable) {
                    tournamentID = t.ID;
                    break;
                }
                if( tournamentID == string.Empty ) {
                    tournamentID = configs.m_defaultLeagueID;
                }
            }
            return tournamentID;
        }
        
        /// <summary>
        /// Refreshs the league data by getting the latest rewards history, and placing
        /// the user on the leaderboard around their current prestige.
        /// </summary>
        /// <returns>The data.</returns>
        public void RefreshLeagueData(Action<TournamentRequestResult,TournamentData> resultHandler)
        {
            if(m_activeTournament!=null)
            {
                // The default tournament is answered locally and then assigned to itself, so
                // listeners get ActiveLeagueChangedEvent again; the handler runs first.
                if(m_activeTournament.IsDefaultTournament)
                {
                    if(resultHandler!=null) {
                        resultHandler(new TournamentRequestResult(true,
                            k_defaultLeagueMsg,
                            (int)RequestCode.DefaultLeague),
                                      m_activeTournament);
                    }
                    ActiveTournament = m_activeTournament;
                } else {
                    RefreshLeagueData(m_activeTournament.ID,resultHandler);
                }
            } else {
                TournamentRequestResult result = new TournamentRequestResult{
                    m_code=400,
                  m_message = "no active tournament available",
                    m_wasSuccess = false
                };
                if(resultHandler!=null)
                {
                    resultHandler(result,null);
                }
            }
        }
        
        protected void RefreshLeagueData(
            string tournamentID,
            Action<TournamentRequestResult,
            TournamentData> resultHandler
            )
        {
            Action<TournamentRequestResult,TournamentData> resultHandlerWrapper
                = (result,data) =>
            {
                // ActiveTournament takes whatever the fetch returned, whether or not the request
                // succeeded.
                ActiveTournament = data;
                if(resultHandler!=null) {
                    resultHandler(result,m_activeTournament);
                }
            };
            m_tournamentStrategy.GetTournamentForPlayer(tournamentID,m_leaguePlayer.ID,resultHandlerWrapper);
        }

        /// <summary>
        /// Adds the rewards which will eventually call ClaimRewards so any animation
        /// related to it can start playing.
        /// </summary>
        /// <param name="rewardID">Reward I.</param>
        /// <param name="rewardsData">Rewards data.</param>
        public void AddRewards(int rewardID,LeagueResultData rewardsData) {
            // A duplicate ID keeps the first entry and raises RewardsAlreadyAdded with a null
            // result instead of a pending event.
            if (!m_pendingRewards.ContainsKey(rewardID))
            {
                m_pendingRewards[rewardID] = rewardsData;
                FireRewardsPendingEvent(rewardID);
            }
            else
            {
                FireErrorEvent(
                        LeagueError.RewardsAlreadyAdded,
                        null);
            }
        }
        
        /// <summary>
        /// Pending rewards ID's such as when league rewards
        /// should be collected and tool tips shown
        /// </summary>
        public void GetPendingRewardIDs(out List<int> rewardIDs)
        {
            rewardIDs = null;
            if (m_pendingRewards != null) {
                // Returns a snapshot list, so claiming rewards while iterating over it does not
                // change it.
                rewardIDs = new List<int>(m_pendingRewards.Keys);
            }
        }

        public void GetRewards(ref Dictionary<int, LeagueResultData> rewards)
        {
            if (rewards == null)
            {
                throw new ArgumentNullException("rewards", "dictionary cannot be null");
            }

            // The caller's dictionary is cleared and refilled with copies, so changes to those
            // objects do not reach the pending set. The copy constructor shares each Rewards
            // array.
            rewards.Clear();
            foreach (KeyValuePair<int, LeagueResultData> reward in m_pendingRewards)
            {
                rewards[reward.Key] = new LeagueResultData(reward.Value);
            }
        }

        /// <summary>
        /// After the animation is playing we can claim the rewards and pass off
        /// to player.
        /// </summary>
        /// <param name="rewardID">Reward I.</param>
        public LeagueResultData ClaimRewards(int rewardID) {
            LeagueResultData out_data = null;
            if (m_pendingRewards != null) {
                m_pendingRewards.TryGetValue(rewardID,out out_data);
                // Only an ID that was pending raises RewardsCollectedEvent; an unknown ID returns
                // null.
                if(out_data!=null) {
                    m_pendingRewards.Remove(rewardID);
                    FireRewardsCollectedEvent(rewardID);
                }
            }

            // Checked after every call, so claiming an unknown ID while nothing is pending still
            // raises AllPendingRewardsClaimed.
            if (m_pendingRewards.Count <= 0 && AllPendingRewardsClaimed != null) {
                AllPendingRewardsClaimed(m_pendingRewards.Count);
            }
            return out_data;
        }
        
        /// <summary>
        /// Gets the league time remaining.
        /// </summary>
        /// <returns>handler.</returns>
        public void GetLeagueTimeRemaining(Action<TournamentRequestResult,int> handler)
        {
            if(ActiveTournament!=null) {
                Action<Alvotia.RestfulService.ServerTimeResult> timeResultHandler
                    = (timeResult)=> {
                    // The tournament is checked again because it can change before the server time
                    // arrives.
                    if( timeResult != null && ActiveTournament!=null)
                    {
                        DateTime endDate = ActiveTournament.EndDate;
                        // EndDate is turned into seconds since the Unix epoch and compared with
                        // the server's seconds. Example: an end at 1,000,600 seconds and a server
                        // time of 1,000,000 give 600. The result is negative once the tournament
                        // has ended.
                        TimeSpan dateDiff = endDate-new DateTime(1970,1,1,0,0,0,DateTimeKind.Utc);
                        int endSeconds = (int)dateDiff.TotalSeconds;
                        int timeRemaining = endSeconds - timeResult.seconds;
                        if(handler!=null) {
                            handler(new TournamentRequestResult(),timeRemaining);
                        }
                    } else if(handler!=null) {
                        handler(new TournamentRequestResult(
                            false,
                            "no time result",
                            400),0);
                    }
                };
                // Request errors, a missing time result and a missing tournament all report 0
                // seconds with a failure result.
                Action<Exception> errorHandler = (error)=> {
                    if(handler!=null) {
                        handler(new TournamentRequestResult(
                            false,
                            error.Message,
                            400),0);
                    }
                };
                Alvotia.RestfulService.ServiceSession.AddRequest(
                    Alvotia.RestfulService.ServerTime.Do(),timeResultHandler,errorHandler);
            } else if(handler!=null) {
                handler(new TournamentRequestResult(
                    false,
                    "no active tournament available",
                    400),0);
            }
        }
        #endregion

        #region listener events
        
        /// <summary>
        /// Each Fire helper checks for subscribers first, because invoking an event with none would
        /// throw.
        /// </summary>
        protected void FireActiveLeagueChangedEvent(TournamentData tournamentData) {
            if(ActiveLeagueChangedEvent!=null) {
                ActiveLeagueChangedEvent(tournamentData);
            }
        }
        
        protected void FirePrestigeChangedEvent(string playerID, int score) {
            if(PrestigeChangedEvent!=null) {
                PrestigeChangedEvent(playerID,score);
            }
        }
        
        protected void FireLeaderboardChangedEvent(LeaderboardData leaderboard) {
            if(LeaderboardChangedEvent!=null) {
                LeaderboardChangedEvent(leaderboard);
            }
        }
        
        protected void FireErrorEvent(LeagueError error,TournamentRequestResult result)
        {
            if(LeagueErrorEvent!=null) {
                LeagueErrorEvent(error,result);
            }
        }

        protected void FireRewardsPendingEvent(int rewardID) {
            if(RewardsPendingEvent!=null) {
                RewardsPendingEvent(rewardID);
            }
        }

        protected void FireRewardsCollectedEvent(int rewardID) {
            if(RewardsCollectedEvent!=null) {
                RewardsCollectedEvent(rewardID);
            }
        }
        #endregion
    }
    
    /// <summary>
    /// Outcome of one ended tournament for one player: its placement, bracket, score and reward
    /// pairs. The setters are protected, so outside code can only read it.
    /// </summary>
    public class LeagueResultData {
        public LeagueResultData(
            string leagueID,
            int leaderID,
            int placement,
            LeagueData.LeagueBracket bracket,
            KeyValuePair<string,int>[] rewards,
            int score
            ) {
            LeagueID = leagueID;
            LeaderboardID = leaderID;
            LeaderboardPlacement = placement;
            Bracket = bracket;
            Rewards = rewards;
            LeaderboardScore = score;
        }

        /// <summary>
        /// Copies each property; the Rewards array is the same instance as in the source.
        /// </summary>
        public LeagueResultData(LeagueResultData data) {
            LeagueID = data.LeagueID;
            LeaderboardID = data.LeaderboardID;
            LeaderboardPlacement = data.LeaderboardPlacement;
            Bracket = data.Bracket;
            Rewards = data.Rewards;
            LeaderboardScore = data.LeaderboardScore;
        }

        public string LeagueID {
            get;
            protected set;
        }
        
        public int LeaderboardID {
            get;
            protected set;
        }
        
        public int LeaderboardScore {
            get;
            protected set;
        }
        
        public int LeaderboardPlacement {
            get;
            protected set;
        }
        
        public LeagueData.LeagueBracket Bracket {
            get;
            protected set;
        }
        
        public KeyValuePair<string,int>[] Rewards {
            get;
            protected set;
        }
    }
}
