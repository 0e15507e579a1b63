/*
 * Drives a prestige league banner and the leaderboard dialog it opens. Start subscribes to the
 * local player's league data events; league changes and prestige or leaderboard events update the
 * rank text and banner colours, and a league change also starts a leaderboard rebuild. OnSelected
 * creates the dialog view once, gives it this object as its data, and starts a countdown coroutine
 * and a periodic banner refresh coroutine. The rebuild coroutine fills m_leaderboard with one row
 * per scored player, fetching profiles for players it has no row for, then sorts by rank and
 * inserts bracket header rows that CellAtIndex turns into reward cells.
 * m_leaderboardRefreshRoutine and m_tournamentCellsDirty keep one rebuild running at a time and
 * make it repeat when a newer request arrives mid-flight.
 */
using Alvotia;
using Alvotia.ResourceManagement;
using Alvotia.SceneManagement;
using Alvotia.UserInterface;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


namespace Beldabex
{
    public class PrestigeProfileCtrl : DataSource
    {

        #region Inspector

        /// <summary>
        /// Its IsOpen bool is driven by OnActiveLeagueChanged; every use checks it for null, so it
        /// may be left unassigned.
        /// </summary>
        [SerializeField]
        private Animator m_animator;
        private const string k_loadingDlgFilePath = "Prefabs/Beldabex/Prestige/PrestigeLoadingDlg";
        [SerializeField]
        private TextMeshProUGUI m_prestigeRank;
        [SerializeField]
        private Image m_prestigeBanner;
        [SerializeField]
        private Image m_prestigeRod;
        /// <summary>
        /// Banner and rod colours are chosen per bracket in SetBannerColour: Gold uses red and
        /// gold, Silver blue and silver, Bronze purple and bronze.
        /// </summary>
        private Color m_bannerRed = new Color (0.757f, 0.153f, 0.176f);
        private Color m_bannerBlue = new Color (0.00f, 0.443f, 0.737f);
        private Color m_bannerPurple = new Color (0.576f, 0.153f, 0.561f);

        private Color m_poleGold = new Color (1.00f, 0.784f, 0.239f);
        private Color m_poleSilver = new Color (0.918f, 0.965f, 0.984f);
        private Color m_poleBronze = new Color (0.898f, 0.525f, 0.00f);

        #endregion

        #region Properties

        /// <summary>
        /// Counts player rows and bracket header rows alike, since both become scroll cells.
        /// </summary>
        public override int NumberOfCells
        {
            get
            {
                return m_leaderboard.Count;
            }
        }
        #endregion

        #region Data members

        private const string k_timeRemainingMsg = "Time Remaining: ";
        private const string k_defaultPrestigeMsg = "Welcome to the Prestige Leaderboard!";
        /// <summary>
        /// Only the starting value of m_updateBannerInSeconds; Start replaces it with the
        /// configured banner refresh interval.
        /// </summary>
        private const float k_updateBannerDefault = 20.0f;
        /// <summary>
        /// Start clears this outside debug builds, so the visitation logs appear only in a debug
        /// build with the flag set.
        /// </summary>
        public bool m_allowDebug = false;
        protected Player m_player;
        protected PrestigeProfileView m_view;
        protected PrestigeLeagueData m_prestigeLeagueData;
        /// <summary>
        /// Holds two kinds of rows: player rows (isPlayer true) with name, rank, level and score,
        /// and bracket header rows with a bracket and reward amounts.
        /// </summary>
        protected List<LeaderboardEntry> m_leaderboard = new List<LeaderboardEntry>();
        /// <summary>
        /// Seconds left until BannerRefresh_cr asks for another leaderboard refresh; it is not
        /// reset when that coroutine restarts, so the remaining time carries over.
        /// </summary>
        private float m_updateBannerInSeconds = k_updateBannerDefault;
        /// <summary>
        /// Seconds left in the league, set by RefreshTimeRemaning's callback and counted down by
        /// TimeCheck_cr.
        /// </summary>
        private float m_leagueTimeRemaining;
        /// <summary>
        /// Set by every StartLeaderboardRefresh call and cleared when RefreshLeaderboard starts
        /// building rows; if it is set again when the build finishes, the build is repeated.
        /// </summary>
        private bool m_tournamentCellsDirty;
        /// <summary>
        /// Non-null while a RefreshLeaderboard run is in progress; during that time
        /// StartLeaderboardRefresh starts no second run and BannerRefresh_cr skips its refresh
        /// request.
        /// </summary>
        private Coroutine m_leaderboardRefreshRoutine;
        protected Coroutine m_timeCheckCoroutine;
        protected Coroutine m_refreshBannerCoroutine;
        public delegate void ActiveTournamentEventData(TournamentData data);
        /// <summary>
        /// Raised from TimeCheck_cr with the active tournament once the countdown ends; it is
        /// static, so listeners hear it from any instance.
        /// </summary>
        public static event ActiveTournamentEventData ActiveTournamentEnded;
        /// <summary>
        /// Scratch objects reused for every profile response in RefreshLeaderboard; the settings
        /// object is reset before each deserialize.
        /// </summary>
        private Alvotia.Settings m_settingsSurogate = new Alvotia.Settings();
        private SettingsSerializer m_settingsSerializer = new SettingsSerializer("settings");
        private Alvotia.Progression.Experience.ExperienceManager<BeldabexLevelData> m_experienceSurogate = new Alvotia.Progression.Experience.ExperienceManager<BeldabexLevelData>();
        private XpJsonSerializer m_experienceSerializer = new XpJsonSerializer("player_experience");

        #endregion

        #region Unity Messages

        /// <summary>
        /// League events are subscribed here and removed in OnDestroy, so they follow the object's
        /// lifetime; with no local player or league data nothing is subscribed.
        /// </summary>
        protected void Start()
        {
            m_allowDebug = (Debug.isDebugBuild && m_allowDebug);
            m_leagueTimeRemaining = 0.0f;
            m_player = PlayerManager.Instance.LocalPlayer;
            m_updateBannerInSeconds = BeldabexResources.PrestigeLeagueConfigs.m_bannerRefreshInterval;
            if (m_player != null)
            {
                m_prestigeLeagueData = m_player.PrestigeLeague;
                if (m_prestigeLeagueData != null)
                {
                    m_prestigeLeagueData.PrestigeChangedEvent += OnPrestigeChanged;
                    m_prestigeLeagueData.LeaderboardChangedEvent += OnLeaderboardChanged;
                    m_prestigeLeagueData.ActiveLeagueChangedEvent += OnActiveLeagueChanged;
                }
            }
        }

        protected void OnDestroy()
        {
            if (m_prestigeLeagueData != null)
            {
                m_prestigeLeagueData.PrestigeChangedEvent -= OnPrestigeChanged;
                m_prestigeLeagueData.LeaderboardChangedEvent -= OnLeaderboardChanged;
                m_prestigeLeagueData.ActiveLeagueChangedEvent -= OnActiveLeagueChanged;
            }
        }

        /// <summary>
        /// The visitation event is static on PrestigeRankView and is tied to enable and disable, so
        /// a disabled controller ignores visit requests.
        /// </summary>
        protected void OnEnable()
        {
            PrestigeRankView.PlayerVisitationRequestEvent += OnGardenVisitationPressed;
        }

        protected void OnDisable()
        {
            PrestigeRankView.PlayerVisitationRequestEvent -= OnGardenVisitationPressed;
        }

        #endregion

        #region DataSource Interface

        /// <summary>
        /// Player rows fill name, rank, level and score and pass the player id to the cell; header
        /// rows fill coins, gems and keys and pass their bracket. Cells of another type, indices
        /// past the end and null rows are left untouched.
        /// </summary>
        public override void CellAtIndex(InfiniteScrollCell cell, int index)
        {
            PrestigeRankView prestigeProfileCell = cell as PrestigeRankView;
            if ((prestigeProfileCell != null) && (index < m_leaderboard.Count))
            {
                LeaderboardEntry entry = m_leaderboard[index];

                if (entry != null)
                {
                    PlayerRankData data = new PlayerRankData();

                    if (entry.isPlayer)
                    {
                        data.name = entry.name;
                        data.position = entry.rank;
                        data.level = entry.level;
                        data.score = entry.score;

                        prestigeProfileCell.SetPlayerData(data, entry.id);
                    }
                    else
                    {
                        data.coins = entry.coins;
                        data.gems = entry.gems;
                        data.keys = entry.keys;

                        prestigeProfileCell.SetRankData(data, entry.bracket);
                    }
                }
            }
        }

        #endregion

        #region Callbacks

        /// <summary>
        /// Ignored while the object is inactive; otherwise it sets the banner animation, clears all
        /// rows, starts a rebuild from the new tournament's leaderboard and restarts the countdown.
        /// </summary>
        protected void OnActiveLeagueChanged(TournamentData data)
        {
            if ((gameObject.activeSelf == false) || (gameObject.activeInHierarchy == false))
            {
                return;
            }
            // IsOpen becomes true only when default leagues are not allowed, a tournament is
            // active and its ID differs from the configured default league ID; every other case
            // closes it.
            if ((m_prestigeLeagueData != null) && (m_prestigeLeagueData.ActiveTournament != null) && (m_prestigeLeagueData.AllowDefaultLeague == false))
            {
                if (m_prestigeLeagueData.ActiveTournament.ID == BeldabexResources.PrestigeLeagueConfigs.m_defaultLeagueID)
                {
                    if(m_animator != null)
                    {
                        m_animator.SetBool("IsOpen", false);
                    }
                }
                else if (m_prestigeLeagueData.ActiveTournament != null)
                {
                    if(m_animator != null)
                    {
                        m_animator.SetBool("IsOpen", true);
                    }
                }
            }
            else
            {
                if (m_animator != null)
                {
                    m_animator.SetBool("IsOpen", false);
                }
            }
            if (m_view != null)
            {
                m_view.NextState = PrestigeProfileView.State.Unavailable;
            }

            // With the rows cleared, the rebuild finds no existing entries and requests a profile
            // for every scored player.
            m_leaderboard.Clear();
            if (data != null && data.Leaderboard != null)
            {
                SetBannerForLeaderboard(data.Leaderboard);
                StartLeaderboardRefresh(data.Leaderboard);
            }
            else if (m_view)
            {
                m_view.NextState = PrestigeProfileView.State.Rest;
                if (m_view.gameObject.activeInHierarchy)
                    m_view.Show();
            }
            RefreshTimeRemaning();
            // The old countdown is stopped before a new one starts so only one TimeCheck_cr runs;
            // the new one reads m_leagueTimeRemaining as it stands when it starts.
            if(m_timeCheckCoroutine != null)
            {
                StopCoroutine(m_timeCheckCoroutine);
                m_timeCheckCoroutine = null;
            }
            m_timeCheckCoroutine = StartCoroutine(TimeCheck_cr());
        }

        /// <summary>
        /// The player ID and score arguments are not used; the banner is redrawn from a freshly
        /// fetched leaderboard, and an unsuccessful fetch leaves it as it was.
        /// </summary>
        protected void OnPrestigeChanged(string playerID, int score)
        {
            m_player.PrestigeLeague.RefreshLeaderboard((TournamentRequestResult result, LeaderboardData prestigeLeaderboard) =>
            {
                if (result.m_wasSuccess)
                {
                    SetBannerForLeaderboard(prestigeLeaderboard);
                }
            });
        }

        protected void OnLeaderboardChanged(LeaderboardData leaderboard)
        {
            if (leaderboard != null)
            {
                SetBannerForLeaderboard(leaderboard);
            }
        }

        #endregion

        #region Coroutines

        /// <summary>
        /// Every call marks the rows dirty, but a coroutine starts only when none is running and
        /// the object is active; a running one sees the flag at its end and builds again.
        /// </summary>
        protected void StartLeaderboardRefresh(LeaderboardData prestigeLeaderboard)
        {
            m_tournamentCellsDirty = true;

            if (gameObject.activeSelf && gameObject.activeInHierarchy && m_leaderboardRefreshRoutine == null)
            {
                m_leaderboardRefreshRoutine = StartCoroutine(RefreshLeaderboard(prestigeLeaderboard));
            }
        }

        protected void RefreshTimeRemaning()
        {
            // The result is not checked: the reported seconds are stored as given, and only a
            // positive value moves the dialog's next state to Leaderboard.
            Action<TournamentRequestResult, int> updateTimeRemaining = (TournamentRequestResult result, int timeRemaining) =>
            {
                m_leagueTimeRemaining = timeRemaining;
                if ((m_view != null) && (timeRemaining > 0.0f))
                {
                    m_view.NextState = PrestigeProfileView.State.Leaderboard;
                }
            };
            m_prestigeLeagueData.GetLeagueTimeRemaining(updateTimeRemaining);
        }

        protected IEnumerator RefreshLeaderboard(LeaderboardData prestigeLeaderboard)
        {
       
            // One frame first, so StartLeaderboardRefresh has stored this routine before it can end.
            yield return null;
            // For the default league, when default leagues are not allowed, no rows are built and
            // the dialog shows its Rest state.
            if (m_prestigeLeagueData.AllowDefaultLeague == false 
                && m_prestigeLeagueData.ActiveTournament != null 
                && m_prestigeLeagueData.ActiveTournament.ID == BeldabexResources.PrestigeLeagueConfigs.m_defaultLeagueID)
            {
                if (m_view != null)
                {
                    m_view.NextState = PrestigeProfileView.State.Rest;
                    if (m_view.gameObject.activeInHierarchy)
                        m_view.Show();
                }
            }
            else
            {
                m_tournamentCellsDirty = false;
                Dictionary<string, int> scores = (prestigeLeaderboard != null) ? prestigeLeaderboard.Scores : null;

                // Counts profile requests still unanswered; each request adds one and either
                // callback takes one away, so the WaitWhile below resumes once every request has
                // been answered.
                int requestCount = 0;
                Action <Alvotia.RestfulService.StorageGetResult> RequestSucceeded = delegate (Alvotia.RestfulService.StorageGetResult result)
                {

                    // Settings are reset first so tags from a previous response cannot carry into
                    // this player's row. An ArgumentException from either deserializer is logged
                    // and the row is still added, with the name taken from the default passed to
                    // GetTag when the tag is missing.
                    m_settingsSurogate.Reset();
                    try
                    {
                        m_settingsSerializer.Deserialize(result.storage_data, ref m_settingsSurogate);
                    }
                    catch(ArgumentException ex)
                    {
                        UnityEngine.Debug.LogFormat("Unhandled serialization exception={0}", ex.ToString());
                    }
                    try
                    {
                        m_experienceSurogate = m_experienceSerializer.Deserialize(result.storage_data);
                    }
                    catch (ArgumentException ex)
                    {
                        UnityEngine.Debug.LogFormat("Unhandled serialization exception={0}", ex.ToString());
                    }

                    LeaderboardEntry player = new LeaderboardEntry();
                    player.isPlayer = true;
                    player.id = result.user_id;
                    player.name = m_settingsSurogate.GetTag("garden_name", "Local Garden");
                    player.score = scores[result.user_id];
                    player.rank = prestigeLeaderboard.GetPositionForPlayer(result.user_id);
                    // A null experience result gives level 1.
                    player.level = (m_experienceSurogate == null)? 1: m_experienceSurogate.Level;
                    m_leaderboard.Add(player);

                    // Reads back the row just added; when it belongs to the local player, it also
                    // fills the dialog's local player info.
                    LeaderboardEntry playerRetrieved = m_leaderboard[m_leaderboard.Count - 1];
                    if (m_player.playerID == playerRetrieved.id && m_view != null)
                    {
                        m_view.SetLocalPlayerInfo(playerRetrieved);
                    }
                    requestCount--;
                };
                // A failed profile request still adds a placeholder player row with an empty id
                // and rank -1. This keeps the counter balanced and the row count steady.
                Action <Exception> RequestFailed = delegate (Exception error)
                {
                    m_leaderboard.Add(new LeaderboardEntry()
                    {
                        isPlayer = true,
                        id = string.Empty,
                        name = "Local Garden",
                        score = 0,
                        rank = -1,
                        level = 1
                    });
                    requestCount--;
                };
                // Placeholders from earlier failed requests are dropped before matching; their
                // empty id never matches a score key, so each such player gets a new request
                // instead of a second placeholder.
                m_leaderboard.RemoveAll(e => e.isPlayer && e.id == string.Empty);
                foreach (var s in scores)
                {
                    // Players who already have a row are updated in place with no request. For
                    // example, with scores for A, B and C and rows for A and B, only C triggers a
                    // request and requestCount goes to 1.
                    LeaderboardEntry leaderboardEntry = m_leaderboard.Find(e => e.id == s.Key);
                    bool entryUpdated = leaderboardEntry != null;
                    if (entryUpdated == false)
                    {
                        requestCount++;
                        Alvotia.RestfulService.ServiceSession.AddRequest(Alvotia.RestfulService.StorageGet.Do(s.Key, "profile"), RequestSucceeded, RequestFailed);
                    }
                    else
                    {
                        leaderboardEntry.score = scores[leaderboardEntry.id];
                        leaderboardEntry.rank = prestigeLeaderboard.GetPositionForPlayer(leaderboardEntry.id);

                        if (m_player.playerID == leaderboardEntry.id)
                        {
                            // The local player's name and level come from the local Player object,
                            // not from stored profile data.
                            leaderboardEntry.name = m_player.Settings.GetTag("garden_name", "Local Garden");
                            leaderboardEntry.level = m_player.Experience.Level;
                            if (m_view != null)
                            {
                                m_view.SetLocalPlayerInfo(leaderboardEntry);
                            }
                        }
                    }
                }
                yield return new WaitWhile(() => { return requestCount > 0; });
            }
            // A refresh requested while this routine was waiting sets the dirty flag again. In
            // that case the routine restarts with the same leaderboard instead of publishing stale
            // rows. m_leaderboardRefreshRoutine is cleared first so the restart is not skipped.
            if (m_tournamentCellsDirty)
            {
                m_leaderboardRefreshRoutine = null;
                StartLeaderboardRefresh(prestigeLeaderboard);
            }
            else
            {
                // Rows sort by ascending rank with unranked (-1) rows moved last; ranks 3, -1, 1
                // end as 1, 3, -1.
                m_leaderboard.Sort(delegate (LeaderboardEntry a, LeaderboardEntry b)
                {
                    if (a.rank == -1)
                    {
                        return 1; // b < a
                    }
                    else if (b.rank == -1)
                    {
                        return -1; // b > a
                    }
                    return a.rank.CompareTo(b.rank);
                });
                // Header rows from the previous build are stripped and rebuilt, since new ranks
                // can move players into other brackets.
                PrestigeProfileCtrl.RemoveBrackets(m_leaderboard);
                PrestigeProfileCtrl.AddBrackets(m_leaderboard);

                if (m_view != null && m_view.gameObject.activeInHierarchy)
                {
                    PrestigeLeagueConfigs leagueConfig = BeldabexResources.PrestigeLeagueConfigs;
                    LeagueData leagueData = null;

                    // The title comes from the league data configured for the active tournament's
                    // tag.
                    BeldabexResources.PrestigeLeagueConfigs.GetLeagueData(m_player.PrestigeLeague.ActiveTournament.Tag, out leagueData);

                    m_view.SetTitle(leagueData.Name);
                    m_view.ResetLeaderboard();
                    m_view.NextState = PrestigeProfileView.State.Leaderboard;
                    m_view.Show();
                }

                // Clearing the handle lets the next StartLeaderboardRefresh start a new run.
                if (m_leaderboardRefreshRoutine != null)
                {
                    m_leaderboardRefreshRoutine = null;
                }
            }
        }

        /// <summary>
        /// Counts m_leagueTimeRemaining down by frame time while the dialog exists; without a view
        /// the value stays put and the loop keeps waiting. If the value is zero or less on entry,
        /// the loop is skipped and the end path runs at once.
        /// </summary>
        protected IEnumerator TimeCheck_cr()
        {
            while (m_leagueTimeRemaining > 0.0f)
            {
                if (m_view != null)
                {
                    m_leagueTimeRemaining -= Time.deltaTime;

                    // The helper takes minutes, so seconds are divided by 60: 90 seconds left
                    // gives 1.5.
                    float minutesTimerRemaining = (m_leagueTimeRemaining / 60.0f);
                    string txt = DateTimeHelper.GetTimeDisplayString(minutesTimerRemaining);
                    m_view.SetSubtitle(k_timeRemainingMsg + txt);
                }
                yield return null;
            }
            // With a tournament still active, the dialog is refreshed and ActiveTournamentEnded is
            // raised with that tournament; the handle is then cleared so later callers see no
            // countdown running.
            if (m_prestigeLeagueData.ActiveTournament != null)
            {
                UpdateView();
                if (ActiveTournamentEnded != null)
                {
                    ActiveTournamentEnded(m_prestigeLeagueData.ActiveTournament);
                }
            }
            m_timeCheckCoroutine = null;
        }

        /// <summary>
        /// Runs until stopped by OnDialogOpened or OnDialogDestroyed. Each time the timer reaches
        /// zero, it is reloaded from the configured interval and, unless a rebuild is in progress,
        /// a leaderboard refresh with no callback is requested.
        /// </summary>
        protected IEnumerator BannerRefresh_cr()
        {
            for (; ; )
            {
                if (m_updateBannerInSeconds > 0.0f)
                {
                    m_updateBannerInSeconds -= Time.deltaTime;
                }
                else
                {
                    m_updateBannerInSeconds = BeldabexResources.PrestigeLeagueConfigs.m_bannerRefreshInterval;
                    if (m_leaderboardRefreshRoutine == null)
                    {
                        m_prestigeLeagueData.RefreshLeaderboard(null);
                    }
                }
     
                yield return null;
            }
        }

        #endregion
        #region Public API

        /// <summary>
        /// The view is created once and reused until its destroyed event clears m_view; if creation
        /// fails nothing else happens. Each selection redraws the view and restarts the dialog
        /// coroutines.
        /// </summary>
        public void OnSelected()
        {
            if (m_view == null)
            {
                m_view = PrestigeProfileView.CreateProfileDlg();
                if (m_view == null)
                    return;
                m_view.Data = this;
                m_view.DialogDestroyedEvent += OnDialogDestroyed;
            }
            UpdateView();
            OnDialogOpened();
        }

        #endregion

        #region Callbacks Controls - Profile View 

        /// <summary>
        /// With no active tournament the dialog goes straight to Rest. Otherwise it is shown in the
        /// Undefined state with Unavailable queued next, and a successful leaderboard fetch starts
        /// a rebuild that later moves it to Leaderboard.
        /// </summary>
        protected void UpdateView()
        {
            if (m_prestigeLeagueData.ActiveTournament == null)
            {
                m_view.NextState = PrestigeProfileView.State.Rest;
                m_view.Show();
                return; //Blank screen so no need to do any further updating steps.
            }

            if (m_view != null)
            {
                m_view.NextState = PrestigeProfileView.State.Undefined;
                m_view.Show();

                m_view.NextState = PrestigeProfileView.State.Unavailable;
            }

            m_prestigeLeagueData
                .RefreshLeaderboard((TournamentRequestResult result, LeaderboardData prestigeLeaderboard) =>
                {
                    if(result.m_wasSuccess)
                    {
                        StartLeaderboardRefresh(prestigeLeaderboard);
                    }
                });
        }
        #endregion

        #region Controls - Prestige Banner

        /// <summary>
        /// The rank label shows the local player's position, or a dash when the leaderboard reports
        /// -1; the colours follow the bracket for that position, with Bronze passed as the second
        /// argument to GetBracketForPosition.
        /// </summary>
        protected void SetBannerForLeaderboard(LeaderboardData leaderboard)
        {
            if(m_prestigeRank != null)
            {
                int position = leaderboard.GetPositionForPlayer(m_player.playerID);
                string playerPosition =  (position == -1) ? "-" : position.ToString();
                m_prestigeRank.text = playerPosition;
            }

            int oldRank = leaderboard.GetPositionForPlayer(m_player.playerID);
            LeagueData.LeagueBracket oldBracket = BeldabexResources.PrestigeLeagueConfigs.GetBracketForPosition(oldRank, LeagueData.LeagueBracket.Bronze);
            SetBannerColour(oldBracket);
        }

        /// <summary>
        /// Brackets other than Gold, Silver and Bronze leave both colours unchanged.
        /// </summary>
        private void SetBannerColour(LeagueData.LeagueBracket bracket)
        {
            switch (bracket)
            {
                case LeagueData.LeagueBracket.Gold:
                    {
                        m_prestigeBanner.color = m_bannerRed;
                        m_prestigeRod.color = m_poleGold;
                        break;
                    }
                case LeagueData.LeagueBracket.Silver:
                    {
                        m_prestigeBanner.color = m_bannerBlue;
                        m_prestigeRod.color = m_poleSilver;
                        break;
                    }
                case LeagueData.LeagueBracket.Bronze:
                    {
                        m_prestigeBanner.color = m_bannerPurple;
                        m_prestigeRod.color = m_poleBronze;
                        break;
                    }
            }
        }
        #endregion

        #region Callbacks - Visit Garden

        /// <summary>
        /// A null or empty id stops the visit. Otherwise a VisitationLoadDependency for that player
        /// is registered on OverWorldScene before the switch to OverWorldScene starts with the
        /// loading prefab.
        /// </summary>
        protected virtual void OnGardenVisitationPressed(string playerID)
        {
            if (m_allowDebug)
            {
                UnityEngine.Debug.Log("OnGardenVisitationPressed(): Visitation started!");
            }

            if (PlayerManager.Instance != null)
            {
                if (string.IsNullOrEmpty(playerID))
                {
                    if (m_allowDebug)
                    {
                        UnityEngine.Debug.LogError("OnGardenVisitationPressed() failed because an invalid playerID was given.");
                    }
                    return;
                }

                OverWorldScene.Instance.AddDependency(new VisitationLoadDependency(playerID));
                SceneManager.Instance.SwitchScene("OverWorldScene", ResourceManager.Inventory.GetResourceAtPath("Prefabs/Beldabex/UserInterface/Loading/TitleLoading_"), true);
            }
        }
        #endregion

        #region Helper Methods

        //Static and helper methods below.
        protected void OnDialogOpened()
        {
            // Analytics are logged only for a player holding the prestige_league_cert resource
            // while a tournament is active, with the tournament tag and the rank computed from the
            // league configs.
            PrestigeLeagueConfigs config = BeldabexResources.PrestigeLeagueConfigs;
            if (m_player != null && m_player.Resources.Contains("prestige_league_cert") && m_player.PrestigeLeague.ActiveTournament != null)
            {
                int playerRank = PrestigeLeagueRankCalculator.GetRankForPlayer(config, new BeldabexLeagueContestant(m_player));
                string leagueTag = config.GetTournamentTagForRank(playerRank);

                Alvotia.Singleton<BeldabexAnalytics>.Instance.LogPrestigeLeagueOpened(m_player.PrestigeLeague.ActiveTournament.Tag, playerRank);
            }

            // Each opening re-reads the time left and restarts both coroutines, stopping any
            // earlier ones first so only one of each runs.
            RefreshTimeRemaning();
            if (m_timeCheckCoroutine != null)
            {
                StopCoroutine(m_timeCheckCoroutine);
                m_timeCheckCoroutine = null;
            }
            m_timeCheckCoroutine = StartCoroutine(TimeCheck_cr());
            if(m_refreshBannerCoroutine != null)
            {
                StopCoroutine(m_refreshBannerCoroutine);
                m_refreshBannerCoroutine = null;
            }
            m_refreshBannerCoroutine = StartCoroutine(BannerRefresh_cr());
        }

        /// <summary>
        /// Unsubscribes and clears m_view so the next OnSelected builds a new dialog, and stops the
        /// banner refresh. TimeCheck_cr keeps running but does not count down without a view.
        /// </summary>
        protected void OnDialogDestroyed(BaseDialog dialog)
        {
            if (m_view != null)
            {
                m_view.DialogDestroyedEvent -= OnDialogDestroyed;
                m_view = null;
            }

            if (m_refreshBannerCoroutine != null)
            {
                StopCoroutine(m_refreshBannerCoroutine);
                m_refreshBannerCoroutine = null;
            }
        }

        /// <summary>
        /// Removes every header row in place: after each RemoveAt, j and the bound i both step back
        /// so the row that slid into slot j is checked next. Rows P, H, H, P become P, P.
        /// </summary>
        protected static void RemoveBrackets(List<LeaderboardEntry> leaderboard)
        {
            for (int i = leaderboard.Count, j = 0; j < i; ++j)
            {
                if (leaderboard[j].isPlayer == false)
                {
                    leaderboard.RemoveAt(j);
                    --i;
                    --j;
                }
            }
        }

        protected static void AddBrackets(List<LeaderboardEntry> leaderboard)
        {
            // lastBracket starts as Undefined so the first row always differs from it and gets a
            // header before it.
            LeagueData.LeagueBracket lastBracket = LeagueData.LeagueBracket.Undefined;
            LeagueData.LeagueBracket bracket = LeagueData.LeagueBracket.Undefined;
            for (int i = 0; i < leaderboard.Count; ++i)
            {
                int position = leaderboard[i].rank;

                // Unranked rows (-1) sort last and stay in the last bracket, Bronze.
                bracket = (position == -1) ? LeagueData.LeagueBracket.Bronze : BeldabexResources.PrestigeLeagueConfigs.GetBracketForPosition(position, LeagueData.LeagueBracket.Bronze);
                // When the bracket moves by more than one enum step, headers for each step in
                // between and for the new bracket are inserted in ascending order, with i moved
                // past each; with lastBracket value 0 and bracket value 2, jump is 2 and headers
                // for values 1 then 2 go in before the row. A single step inserts one header at i,
                // and the loop then revisits the same row, which now matches lastBracket.
                if (bracket != lastBracket)
                {
                    int jump = Mathf.Abs((int)lastBracket - (int)bracket);
                    if (jump > 1)
                    {
                        for (int k = 1; k < (jump + 1); ++k)
                        {
                            PrestigeProfileCtrl.AddRankCell(leaderboard, (LeagueData.LeagueBracket)((int)bracket - (jump - k)), i);
                            ++i;
                        }
                    }
                    else
                    {
                        PrestigeProfileCtrl.AddRankCell(leaderboard, bracket, i);
                    }

                    lastBracket = bracket;
                }
            }

            // If the last row is not in Bronze, headers for the brackets after it are appended up
            // to enum value 2. All go in at the same index, so each later insert lands before the
            // earlier ones: for bracket value 0, filler is 2, value 2 is added first and value 1
            // is inserted before it, giving 1, 2.
            if (bracket != LeagueData.LeagueBracket.Bronze)
            {
                int index = leaderboard.Count;
                int filler = (2 - (int)bracket);
                for (int i = 0; i < filler; ++i)
                {
                    PrestigeProfileCtrl.AddRankCell(leaderboard, (LeagueData.LeagueBracket)((int)bracket + (filler - i)), index);
                }
            }
        }

        /// <summary>
        /// Does nothing when the local player has no active tournament, so no header row appears.
        /// Reward keys coins, gems and tokens fill coins, gems and keys; other keys are ignored and
        /// absent ones keep their default value. An index at or past the end appends the row.
        /// </summary>
        protected static void AddRankCell(List<LeaderboardEntry> leaderboard, LeagueData.LeagueBracket bracket, int index)
        {
            PrestigeLeagueData prestigeLeague = Alvotia.Singleton<PlayerManager>.Instance.LocalPlayer.PrestigeLeague;
            if (prestigeLeague == null || prestigeLeague.ActiveTournament == null)
            {
                return;
            }

            KeyValuePair<string, int>[] rewards = BeldabexResources.PrestigeLeagueConfigs.GetLeagueRewardsForBracket(prestigeLeague.ActiveTournament.Tag, bracket);
            LeaderboardEntry rankData = new LeaderboardEntry();
            rankData.isPlayer = false;
            rankData.bracket = bracket;
            if (rewards != null)
            {
                for (int i = 0; i < rewards.Length; ++i)
                {
                    if (rewards[i].Key == "coins")
                    {
                        rankData.coins = rewards[i].Value;
                    }
                    if (rewards[i].Key == "gems")
                    {
                        rankData.gems = rewards[i].Value;
                    }
                    if (rewards[i].Key == "tokens")
                    {
                        rankData.keys = rewards[i].Value;
                    }
                }
            }
            if (index < leaderboard.Count)
            {
                leaderboard.Insert(index, rankData);
            }
            else
            {
                leaderboard.Add(rankData);
            }
        }
        #endregion
    }
}
