/*
 * Keeps the game's running statistics: per-level and lifetime counters, play time and tournament
 * order counts. PlayerStatsData builds one PlayerStats and one TournamentStats and forwards each
 * Add, Increment and Set call to the matching one. Level and currency values are not stored here;
 * they are read live from PlayerManager's local player each time they are asked for. Reset is for
 * level-ups and zeroes only the per-level values, while Clear zeroes everything, tournament counts
 * included. Listeners learn of changes only when a caller invokes FireStatsChangedEvent.
 */
using SimpleJSON;
using UnityEngine;
using Alvotia.Progression.Experience;
using Alvotia.RestfulService;
using System;
using Alvotia;

namespace Beldabex
{
    /// <summary>
    /// Facade over player and tournament stats; each forwarding call skips silently when the target
    /// is null and warns only when m_allowDebug is set.
    /// </summary>
    public class PlayerStatsData
    {
        /// <summary>
        /// The event carries no data, so handlers must read the new values back through the
        /// PlayerStats and TournamentStats properties.
        /// </summary>
        public delegate void StatsEvent();
        public event StatsEvent StatsChangedEvent;

        /// <summary>
        /// Defaults to false, so the null-target warnings below stay silent unless a caller turns
        /// this on.
        /// </summary>
        public bool m_allowDebug = false;
        /// <summary>
        /// Returns the live object rather than a copy, so changes made through it also show through
        /// this facade.
        /// </summary>
        public PlayerStats PlayerStats { get{ return m_playerStats;} }
        public TournamentStats TournamentStats { get{ return m_tournamentStats;} }

        private PlayerStats m_playerStats;
        private TournamentStats m_tournamentStats;

        /// <summary>
        /// Building PlayerStats here fixes its default session start at the server time of this
        /// construction.
        /// </summary>
        public PlayerStatsData()
        {
            m_playerStats = new PlayerStats();
            m_tournamentStats = new TournamentStats();
        }

        /// <summary>
        /// Feeds the lifetime total only; AddPlayTimePassed feeds the per-level timer, so time that
        /// should count toward both needs both calls.
        /// </summary>
        public void AddTotalPlayTimePassed(float seconds)
        {
            if(m_playerStats != null)
            {
                m_playerStats.AddTotalPlayTimePassed(seconds);
            }
            else if(m_allowDebug)
            {
                Debug.LogWarning("AddTotalPlayTimePassed: m_playerStats is null.");
            }
        }

        public void AddPlayTimePassed(float seconds)
        {
            if (m_playerStats != null)
            {
                m_playerStats.AddPlayTimePassed(seconds);
            }
            else if (m_allowDebug)
            {
                Debug.LogWarning("AddPlayTimePassed: m_playerStats is null.");
            }
        }

        /// <summary>
        /// Flower orders have no lifetime counterpart, so this count is lost at every Reset.
        /// </summary>
        public void AddFlowerOrderCompleted(int count)
        {
            if(m_playerStats != null)
            {
                m_playerStats.AddFlowerOrderCompleted(count);
            }
            else if(m_allowDebug)
            {
                Debug.LogWarning("AddFlowerOrderCompleted: m_playerStats is null.");
            }
        }

        public void AddArrangementOrdersCompleted(int count)
        {
            if(m_playerStats != null)
            {
                m_playerStats.AddArrangementOrdersCompleted(count);
            }
            else if(m_allowDebug)
            {
                Debug.LogWarning("AddArrangementOrdersCompleted: m_playerStats is null.");
            }
        }

        public void AddPersonalArrangementsCompleted(int count)
        {
            if(m_playerStats != null)
            {
                m_playerStats.AddPersonalArrangementsCompleted(count);
            }
            else if(m_allowDebug)
            {
                Debug.LogWarning("AddPersonalArrangementsCompleted: m_playerStats is null.");
            }
        }

        /// <summary>
        /// SessionPlayTime is measured from this value; neither Reset nor Clear changes it.
        /// </summary>
        public void SetPlayerSessionStartTime(DateTime startTime)
        {
            if (m_playerStats != null)
            {
                m_playerStats.SetPlayerSessionStartTime(startTime);
            }
            else if(m_allowDebug)
            {
                Debug.LogWarning("SetPlayerSessionStartTime: m_playerStats is null.");
            }
        }

        /// <summary>
        /// The default adds one; the value is added as given, so a negative val lowers the count.
        /// </summary>
        public void IncrementArrangementOrderCount(int val = 1)
        {
            if(m_tournamentStats != null)
            {
                m_tournamentStats.IncrementArrangementOrderCount(val);
            }
            else if(m_allowDebug)
            {
                Debug.LogWarning("IncrementArrangementOrderCount: m_tournamentStats is null.");
            }
        }

        public void IncrementPersonalOrderCount(int val = 1)
        {
            if(m_tournamentStats != null)
            {
                m_tournamentStats.IncrementPersonalOrderCount(val);
            }
            else if(m_allowDebug)
            {
                Debug.LogWarning("IncrementPersonalOrderCount: m_tournamentStats is null.");
            }
        }

        /// <summary>
        /// Resets only the per-level player stats; tournament counts and totals are kept.
        /// </summary>
        public void Reset()
        {
            if(m_playerStats != null)
            {
                m_playerStats.Reset();
            }
        }

        /// <summary>
        /// Clears every counter, player totals included, plus the tournament counts.
        /// </summary>
        public void Clear()
        {
            if(m_playerStats != null)
            {
                m_playerStats.Clear();
            }
            if(m_tournamentStats != null)
            {
                m_tournamentStats.Clear();
            }
        }

        /// <summary>
        /// Not raised by the Add or Increment methods; callers invoke it after changing stats.
        /// </summary>
        public void FireStatsChangedEvent()
        {
            // The null check matters because raising an event that has no subscribers would throw
            // a NullReferenceException.
            if (StatsChangedEvent != null) {
                StatsChangedEvent();
            }
        }
    }

    /// <summary>
    /// Per-level and lifetime counters; Level, Coins and Gems read live from the local player.
    /// </summary>
    public class PlayerStats
    {
        // Play time
        protected float m_totalTimePlayed = 0f;
        /// <summary>
        /// Seconds since the last level-up; Reset zeroes it, while m_totalTimePlayed survives until
        /// Clear.
        /// </summary>
        protected float m_timeSinceLastLevelUp = 0f;

        // Creating Arrangements
        protected int m_flowerOrdersCompleted = 0;
        /// <summary>
        /// Each ThisLevel counter is paired with a Total counter below, and both grow by the same
        /// amount in every add.
        /// </summary>
        protected int m_arrangementOrdersCompletedThisLevel = 0;
        protected int m_personArrangementsCompletedThisLevel = 0;
        protected int m_arrangementOrdersCompletedTotal = 0;
        protected int m_personArrangementsCompletedTotal = 0;

        // Player data
        protected DateTime m_sessionStartTime = ServiceSession.ServerNow;

        /// <summary>
        /// The field initializers run first, so m_sessionStartTime holds ServiceSession.ServerNow
        /// as of construction.
        /// </summary>
        public PlayerStats()
        {

        }

        public int Level
        {
            // Reads the local owner, not CurrentPlayer, so while another player's garden is shown
            // this still reports the owner's level; it throws when LocalPlayer is null.
            get { return PlayerManager.Instance.LocalPlayer.Experience.Level; }
        }

        public int Coins
        {
            // Throws when there is no local player, unlike Tokens, which returns 0.
            get { return PlayerManager.Instance.LocalPlayer.Resources["coins"].Count; }
        }

        public int Gems
        {
            get { return PlayerManager.Instance.LocalPlayer.Resources["gems"].Count; }
        }

        public int Tokens
        {
            get
            {
                // Starts at 0 so that, unlike Coins and Gems, a missing local player yields 0
                // instead of throwing.
                int value = 0;

                if(PlayerManager.Instance.LocalPlayer != null)
                {
                    value = PlayerManager.Instance.LocalPlayer.Resources["tokens"].Count;
                }

                return value;
            }
        }

        public double SessionPlayTime
        {
            // Minutes, whereas the play time counters are kept in seconds.
            get { return (ServiceSession.ServerNow - m_sessionStartTime).TotalMinutes; }
        }

        public float TotalTimePlayed
        {
            get { return m_totalTimePlayed; }
        }

        public float TimeSinceLastLevelUp
        {
            get { return m_timeSinceLastLevelUp; }
        }

        public int FlowerOrdersCompleted
        {
            get { return m_flowerOrdersCompleted; }
        }


        public int ArrangementOrdersCompletedThisLevel
        {
            get { return m_arrangementOrdersCompletedThisLevel; }
        }

        public int PersonalArrangementsCompletedThisLevel
        {
            get { return m_personArrangementsCompletedThisLevel; }
        }

        public int ArrangementOrdersCompletedTotal
        {
            get { return m_arrangementOrdersCompletedTotal; }
        }

        public int PersonalArrangementsCompletedTotal
        {
            get { return m_personArrangementsCompletedTotal; }
        }

        // Update from games
        public void AddTotalPlayTimePassed(float seconds)
        {
            // Adds without clamping, so a negative argument reduces the total.
            m_totalTimePlayed += seconds;
        }

        /// <summary>
        /// Accumulates into the time since the last level up, not the total.
        /// </summary>
        public void AddPlayTimePassed(float seconds)
        {
            m_timeSinceLastLevelUp += seconds;
        }

        public void AddFlowerOrderCompleted(int count)
        {
            m_flowerOrdersCompleted += count;
        }

        /// <summary>
        /// Grows both the per-level counter and the Total counter; Totals are only reset in Clear.
        /// </summary>
        public void AddArrangementOrdersCompleted(int count)
        {
            // Example: with 3 this level and 10 in total, adding 2 gives 5 and 12; a later Reset
            // leaves 0 and 12.
            m_arrangementOrdersCompletedThisLevel += count;
            m_arrangementOrdersCompletedTotal += count;
        }

        public void AddPersonalArrangementsCompleted(int count)
        {
            m_personArrangementsCompletedThisLevel += count;
            m_personArrangementsCompletedTotal += count;
        }
 
        public void SetPlayerSessionStartTime(DateTime startTime)
        {
            // A caller can use this to measure the session from a start time other than
            // construction.
            m_sessionStartTime = startTime;
        }

        // Reset directly after level up
        public void Reset()
        {
            m_timeSinceLastLevelUp = 0;
            m_flowerOrdersCompleted = 0;
            m_arrangementOrdersCompletedThisLevel = 0;
            m_personArrangementsCompletedThisLevel = 0;
        }

        public void Clear()
        {
            // Reset runs first to clear the per-level values, so after Clear every counter in this
            // class is zero; the session start time is kept.
            Reset();
            
            m_totalTimePlayed = 0;
            m_arrangementOrdersCompletedTotal = 0;
            m_personArrangementsCompletedTotal = 0;
        }
    }

    public class TournamentStats
    {
        /// <summary>
        /// Separate from PlayerStats; PlayerStatsData.Reset leaves these alone, and only
        /// PlayerStatsData.Clear zeroes them.
        /// </summary>
        protected int m_arrangementOrderCount = 0;
        protected int m_personalOrderCount = 0;

        public TournamentStats()
        {
        }

        public int ArrangementOrderCount { get { return m_arrangementOrderCount; } }
        public int PersonalOrderCount { get { return m_personalOrderCount; } }

        /// <summary>
        /// Example: calling with no argument twice, then with 3, leaves ArrangementOrderCount at 5.
        /// </summary>
        public void IncrementArrangementOrderCount(int val = 1)
        {
            m_arrangementOrderCount += val;
        }

        public void IncrementPersonalOrderCount(int val = 1)
        {
            m_personalOrderCount += val;
        }

        /// <summary>
        /// Same effect as Clear for this class.
        /// </summary>
        public void Reset()
        {
            m_arrangementOrderCount = 0;
            m_personalOrderCount = 0;
        }

        public void Clear()
        {
            m_arrangementOrderCount = 0;
            m_personalOrderCount = 0;
        }
    }

}
