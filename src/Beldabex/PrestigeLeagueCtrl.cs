/*
 * Drives a player's prestige league from a Unity component. After InitializeLeague stores the
 * configs and player and subscribes to the player's PrestigeLeagueData events, a coroutine either
 * joins a tournament or refreshes the active one. Each time the league reports a non-null active
 * tournament, a countdown coroutine asks for the remaining time, sleeps that long in real time and
 * then checks again. When the tournament has ended, it reads the final leaderboard, turns the
 * player's position into a bracket, queues that bracket's rewards and joins the next tournament.
 * Server calls are callback based, so each coroutine waits on a local flag that its callback
 * clears.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Beldabex {
    public class PrestigeLeagueCtrl : MonoBehaviour {
        protected Player m_player;
        protected PrestigeLeagueConfigs m_configs;
        /// <summary>
        /// The player's league object. Every server request and event subscription here goes
        /// through it, so it must be set before any coroutine in this class runs.
        /// </summary>
        protected PrestigeLeagueData m_league;
        /// <summary>
        /// Handle of the running countdown, kept so StartTournamentCountdown can stop it before
        /// starting another and at most one countdown runs.
        /// </summary>
        protected Coroutine m_countdownRoutine;
        public bool m_allowDebug = true;
        #region properties
        public Player Player {get{return m_player;}}
        public PrestigeLeagueConfigs Configs {get{return m_configs;}}
        /// <summary>
        /// Debug logging needs both the inspector flag and a development build.
        /// </summary>
        public bool AllowDebug {get {return m_allowDebug && Debug.isDebugBuild;}}
        #endregion
        #region methods
        public virtual void InitializeLeague(
        PrestigeLeagueConfigs configs,
        Player player,
        Action<TournamentRequestResult> resultHandler
        ) {
            // Both arguments are required; when both are null the exception names configs.
            if(configs==null || player==null) {
                throw new ArgumentNullException(configs==null?"configs":"player");
            }
            m_configs = configs;
            m_player = player;
            if(m_player!=null) {
                m_league = m_player.PrestigeLeague;
                // Subscribing before Init starts matters. Joining or refreshing sets
                // ActiveTournament, and its change event is what starts the countdown in
                // OnActiveLeagueUpdated.
                m_league.ActiveLeagueChangedEvent += OnActiveLeagueUpdated;
                m_league.LeaderboardChangedEvent += OnLeaderboardUpdated;
                m_league.PrestigeChangedEvent += OnPrestigeChanged;
                m_league.RewardsPendingEvent += OnRewardsAdded;
                m_league.LeagueErrorEvent += OnLeagueErrorOccured;
            }
            StartCoroutine(Init(resultHandler));
        }
        
        /// <summary>
        /// Connects the to tournament or join one depending on initial state.
        /// </summary>
        protected IEnumerator Init(Action<TournamentRequestResult> resultHandler)
        {
            TournamentData activeTournament = m_league.ActiveTournament;
            // Adapts the two-argument callbacks of join and refresh to the caller's one-argument
            // handler; the tournament data is dropped.
            Action<TournamentRequestResult,TournamentData> handler
                = delegate(TournamentRequestResult result,TournamentData data) {
                    if(resultHandler!=null) {
                        resultHandler(result);
                    }
                };
            // With no tournament yet the player joins one; otherwise the existing tournament is
            // fetched again from the server.
            if(activeTournament == null) {
                yield return JoinTournament(handler);
            } else {
                yield return RefreshTournament(handler);
            }
            yield break;
        }
        
        /// <summary>
        /// At application quit.
        /// </summary>
        protected virtual void OnDestroy()
        {
            // Removes the same five handlers added in InitializeLeague, so the league object stops
            // calling into a destroyed component.
            if ((bool)m_player && m_league!=null)
            {
                m_league.PrestigeChangedEvent -= OnPrestigeChanged;
                m_league.ActiveLeagueChangedEvent -= OnActiveLeagueUpdated;
                m_league.RewardsPendingEvent -= OnRewardsAdded;
                m_league.LeaderboardChangedEvent -= OnLeaderboardUpdated;
                m_league.LeagueErrorEvent -= OnLeagueErrorOccured;
            }
        }
        #endregion
        #region server methods
        /// <summary>
        /// Joins with BeldabexResources.PrestigeLeagueConfigs, not m_configs.
        /// </summary>
        protected IEnumerator JoinTournament
        (Action<TournamentRequestResult,TournamentData> resultHandler)
        {
            bool waiting = false;
            Action<TournamentRequestResult,TournamentData> joinHandler = delegate (
                TournamentRequestResult joinResult,
                TournamentData joinData
                )
            {
                waiting = false;
                if(joinResult!=null)
                {
                    if( joinResult.m_wasSuccess == false && AllowDebug)
                        {Debug.Log(string.Format("no tournament available"));}
                }
                if(resultHandler!=null)
                {
                    resultHandler(joinResult,joinData);
                }
            };
            // The flag is raised before the request, so a callback that runs synchronously inside
            // the call still clears it and the WaitWhile ends at once.
            waiting = true;
            m_league.JoinTournament(BeldabexResources.PrestigeLeagueConfigs,joinHandler);
            yield return new WaitWhile(()=>waiting);
        }
        
        private IEnumerator RefreshTournament(
        Action<TournamentRequestResult,TournamentData> resultHandler
        ) {
            bool waiting = true;
            Action<TournamentRequestResult,TournamentData> handler
            = delegate (
                TournamentRequestResult result,
                TournamentData data
                ) {
                waiting = false;
                if(resultHandler!=null) {
                    resultHandler(result,data);
                }
            };
            m_league.RefreshLeagueData(handler);
            yield return new WaitWhile(()=>waiting);
        }
        #endregion
        #region countdown routine
        /// <summary>
        /// Stopping the previous routine first keeps a single countdown alive even when the active
        /// tournament changes repeatedly.
        /// </summary>
        protected void StartTournamentCountdown()
        {
            if(m_countdownRoutine!=null)
            {
                StopCoroutine(m_countdownRoutine);
                m_countdownRoutine = null;
            }
            // Without an active tournament no countdown runs; a later ActiveLeagueChangedEvent
            // starts one.
            if(m_league.ActiveTournament == null)
            {
                return;
            }
            m_countdownRoutine = StartCoroutine(TournamentCountDown());
        }
        
        /// <summary>
        /// Tournament count down coroutine
        /// </summary>
        /// <returns>Coroutine.</returns>
        protected IEnumerator TournamentCountDown()
        {
            int endsIn = 0;
            bool waiting = true;
            // endsIn stays 0 on a failed request or a non-positive remaining time, which sends the
            // routine to the expiry branch.
            Action<TournamentRequestResult,int> timeHandler
                = delegate(TournamentRequestResult result,int timeRemaining)
            {
                waiting = false;
                if(timeRemaining>0) {
                    endsIn = timeRemaining;
                }
            };
            m_league.GetLeagueTimeRemaining(timeHandler);
            yield return new WaitWhile(()=>waiting);
            // Expiry is assumed when no time remains, the tournament is gone, or a default
            // tournament reports more time than the configured default length. Example: with
            // m_defaultLeagueEndTime 60, a default tournament reporting 45 seconds waits 45
            // seconds, while one reporting 90 is treated as expired.
            if(endsIn <= 0
                || m_league.ActiveTournament == null 
                || (m_league.ActiveTournament.IsDefaultTournament && endsIn > m_configs.m_defaultLeagueEndTime))
            {
                yield return HandleTournamentExpired();
            }
            else
            {
                // The real-time wait ignores Time.timeScale. Afterwards the routine restarts
                // itself, so the remaining time is asked for again rather than assumed to be zero.
                yield return new WaitForSecondsRealtime(endsIn);
                StartTournamentCountdown();
            }
            yield break;
        }
        /// <summary>
        /// Handles what to do when tournament expires
        /// </summary>
        /// <returns>Coroutine.</returns>
        protected IEnumerator HandleTournamentExpired()
        {
            bool waiting = true;
            // Captured before the refresh, so the callback scores the tournament that ended even
            // after a later join replaces ActiveTournament.
            TournamentData activeTournament = m_league.ActiveTournament;
            string playerID = m_player.playerID;
            Action<TournamentRequestResult,LeaderboardData> refreshHandler
                = delegate (
                TournamentRequestResult result,
                LeaderboardData data
                )
            {
                waiting = false;
                if(result.m_wasSuccess == true)
                {
                    int leaderboardPosition = activeTournament.Leaderboard.GetPositionForPlayer(playerID);
                    // A player missing from the leaderboard is ranked last, at MaxParticipants, so
                    // the lowest bracket covering that position applies.
                    if(leaderboardPosition == -1) {
                        leaderboardPosition = activeTournament.MaxParticipants;
                    }
                    // GetBracketForPosition picks the bracket with the smallest threshold at or
                    // above the position and falls back to Bronze. Example: with thresholds 3, 10
                    // and 50, position 7 gives the bracket at 10.
                    LeagueData.LeagueBracket bracket = m_configs.GetBracketForPosition(leaderboardPosition,LeagueData.LeagueBracket.Bronze);
                    KeyValuePair<string,int>[] rewards = m_configs.GetLeagueRewardsForBracket(activeTournament.Tag,bracket);
                    if(rewards!=null)
                    {
                        LeagueResultData result_data = new LeagueResultData(
                            activeTournament.ID,
                            activeTournament.Leaderboard.ID,
                            leaderboardPosition,
                            bracket,
                            rewards,
                            data.Scores.ContainsKey(playerID) ? data.Scores[playerID] : 0
                            );
                        // The ID comes from the tournament ID plus the leaderboard ID. The same
                        // ended leaderboard therefore yields the same ID, and AddRewards rejects
                        // it as a duplicate.
                        int rewardsID = (activeTournament.ID+activeTournament.Leaderboard.ID.ToString()).GetHashCode();
                        m_league.AddRewards(rewardsID,result_data);
                    }

                    // Track prestige league ended in analytics
                    if (m_player != null && m_player.Resources.Contains("prestige_league_cert"))
                    {
                        Alvotia.Singleton<BeldabexAnalytics>.Instance.LogPrestigeLeagueEnded(
                            activeTournament.Tag, 
                            data.Scores.ContainsKey(playerID) ? data.Scores[playerID] : -1,
                            bracket.ToString(),
                            m_player.PlayerData.TournamentStats.ArrangementOrderCount,
                            m_player.PlayerData.TournamentStats.PersonalOrderCount);
                    }
                    
                    // Stats are cleared only after a successful refresh, once the analytics call
                    // has read them.
                    m_player.PlayerData.TournamentStats.Reset();
                }
            };
            if(activeTournament!=null) {
				// The final leaderboard is read unless this is the default league and default
				// leagues are not allowed. In every case the routine then joins a new tournament.
				if (m_league.AllowDefaultLeague || activeTournament.ID != m_configs.m_defaultLeagueID) {
					m_league.RefreshLeaderboard (refreshHandler);
					yield return new WaitWhile (() => waiting);
				}
            }
            yield return JoinTournament(JoinTournamentResultHandler);
        }
        #endregion
        #region listener callback methods
        protected void OnPrestigeChanged(string playerID, int score) {
            
        }
        
        /// <summary>
        /// A non-null tournament restarts the countdown and marks the GameState component dirty so
        /// it is saved. A null tournament starts a new join.
        /// </summary>
        protected void OnActiveLeagueUpdated(TournamentData tournamentData)
        {
            if(tournamentData!=null)
            {
                if(AllowDebug) {
                    Debug.Log(m_league.ActiveTournament.ToString());
                }
                StartTournamentCountdown();
                SaveChanges();
            }
            else
            {
                StartCoroutine(JoinTournament(JoinTournamentResultHandler));
            }
        }

        protected void SaveChanges() {
             m_player.MarkComponentDirty(Beldabex.Player.PlayerComponent.GameState);
        }
        
        protected void OnLeaderboardUpdated(LeaderboardData leaderboard)
        {
            if(AllowDebug) {
                Debug.LogFormat("PrestigeLeagueCtrl.OnLeaderboardUpdated: leaderboard={0}",
                    m_league.ActiveTournament.Leaderboard.ToString());
            }
        }
        
        protected void OnRewardsAdded(int rewardsID)
        {
            
        }
        
        /// <summary>
        /// Raises the all rewards claimed event.
        /// </summary>
        /// <param name="count">Count.</param>
        protected void OnAllRewardsClaimed(int count = 0) {
            // Unlike the other logging here, this checks only the flag and not the debug build.
            if(m_allowDebug) {
                Debug.Log("OnAllRewardsClaimed and player is now joining an active tournament.");
            }
            if(m_player != null) {
                // The handler removes itself, so it runs once per subscription.
                m_player.PrestigeLeague.AllPendingRewardsClaimed -= OnAllRewardsClaimed;
            }
            // Unity's overloaded equality makes a destroyed component compare equal to null, so no
            // coroutine is started on it.
            if(this!=null) {
                StartCoroutine(JoinTournament(JoinTournamentResultHandler));
            }
        }

		/// <summary>
		/// Ons the join tournament result handler.
		/// </summary>
		/// <param name="requestResult">Request result.</param>
		/// <param name="data">Data.</param>
        protected void JoinTournamentResultHandler(
            TournamentRequestResult requestResult,
            TournamentData data)
        {
            if(AllowDebug) {
                string resultString = (requestResult == null)?"request result=null":requestResult.m_message;
                Debug.LogFormat("PrestigeLeagueCtrl.JoinTournamentResultHandler: result={0} data={1}",
                    resultString,
                    data);
            }
			// Stats are reset after every join attempt, whether it succeeded or not.
			m_player.PlayerData.TournamentStats.Reset();
        }
        
        protected void OnLeagueErrorOccured(PrestigeLeagueData.LeagueError error,TournamentRequestResult result) {
            // Only join and score-posting errors are handled. Other error kinds,
            // RewardsAlreadyAdded among them, are ignored.
            switch(error) {
                case PrestigeLeagueData.LeagueError.JoinTournament: {
                    OnJoinTournamentFailed(result);
                } break;
                case PrestigeLeagueData.LeagueError.PostScore: {
                    OnPostScoreFailed(result);
                } break;
            }
        }
        
        protected void OnJoinTournamentFailed(TournamentRequestResult requestResult) {
            if(AllowDebug) {
                Debug.LogFormat("PrestigeLeagueCtrl.OnJoinTournamentFailed: result={0}",
                    requestResult.m_message);
            }
        }
        
        protected void OnPostScoreFailed(TournamentRequestResult requestResult) {
            if(AllowDebug) {
                Debug.LogFormat("PrestigeLeagueCtrl.OnPostScoreFailed: result={0}",
                    requestResult.m_message);
            }
        }
        #endregion
    }
}
