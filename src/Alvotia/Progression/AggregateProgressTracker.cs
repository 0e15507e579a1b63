/*
 * A progress tracker built from child trackers keyed by ID. Its Progress and ProgressTarget are
 * sums over the children, and progress calls are broadcast to every child. Each child's completion
 * event is relayed as TrackerProgressCompleteEvent before the aggregate checks whether it is
 * complete as a whole.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Alvotia.Progression
{
    public class AggregateProgressTracker<Tracker> : ProgressTracker
        where Tracker : ProgressTracker
    {
        public delegate void TrackerCompleteHandler (AggregateProgressTracker<Tracker> aggregateTracker, Tracker tracker);
        public event TrackerCompleteHandler TrackerProgressCompleteEvent;
        
        /// <summary>
        /// Keyed by each tracker's ID; AddTracker keeps the keys unique.
        /// </summary>
        protected Dictionary<string, Tracker> m_trackers = new Dictionary<string, Tracker> ();

        //  ************************************************************************************************************************

        public AggregateProgressTracker (string id = "")
            : base (id, 0f, string.Empty, 0f)
        {
            
        }

        //  ************************************************************************************************************************

        public override float ProgressTarget
        {
            get
            {
                // Sum of the child targets: children with targets 2, 4 and 6 give 12, and with no
                // children the sum is 0.
                float target = 0.0f;
                
                foreach (Tracker tracker in m_trackers.Values)
                {
                    target += tracker.ProgressTarget;
                }
                
                return target;
            }
        }
        
        //  ************************************************************************************************************************

        public override float Progress
        {
            get
            {
                // Sum of the child progress, for example 1 + 4 + 0 = 5 against a target of 12.
                float totalProgress = 0.0f;
                
                foreach (Tracker tracker in m_trackers.Values)
                {
                    totalProgress += tracker.Progress;
                }
                
                return totalProgress;
            }
        }

        //  ************************************************************************************************************************

        public Dictionary<string, Tracker> Trackers
        {
            get
            {
                return m_trackers;
            }
        }

        //  ************************************************************************************************************************

        public void ClearTrackers()
        {
            m_trackers.Clear();
        }

        //  ************************************************************************************************************************

        public void AddTracker(Tracker tracker)
        {
            // A duplicate ID only logs a warning. The first tracker stays, and the new one is not
            // subscribed, so its completion never reaches this aggregate.
            if (!m_trackers.ContainsKey(tracker.ID))
            {
                m_trackers[tracker.ID] = tracker;
                
                // This subscription is what lets a child's completion drive OnTrackerComplete.
                tracker.ProgressCompleteEvent += OnTrackerComplete;
            }
            else
            {
                Debug.LogWarningFormat("AggregateProgressTracker: Tracker already exists for ID key \"{0}\"", tracker.ID);
            }
        }
        
        //  ************************************************************************************************************************

        public override void LogProgress(float progress, string id = "")
        {
			// Every child receives the same amount and id. Whether a child applies it, for example
			// by comparing the id with its VerificationID, is decided by that child's own
			// LogProgress.
			foreach (var tracker in m_trackers.Values)
			{
				tracker.LogProgress(progress, id);
			}
        }
        
        //  ************************************************************************************************************************
        
        public override void SetProgress(float progress, string id = "")
        {
            foreach (var tracker in m_trackers.Values)
            {
                tracker.SetProgress(progress, id);
            }
        }

        //  ************************************************************************************************************************

        public virtual void OnTrackerComplete(ProgressTracker tracker)
        {
            // The cast holds for trackers added through AddTracker, the only place in this class
            // where this handler is subscribed.
            FireTrackerCompleteEvent((Tracker)tracker);
            
            // Example: with targets 2, 4 and 6, completing the first child gives progress 2 of 12,
            // so only the child event fires. The aggregate completes once all three children are
            // full.
            if (Progress >= ProgressTarget)
            {
                OnProgressComplete();
            }
        }

        //  ************************************************************************************************************************

        protected void FireTrackerCompleteEvent(Tracker tracker)
        {
            if (TrackerProgressCompleteEvent != null)
            {
                TrackerProgressCompleteEvent(this, tracker);
            }
        }

        //  ************************************************************************************************************************
        //  ************************************************************************************************************************
    }
}
