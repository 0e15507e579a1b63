/*
 * Tracks a player's experience and level against per-level data from an ILevelDataProvider.
 * Initialize sets the current level and seeds an internal ProgressTracker with that level's
 * experience target. IncrementExperience logs experience into the tracker and carries any
 * overshoot across as many level-ups as it covers. It then swaps in the new level and raises
 * LevelReachedEvent with the state difference, followed by ExperienceGainedEvent. Before a level's
 * data is held as the next level, LevelDataMergeTool.MergeStates runs on its StateData and the
 * current level's. IsUnlocked answers queries against the current and next states.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Alvotia.Inventory;
using System.Linq;

namespace Alvotia.Progression.Experience
{
    public class ExperienceManager<LevelDataType> : IExperienceManager<LevelDataType>
        where LevelDataType : LevelData
    {
        /// <summary>
        /// stateDiff is null on the event raised by Initialize; after a level-up it comes from
        /// LevelDataMergeTool.CreateStateDiff.
        /// </summary>
        public delegate void LevelReachedHandler(ExperienceManager<LevelDataType> manager, LevelDataType levelData, Dictionary<string, StateData> stateDiff);
        public delegate void ExperienceGainedHandler(ExperienceManager<LevelDataType> manager, int experienceGained, GameObject origin);

        public event LevelReachedHandler LevelReachedEvent;
        public event ExperienceGainedHandler ExperienceGainedEvent;
        
        //  ************************************************************************************************************************

        protected ILevelDataProvider<LevelDataType> m_levelDataProvider;
        protected LevelDataType m_levelData;
        protected LevelDataType m_nextLevelData;
        /// <summary>
        /// A single tracker is reused for every level: on each level-up its progress is reset to 0
        /// and its target is replaced.
        /// </summary>
        protected ProgressTracker m_xpTracker = new ProgressTracker("xp_tracker");
        /// <summary>
        /// When true, initialization, level-ups with their state entries and each experience gain
        /// are written to the Unity log.
        /// </summary>
        public bool m_allowDebug;

        //  ************************************************************************************************************************

        public int Level
        {
            get
            {
                // Reads m_levelData, so Initialize must run before Level is read.
                return m_levelData.Level;
            }
        }

        //  ------------------------------------------------------------------------------------------------------------------------
        
        public float Experience
        {
            get
            {
                return m_xpTracker.Progress;
            }
        }
        
        //  ------------------------------------------------------------------------------------------------------------------------
        
        public float ExperienceTarget
        {
            get
            {
                return m_xpTracker.ProgressTarget;
            }
        }
        
        //  ------------------------------------------------------------------------------------------------------------------------
        
        public float ExperienceLeft
        {
            get
            {
                // Delegates to the tracker, so the value follows its ProgressTarget, which
                // Initialize and each level-up set from level data.
                return m_xpTracker.ProgressLeft;
            }
        }

        //  ------------------------------------------------------------------------------------------------------------------------
        
        public ILevelDataProvider<LevelDataType> LevelDataProvider
        {
            get
            {
                return m_levelDataProvider;
            }
            set
            {
                m_levelDataProvider = value;
            }
        }

        //  ------------------------------------------------------------------------------------------------------------------------
        
        public LevelDataType LevelData
        {
            get
            {
                return m_levelData;
            }
            protected set
            {
                m_levelData = value;
            }
        }

        //  ------------------------------------------------------------------------------------------------------------------------
        
        public LevelDataType NextLevelData
        {
            get
            {
                return m_nextLevelData;
            }
            protected set
            {
                m_nextLevelData = value;
            }
        }

        //  ************************************************************************************************************************
        //  ************************************************************************************************************************

        public virtual bool Initialize(int experience, LevelDataType levelData, LevelDataType nextLevelData = null)
        {
            // Next level data may be null here; IncrementExperience loads it when needed and
            // IsUnlocked checks for it.
            m_levelData = levelData;
            m_nextLevelData = nextLevelData;
            
            // The target comes from levelData, so a null levelData throws here; the experience
            // value is then applied as the current progress.
            m_xpTracker.ProgressTarget = levelData.ExperienceTarget;
            m_xpTracker.SetProgress(experience);

            if(m_allowDebug)
            {
                Debug.LogFormat("ExperienceManager.Initialize: level {0}, xp {1}, xp target {2}", Level, Experience, ExperienceTarget);
            }
            
            // Raised with no state difference, so LevelReachedEvent listeners see the starting
            // level once.
            FireLevelReachedEvent(m_levelData, null);
            
            return true;
        }
        
        //  ************************************************************************************************************************
        
        public virtual LevelDataType GetLevelData(int level)
        {
            LevelDataType levelData = null;
            
            if (m_levelDataProvider != null)
            {
                // Without a provider the result is null, which IncrementExperience treats as there
                // being no further level.
                levelData = m_levelDataProvider.GetLevelData (level);            
            }
            
            return levelData;
        }

        //  ************************************************************************************************************************
        
        public virtual void IncrementExperience_OLD(int experience, GameObject origin = null)
        {
            // The legacy path handles only one level-up itself and hands any rollover to
            // IncrementExperience.
            if (experience > 0 && m_levelData != null)
            {
                // Get progress rollover from current level data.

                int progressRollover = (int)Math.Round(Mathf.Max(0.0f, experience - m_xpTracker.ProgressLeft), MidpointRounding.AwayFromZero);

                // Log the experience

                m_xpTracker.LogProgress (experience, string.Empty);
                FireExperienceChangedEvent (experience, origin);

                // Determine if we have reached a new level.

                if (m_xpTracker.IsComplete)
                {
                    // Load the next level.

                    Dictionary<string, StateData> stateDiff = null;
                
                    if (m_levelDataProvider != null)
                    {
                        LevelDataType oldLevelData = m_levelData;
                        // Uses the cached next level if one exists; otherwise it asks the provider
                        // for the following level.
                        m_levelData = m_nextLevelData ?? m_levelDataProvider.GetLevelData (m_levelData.Level + 1);

                        if (oldLevelData != null && m_levelData != null)
                        {
                            // With both levels present, the event gets a diff; if either side is
                            // null, the other side's whole StateData is passed instead.
                            stateDiff = LevelDataMergeTool.CreateStateDiff(oldLevelData.StateData, m_levelData.StateData);
                        }
                        else if (oldLevelData == null)
                        {
                            stateDiff = m_levelData.StateData;
                        }
                        else if (m_levelData == null)
                        {
                            stateDiff = oldLevelData.StateData;
                        }

                        if (m_levelData != null)
                        {
                            LevelDataType nextLevelData = m_levelDataProvider.GetLevelData(m_levelData.Level + 1);

                            if (nextLevelData != null && m_levelData != null)
                            {
                                LevelDataMergeTool.MergeStates(nextLevelData.StateData, m_levelData.StateData);
                                m_nextLevelData = nextLevelData;
                            }
                        }
                    }

                    // Reset tracker for next level.

                    m_xpTracker.SetProgress(0, string.Empty);
                
                    // Update the target.

                    m_xpTracker.ProgressTarget = m_levelData.ExperienceTarget;

                    FireLevelReachedEvent(m_levelData, stateDiff);

                    if (progressRollover > 0)
                    {
                        // The overshoot goes to the newer IncrementExperience, which loops over
                        // any further levels.
                        IncrementExperience(progressRollover);
                    }
                }
            }
        }

        public virtual void IncrementExperience(int experience, GameObject origin = null)
        {
            if (experience > 0 && m_levelData != null)
            {
                // newLevel counts up once per completed level inside the loop; m_levelData itself
                // changes only after the loop.
                int newLevel = m_levelData.Level;
                // The original amount is kept for ExperienceGainedEvent, since experience is
                // overwritten with each pass's rollover.
                int experienceGained = experience;

                if (m_nextLevelData == null)
                {
                    // Load the next level, or use the current one when no further level exists.
                    m_nextLevelData = GetLevelData(m_levelData.Level + 1);
                    if (m_nextLevelData != null)
                    {
                        LevelDataMergeTool.MergeStates(m_nextLevelData.StateData, m_levelData.StateData);
                    }
                    else
                    {
                        // When no further level exists, the next level equals the current one, so
                        // a completion cannot raise Level and the tracker keeps the same target.
                        m_nextLevelData = m_levelData;
                    }
                }

                // Worked example with levels from TestLevelDataProvider: at level 1, with a target
                // of 500 and 500 left, gaining 700 gives a rollover of 200. The tracker completes,
                // newLevel becomes 2, progress resets and the target becomes 1000. The second pass
                // logs 200 with no rollover and the loop ends, leaving 200 of 1000 at level 2.
                do
                {
                    // Get progress rollover from current level data.
                    
                    int progressRollover = (int)Math.Round(Mathf.Max(0.0f, experience - m_xpTracker.ProgressLeft), MidpointRounding.AwayFromZero);
                    
                    // Log the experience
                    
                    m_xpTracker.LogProgress (experience, string.Empty);
                    
                    // Determine if we have reached a new level.
                    
                    if (m_xpTracker.IsComplete)
                    {
                        // A second completion in the same call, for example going from 1 to 3 with
                        // next level data at 2, takes newLevel past m_nextLevelData.Level and goes
                        // through the branch below.
                        newLevel += 1;
                        
                        // Load the next level.
                        
                        if (newLevel > m_nextLevelData.Level)
                        {
                            // Past the provider's last level the level stays at the last one found.
                            var oldLevelData = GetLevelData(m_nextLevelData.Level + 1);
                            if (oldLevelData == null)
                            {
                                // When there is no further level, newLevel drops back to the last
                                // level, the target set below stays the same, and any remaining
                                // experience keeps filling that level.
                                newLevel = m_nextLevelData.Level;
                            }
                            else
                            {
                                // MergeStates runs on m_nextLevelData's StateData and the newly
                                // found level's. The m_nextLevelData object itself then takes that
                                // level's number and target, so it stands for the furthest level
                                // reached in this call.
                                LevelDataMergeTool.MergeStates(m_nextLevelData.StateData, oldLevelData.StateData);
                                m_nextLevelData.Level = oldLevelData.Level;
                                m_nextLevelData.ExperienceTarget = oldLevelData.ExperienceTarget;
                            }
                        }
                        
                        // Reset tracker for next level.
                        
                        m_xpTracker.SetProgress(0, string.Empty);
                        
                        // Update the target.
                        
                        m_xpTracker.ProgressTarget = m_nextLevelData.ExperienceTarget;
                    }

                    // Only the rounded overshoot carries into the next pass: 200.5 becomes 201
                    // because midpoints round away from zero. A gain that does not complete the
                    // level leaves a rollover of 0, which ends the loop.
                    experience = progressRollover;
                }
                while (experience > 0);

                // The level switch happens once after the loop, so a multi-level gain raises
                // LevelReachedEvent once, with a diff spanning from the old level to the furthest
                // one.
                if (m_levelData.Level < newLevel)
                {
                    // Get the state difference.
                    
                    Dictionary<string, StateData> stateDiff = null;
                    
                            // The diff is taken before m_levelData is replaced, comparing the old
                            // state with the new level's.
                            stateDiff = LevelDataMergeTool.CreateStateDiff(m_levelData.StateData, m_nextLevelData.StateData);
                            m_levelData = m_nextLevelData;

                            if (m_levelDataProvider != null && m_levelData != null)
                            {
                                // Prefetches the level after the new one so the next call starts
                                // with m_nextLevelData ready. If none exists, m_nextLevelData
                                // stays on the new level and the next call skips its null check.
                                LevelDataType nextLevelData = m_levelDataProvider.GetLevelData(m_levelData.Level + 1);

                                if (nextLevelData != null && m_levelData != null)
                                {
                                    LevelDataMergeTool.MergeStates(nextLevelData.StateData, m_levelData.StateData);
                                    m_nextLevelData = nextLevelData;
                                }
                            }

                    FireLevelReachedEvent(m_levelData, stateDiff);
                }

                // Raised after any LevelReachedEvent, with the full amount passed in rather than
                // the per-pass rollover.
                FireExperienceChangedEvent (experienceGained, origin);
            }
        }

        //  ------------------------------------------------------------------------------------------------------------------------
        
        private void FireLevelReachedEvent(LevelDataType levelData, Dictionary<string, StateData> stateDiff)
        {
            // The debug output lists each state entry of the diff when one is given.
            if (m_allowDebug)
            {
                Debug.LogFormat("ExperienceManager: level reached {0} with items: ", levelData.Level);
                
                if (stateDiff != null)
                {
                    foreach (var item in stateDiff)
                    {
                        Debug.Log(item.Value.ToString());
                    }
                }
            }
            
            if (LevelReachedEvent != null)
            {
                LevelReachedEvent(this, levelData, stateDiff);
            }
        }

        //  ------------------------------------------------------------------------------------------------------------------------
        
        private void FireExperienceChangedEvent(int experienceGained, GameObject origin)
        {
            if (m_allowDebug)
            {
                Debug.LogFormat ("ExperienceManager: xp gained {0}", experienceGained);
            }
            
            if (ExperienceGainedEvent != null)
            {
                ExperienceGainedEvent(this, experienceGained, origin);
            }
        }

        //  ************************************************************************************************************************

        public bool IsUnlocked(string id, out int unlockLevel)
        {
            // An ID present in the next level's StateData unlocks one level above the current one;
            // otherwise the provider's GetUnlockLevel supplies the level.
            if (m_nextLevelData != null && m_nextLevelData.StateData.ContainsKey(id))
            {
                unlockLevel = Level + 1;
            }
            else
            {
                unlockLevel = LevelDataProvider.GetUnlockLevel(id);
            }
                       
            // An unlock level of 0 or less counts as unlocked; otherwise the ID must already be in
            // the current level's StateData. TestLevelDataProvider returns 0, so with it every ID
            // reads as unlocked.
            return unlockLevel <= 0 || m_levelData.StateData.ContainsKey(id);
        }
    
        //  ************************************************************************************************************************
    }
}
