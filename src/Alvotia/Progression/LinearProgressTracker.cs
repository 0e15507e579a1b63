namespace Alvotia.Progression
{
    using UnityEngine;

    /// <summary>
    /// Specialised AggregateProgressTracker that will activate each tracker in a running sequence
    /// IE the active tracker will start from the beginning of the list of trackers and will move onto the next tracker
    /// once the active one has been marked as complete, when all trackers are completed the ProgressComplete callback will be
    /// triggered.
    /// </summary>
    public class LinearProgressTracker<Tracker> : AggregateProgressTracker<Tracker> where Tracker : ProgressTracker
    {
        /// <summary>
        /// Indicates whether the active tracker should be able to log progress into the next or previous tracker in the event where
        /// progress is logged in the active tracker but exceeds its max progress
        /// </summary>
        public bool m_allowRollback = false;
        /// <summary>
        /// Rollover is on and rollback off by default. With both off GetRemainder returns 0, and
        /// any surplus is cut off by the active tracker's clamp.
        /// </summary>
        public bool m_allowRollover = true;

        public LinearProgressTracker(string id = "") : base(id)
        {
            
        }

        /// <summary>
        /// IS only in the event that LinearAggreagateTracker is in setup mode i.e you are changing the progress of the tracks yourself 
        /// eg calling SetProgress and not LogProgress. When the final tracker has been marked as complete only then will the ProgressComplete
        /// callback for the LinearAggreatgeProgressTracker be called
        /// </summary>
        public Tracker ActiveTracker { get; protected set; }

        /// <summary>
        /// Refreshes the active tracker
        /// </summary>
        public virtual void RefreshActiveTracker()
        {
            foreach(var t in m_trackers.Values)
            {
                if (t.IsComplete == false) 
                { 
                    ActiveTracker = t;
                    break;
                }

                ActiveTracker = t;
            }   
        }

        /// <summary>
        /// returns the amount of progress that is to be logged to the next or previous tracker in the event where progress is
        /// over the allowed maximum. If neither, rollover or rollback are allowed then this will always return 0
        /// </summary>
        /// <param name="progressToLog">The amount of progress to log into the ActiveTracker</param>
        /// <param name="progressLeft">The amount of progress left until the ActiveTracker is complete</param>
        /// <param name="progressLogged">Progress already logged in ActiveTracker</param>
        /// <returns>The amount of progress that should be logged in to the next/previous tracker</returns>
        public float GetRemainder(float progressToLog, float progressLeft, float progressLogged)
        {
            float remainder = 0;

            // Logging 5 with 2 left gives a remainder of 3, so only 2 goes into the active
            // tracker.
            if(m_allowRollover && progressToLog > 0)
            {
                remainder = Mathf.Max(0, progressToLog - progressLeft);
            }
            else if(m_allowRollback && progressToLog < 0)
            {
                // With 1 logged, logging -3 gives -2, so the active tracker takes -1 and -2 moves
                // back.
                remainder = Mathf.Min(0, progressLogged - Mathf.Abs(progressToLog));
            }

            return remainder;
        }

        public override void LogProgress(float progress, string id = "")
        {
            if(ActiveTracker != null)
            {
                float remainder = GetRemainder(progress, ActiveTracker.ProgressLeft, ActiveTracker.Progress);
                
                // this will log the max possible progress in the active tracker without overflow into next/previous tracker
                ActiveTracker.LogProgress(progress - remainder, id);

                // if the active tracker is complete we get the next tracker, if we are at the first tracker the next will be null
                // this doesn't mean that all trackers are complete as this could be in 'rollback' mode
                Tracker nextTracker = null;
                
                // ActiveTracker is switched only after the log above, so a completion callback
                // raised by that log still finds the completed tracker active in
                // OnTrackerComplete.
                if(ActiveTracker.IsComplete)
                {
                    // check if we have any left over progress to add to the 'next' tracker
                    nextTracker = NextTracker(ActiveTracker);
                }
                else if(ActiveTracker.CompletionRatio <= 0) 
                { 
                    // check if we should be rolling back, ie we are discounting progress and are empty
                    nextTracker = PreviousTracker(ActiveTracker); 
                }

                // Each call moves one tracker and stops when the remainder is 0 or there is no
                // neighbour. Anything left at the last tracker, or at the first, is lost to the
                // clamp.
                if(nextTracker != null && Mathf.Abs(remainder) > 0)
                {
                    ActiveTracker = nextTracker;
                    
                    // recursive call, will continue to move onto the next tracker until all progress has been logged
                    LogProgress(remainder, id);
                }
                else if(nextTracker != null && ActiveTracker.IsComplete)
                {
                    ActiveTracker = nextTracker;
                }
            }
        }

        /// <summary>
        /// Returns null when the tracker is last or its ID matches no key.
        /// </summary>
        private Tracker NextTracker(Tracker tracker)
        { 
            Tracker next = null;
            bool found = false;
            foreach(var t in m_trackers)
            {
                if(found)
                {
                    next = t.Value;
                    break;
                }
                
                if(t.Key == tracker.ID) 
                {
                    found = true;
                }
            }

            return found ? next : null;
        }

        private Tracker PreviousTracker(Tracker tracker)
        { 
            Tracker previous = null;
            bool found = false;
            foreach(var t in m_trackers)
            {   
                if(t.Key == tracker.ID)
                {
                    found  = true;
                    break;
                }

                previous = t.Value;
            }
            
            return found ? previous : null; 
        }

        public override void SetProgress(float progress, string id = "")
        {
            // Progress is absolute here, so the remainder is measured against the whole target.
            // With targets 2 and 4, SetProgress(5) sets the first to 2 and then the second to 3.
            // Unlike LogProgress, there is no null check on ActiveTracker.
            float remainder = GetRemainder(progress, ActiveTracker.ProgressTarget, 0);

            ActiveTracker.SetProgress(progress - remainder, id);
            Tracker nextTracker = null;

            if(ActiveTracker.IsComplete)
            {
                nextTracker = NextTracker(ActiveTracker);
            }
            else if(ActiveTracker.CompletionRatio <= 0) 
            {  
                nextTracker = PreviousTracker(ActiveTracker); 
            }

            if(nextTracker != null && Mathf.Abs(remainder) > 0)
            {
                ActiveTracker = nextTracker;
                SetProgress(remainder, id);
            }
        }

        //----------
        //  Events
        //----------

        public override void OnTrackerComplete(ProgressTracker tracker)
        {
            if(ActiveTracker != null && ActiveTracker.ID == tracker.ID)
            {
                FireTrackerCompleteEvent((Tracker)tracker);
                
                // Only the active tracker's completion counts; the chain reports complete once its
                // own ProgressLeft reaches 0.
                if(ProgressLeft <= 0) 
                { 
                    OnProgressComplete(); 
                }
            }
            else
            {
                Debug.LogWarning("ProgressTrackerAggregate: Callback tracker does not match ActiveTracker");
            }
        }
    }
}
