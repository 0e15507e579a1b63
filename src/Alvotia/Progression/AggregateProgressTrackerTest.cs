/*
 * Keyboard-driven harness for AggregateProgressTracker. Start builds an aggregate of three child
 * trackers and restores them from PlayerPrefs through AggregateLocalStorageHandler. While F3 is
 * held, number keys pick the active child and the arrow keys add or remove one unit on it. Every
 * frame the aggregate's totals are written to a Text field, and the completion events write the
 * finished tracker's summary to two other fields.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Alvotia.Progression
{
    public class AggregateProgressTrackerTest : MonoBehaviour
    {
        public AggregateProgressTracker<ProgressTracker> m_aggregateTracker;
        public Text m_selectedIDTxt;
        public Text m_progressOutputTxt;
        public Text m_completionTxt;
        public Text m_aggregateCompletionTxt;
        
        /// <summary>
        /// ID passed to LogProgress; it is one of the keys collected in m_IDs.
        /// </summary>
        string m_activeID = string.Empty;

        /// <summary>
        /// Keys of the aggregate's trackers in enumeration order. CheckInput indexes positions 0 to
        /// 2, so at least three trackers are required.
        /// </summary>
        List<string> m_IDs = new List<string>();
        
        const int TRACKER_COUNT = 3;
        /// <summary>
        /// Amount added or removed per arrow press.
        /// </summary>
        float m_progressIncrement = 1.0f;
        
        AggregateLocalStorageHandler<AggregateProgressTracker<ProgressTracker>> m_serializer =
            new AggregateLocalStorageHandler<AggregateProgressTracker<ProgressTracker>> ();

        //  ************************************************************************************************************************

        void Start()
        {            
            m_aggregateTracker = new AggregateProgressTracker<ProgressTracker>("aggregate_tracker");
            // Both subscriptions happen before SetupTrackers, so any completion raised while saved
            // progress is loaded already updates the text fields.
            m_aggregateTracker.ProgressCompleteEvent += OnProgressComplete;
            m_aggregateTracker.TrackerProgressCompleteEvent += OnAggregateProgressComplete;
            
            SetupTrackers ();
        }

        //  ************************************************************************************************************************

        void SetupTrackers()
        {
			m_aggregateTracker.ClearTrackers ();

            for (int i = 0; i < TRACKER_COUNT; i++)
            {
                // The IDs are id_aggregate_1 to id_aggregate_3 with targets 2, 4 and 6, and each
                // ID is also passed as the third constructor argument.
                string id = string.Format("id_aggregate_{0}", (i + 1).ToString());
                ProgressTracker tracker = new ProgressTracker(id, ((i + 1) * 2), id);
                m_aggregateTracker.AddTracker(tracker);
            }

            // Loading runs after the children exist, since the storage handler only fills trackers
            // already in the aggregate.
            m_serializer.Load (m_aggregateTracker);

            // m_IDs is not cleared here, so each rerun through F3+4 appends the three keys again;
            // indices 0 to 2 still name the same trackers.
            foreach (var tracker in m_aggregateTracker.Trackers)
            {
                m_IDs.Add (tracker.Key);
            }
            
            SetActiveID(m_IDs[0]);
        }

        //  ************************************************************************************************************************

        void Update()
        {
            CheckInput ();
            
            if (m_aggregateTracker != null)
            {
                m_progressOutputTxt.text = CreateDisplayString (m_aggregateTracker);
            }
        }
    
        //  ------------------------------------------------------------------------------------------------------------------------

        void CheckInput()
        {            
            if (Input.GetKeyDown(KeyCode.F3))
            {
                // GetKeyDown is true only on the frame F3 goes down, so every chord below also
                // saves once when it begins.
                m_serializer.Save (m_aggregateTracker);
            }

            if (Input.GetKey(KeyCode.F3) && Input.GetKeyDown(KeyCode.Alpha1))
            {
                SetActiveID(m_IDs[0]);
            }
            
            if (Input.GetKey(KeyCode.F3) && Input.GetKeyDown(KeyCode.Alpha2))
            {
                SetActiveID(m_IDs[1]);
            }
            
            if (Input.GetKey(KeyCode.F3) && Input.GetKeyDown(KeyCode.Alpha3))
            {
                SetActiveID(m_IDs[2]);
            }
            
            if (Input.GetKey(KeyCode.F3) && Input.GetKeyDown(KeyCode.UpArrow))
            {
                // With the first child active, two presses log 2 units against its target of 2.
                m_aggregateTracker.LogProgress(m_progressIncrement, m_activeID);
            }
            
            if (Input.GetKey(KeyCode.F3) && Input.GetKeyDown(KeyCode.DownArrow))
            {
                m_aggregateTracker.LogProgress(-m_progressIncrement, m_activeID);
            }

            if (Input.GetKey(KeyCode.F3) && Input.GetKeyDown(KeyCode.Alpha4))
            {
                SetupTrackers();
            }
        }

        //  ************************************************************************************************************************
        
        void SetActiveID(string id)
        {
            m_activeID = id;
            m_selectedIDTxt.text = m_activeID;
        }

        //  ************************************************************************************************************************
        
        public void OnProgressComplete(ProgressTracker tracker)
        {
            m_aggregateCompletionTxt.text = CreateDisplayString (tracker);
        }

        //  ************************************************************************************************************************
        
        public void OnAggregateProgressComplete(AggregateProgressTracker<ProgressTracker> aggregate, ProgressTracker tracker)
        {
            m_completionTxt.text = CreateDisplayString (tracker) + string.Format(" | aggregate: {0}", aggregate.ID);
        }
    
        //  ************************************************************************************************************************
        
        string CreateDisplayString(ProgressTracker tracker)
        {
            // Values are formatted with two decimals, so a progress of 1 shows as 1.00.
            string displayString = string.Format ("Tracker: \"{0}\" | progress: {1} | completion ratio: {2} | progress left: {3}",
                tracker.ID, tracker.Progress.ToString ("0.00"), tracker.CompletionRatio.ToString ("0.00"), tracker.ProgressLeft.ToString ("0.00"));
            
            return displayString;
        }

        //  ************************************************************************************************************************
        //  ************************************************************************************************************************
    }
}
