/*
 * Keyboard-driven harness for a LinearProgressTracker: Start builds the aggregate and subscribes
 * its two completion events once, SetupTrackers fills it with child trackers and restores saved
 * progress, and Update feeds progress continuously or in unit steps while printing the aggregate's
 * state. F2 acts as a modifier key, and pressing it to begin any shortcut also saves the
 * aggregate.
 */
namespace Alvotia.Progression
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class LinearProgressTrackerTest : MonoBehaviour
    {
        public LinearProgressTracker<ProgressTracker> m_linearTracker;
        public Text m_progressOutputTxt;
        public Text m_completionTxt;
        public Text m_aggregateCompletionTxt;

        private bool m_makeProgress;

        public int m_trackerCount = 3;

        AggregateLocalStorageHandler<LinearProgressTracker<ProgressTracker>> m_serializer;

        float m_progressPerSecond = 1;
        float m_progressIncrement = 1;

        private void Start()
        {
            m_serializer = new AggregateLocalStorageHandler<LinearProgressTracker<ProgressTracker>>();
            m_linearTracker = new LinearProgressTracker<ProgressTracker>("linear_tracker");
            m_linearTracker.ProgressCompleteEvent += OnProgressComplete;
            m_linearTracker.TrackerProgressCompleteEvent += OnAggregateProgressComplete;

            SetupTrackers();
        }

        private void SetupTrackers()
        {
            m_linearTracker.ClearTrackers();

            for (int i = 0; i < m_trackerCount; i++) 
            {
                string trackerName = string.Format("linear_aggregate_{0}", (i + 1).ToString());
                // Targets grow by 2 per tracker: with m_trackerCount 3 the children need 2, 4 and
                // 6 units, and the empty verification id accepts the calls below, which pass no id
                // or string.Empty.
                ProgressTracker tracker = new ProgressTracker(trackerName, (i + 1) * 2);

                m_linearTracker.AddTracker(tracker);
            }

            // Saved state is loaded before RefreshActiveTracker so the active tracker becomes the
            // first child still incomplete after loading, or the last one if all are complete;
            // without the refresh ActiveTracker stays null and LogProgress does nothing.
            m_serializer.Load(m_linearTracker);
            m_linearTracker.RefreshActiveTracker();
        }

        private void Update()
        {
            CheckInput();

            if (m_makeProgress)
            {
                // At 1 unit per second the first child (target 2) fills in about two seconds, and
                // any overflow rolls into the next child.
                float progress = m_progressPerSecond * Time.deltaTime;
                m_linearTracker.LogProgress(progress);
            }

            if (m_linearTracker != null)
            {
                m_progressOutputTxt.text = CreateDisplayString(m_linearTracker);
            }
        }

        private void CheckInput()
        {
            if (Input.GetKeyDown(KeyCode.F2))
            {
                m_serializer.Save(m_linearTracker);
            }

            if (Input.GetKey(KeyCode.F2) && Input.GetKeyDown(KeyCode.Alpha1))
            {
                m_makeProgress = !m_makeProgress;
            } 
            if (Input.GetKey(KeyCode.F2) && Input.GetKeyDown(KeyCode.Alpha2))
            {
                SetupTrackers();
            } 
            if (Input.GetKey(KeyCode.F2) && Input.GetKeyDown(KeyCode.UpArrow))
            {
                m_linearTracker.LogProgress(m_progressIncrement, string.Empty);
            }
            if (Input.GetKey(KeyCode.F2) && Input.GetKeyDown(KeyCode.DownArrow))
            {
                // m_allowRollback is left false, so GetRemainder returns 0 for negative amounts
                // and a decrement stays in the active tracker, clamped at zero.
                m_linearTracker.LogProgress(-m_progressIncrement, string.Empty);
            }
        }

        public void OnProgressComplete(ProgressTracker tracker)
        {
            m_aggregateCompletionTxt.text = CreateDisplayString(tracker);
        }

        public void OnAggregateProgressComplete(AggregateProgressTracker<ProgressTracker> aggregate, ProgressTracker tracker)
        {
            m_completionTxt.text = CreateDisplayString(tracker) + String.Format(" | aggregate: {0}", aggregate.ID);
        }

        private string CreateDisplayString(ProgressTracker tracker)
        {
            return String.Format("Tracker: \"{0}\" | progress: {1} | completion ratio: {2} | progress left: {3}", 
                tracker.ID,
                tracker.Progress.ToString("0.00"),
                tracker.CompletionRatio.ToString("0.00"),
                tracker.ProgressLeft.ToString("0.00"));
        }
    }
}
