/*
 * Keyboard harness for the legacy ExperienceTracker, driven through a LinearProgressTracker. Start
 * creates the tracker and subscribes to its two completion events. Holding F4 and pressing Up logs
 * 20 points, and each frame the active tracker's description and progress are shown. Completion
 * events write the finished tracker's summary to the two completion Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alvotia.Progression.Depricated
{
    public class ExperienceTrackerTest : MonoBehaviour
    {
        /// <summary>
        /// Created in Start, so Update relies on Start having run before its first frame, which
        /// Unity guarantees for an enabled component.
        /// </summary>
        public LinearProgressTracker<ExperienceTracker> m_xpTracker;

        public Text m_currentIDTxt;
        public Text m_progressOutputTxt;
        public Text m_completionTxt;
        public Text m_aggregateCompletionTxt;

        //  ************************************************************************************************************************

        void Start()
        {            
            m_xpTracker = new LinearProgressTracker<ExperienceTracker>("experience_tracker");
            // The subscriptions come before SetupTrackers, so any completion raised during setup
            // reaches the text fields.
            m_xpTracker.ProgressCompleteEvent += OnProgressComplete;
            m_xpTracker.TrackerProgressCompleteEvent += OnAggregateProgressComplete;
                        
            SetupTrackers ();
        }

        //  ************************************************************************************************************************

        void SetupTrackers()
        {
        }

        //  ************************************************************************************************************************

        void Update()
        {
            CheckInput ();
        
            // ActiveTracker is read every frame; when it is an ExperienceTracker, ToString gives
            // level_ plus the base description.
            m_currentIDTxt.text = m_xpTracker.ActiveTracker.ToString ();
            m_progressOutputTxt.text = m_xpTracker.ActiveTracker.Progress.ToString ();
        }

        //  ************************************************************************************************************************

        void CheckInput()
        {  
            if (Input.GetKey(KeyCode.F4) && Input.GetKeyDown(KeyCode.Alpha1))
            {
            }

            if (Input.GetKey(KeyCode.F4) && Input.GetKeyDown(KeyCode.Alpha2))
            {
            }

            if (Input.GetKey(KeyCode.F4) && Input.GetKeyDown(KeyCode.Alpha3))
            {
            }
            
            if (Input.GetKey(KeyCode.F4) && Input.GetKeyDown(KeyCode.UpArrow))
            {
                // The id is empty. ExperienceTracker.SetProgress acts only when the id equals
                // VerificationID, so if the id reaches an ExperienceTracker unchanged, only one
                // with an empty VerificationID, the constructor default, takes the points.
                m_xpTracker.LogProgress (20, string.Empty);
            }
            
            if (Input.GetKey(KeyCode.F4) && Input.GetKeyDown(KeyCode.DownArrow))
            {
            }
            
            if (Input.GetKey(KeyCode.F4) && Input.GetKeyDown(KeyCode.Alpha4))
            {
                SetupTrackers();
            }
        }
        
        //  ************************************************************************************************************************

        public void OnProgressComplete(ProgressTracker tracker)
        {
            // Shows the summary of the tracker that raised ProgressCompleteEvent.
            m_aggregateCompletionTxt.text = CreateDisplayString (tracker);
        }

        //  ------------------------------------------------------------------------------------------------------------------------
        
        public void OnAggregateProgressComplete(AggregateProgressTracker<ExperienceTracker> aggregate, ExperienceTracker tracker)
        {
            // Appends the ID of the aggregate that relayed the child's completion.
            m_completionTxt.text = CreateDisplayString (tracker) + string.Format(" | aggregate: {0}", aggregate.ID);
        }
    
        //  ------------------------------------------------------------------------------------------------------------------------
        
        string CreateDisplayString(ProgressTracker tracker)
        {
            // All three numbers use the 0.00 format, so 20 shows as 20.00.
            string displayString = string.Format ("Tracker: \"{0}\" | progress: {1} | completion ratio: {2} | progress left: {3}",
                tracker.ID, tracker.Progress.ToString ("0.00"), tracker.CompletionRatio.ToString ("0.00"), tracker.ProgressLeft.ToString ("0.00"));
            
            return displayString;
        }

        //  ************************************************************************************************************************
        //  ************************************************************************************************************************
    }
}
