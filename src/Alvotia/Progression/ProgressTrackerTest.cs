/*
 * Keyboard-driven harness for independent ProgressTrackers: SetupTrackers creates them with
 * targets 2, 4, 6 and so on, subscribes each to the completion handler and restores its saved
 * progress, and Update advances them and writes each one's state to its own Text. F1 is held as a
 * modifier; only the step keys save, so progress added by the per-second mode is not stored until
 * the next step.
 */
namespace Alvotia.Progression
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class ProgressTrackerTest : MonoBehaviour
    {
        public Text m_completionTxt;

        private bool m_makeProgress;

        public int m_trackerCount = 3;
        /// <summary>
        /// Needs at least m_trackerCount entries, since Update indexes it with the same counter.
        /// </summary>
        public List<Text> m_trackerTexts = new List<Text>();
        private List<ProgressTracker> m_trackers = new List<ProgressTracker>();

        LocalTrackerStorageHandler<ProgressTracker> m_serializer;

        float m_progressPerSecond = 1;
        float m_progressIncrement = 1;

        private void Start()
        {
            m_serializer = new LocalTrackerStorageHandler<ProgressTracker>();

            SetupTrackers();
        }

        public void ProgressDelegate(float progress, string message, int status)
        {
            Debug.Log(message);
        }

        private void SetupTrackers()
        {
            m_trackers.Clear();

            for (int i = 0; i < m_trackerCount; i++) 
            {
                string trackerName = string.Format("tracker_{0}", (i + 1).ToString());
                ProgressTracker tracker = new ProgressTracker(trackerName, (i + 1) * 2);

                tracker.ProgressCompleteEvent += OnProgressComplete;
                m_serializer.Load(tracker);

                m_trackers.Add(tracker);
            }
        }

        private void ResetTrackers()
        {
            foreach (var tracker in m_trackers) 
            {
                // Passing no id matches the trackers' empty VerificationID; dropping to 0 never
                // fires the completion event, which only fires on the step into completion.
                tracker.SetProgress(0);
            }
        }

        private void Update()
        {
            CheckInput();

            for(int i = 0; i < m_trackerCount; i++)
            {
                ProgressTracker tracker = m_trackers[i];

                if (m_makeProgress)
                {
                    float progress = m_progressPerSecond * Time.deltaTime;
                    tracker.LogProgress(progress);
                }

                m_trackerTexts[i].text = CreateDisplayString(tracker);
            }
        }

        private void CheckInput()
        {
            if (Input.GetKey(KeyCode.F1) && Input.GetKeyDown(KeyCode.Alpha1))
            {
                m_makeProgress = !m_makeProgress;
            } 
            if (Input.GetKey(KeyCode.F1) && Input.GetKeyDown(KeyCode.Alpha2))
            {
                ResetTrackers();
            } 
            if (Input.GetKey(KeyCode.F1) && Input.GetKeyDown(KeyCode.Alpha3))
            {
                SetupTrackers();
            } 
            if (Input.GetKey(KeyCode.F1) && Input.GetKeyDown(KeyCode.UpArrow))
            {
                foreach (var tracker in m_trackers) 
                {
                    // Each tracker is saved right after its change; Progress is clamped to
                    // 0..target, so on a target-2 tracker at 1.5 an Up step stores 2, not 2.5.
                    tracker.LogProgress(m_progressIncrement);
                    m_serializer.Save(tracker);
                }
            }
            if (Input.GetKey(KeyCode.F1) && Input.GetKeyDown(KeyCode.DownArrow))
            {
                foreach (var tracker in m_trackers) 
                {
                    tracker.LogProgress(-m_progressIncrement);
                    m_serializer.Save(tracker);
                }
            }
        }

        public void OnProgressComplete(ProgressTracker tracker)
        {
            m_completionTxt.text = CreateDisplayString(tracker);
            // Unsubscribing makes each tracker report completion once; ResetTrackers does not
            // resubscribe, so only SetupTrackers, which builds new trackers, restores reporting.
            tracker.ProgressCompleteEvent -= OnProgressComplete;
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
