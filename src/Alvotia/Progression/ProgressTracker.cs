namespace Alvotia.Progression
{
    using UnityEngine;

    public class ProgressTracker
    {
        public const string SAVE_PROGRESS_SUFFIX = "progress";
        public const string SAVE_PROGRESS_TARGET_SUFFIX = "target";
        public const string SAVE_PROGRESS_COMPLETE_SUFFIX = "complete";
        public const float MIN_PROGRESS = 0;

        /// <summary>
        /// Specifies whether we print to the console debug messages on progress events
        /// </summary>
        public bool m_allowDebug = false;

        /// <summary>
        /// The constructor writes Progress directly, so an initial value is neither clamped nor
        /// verified and fires no completion event. With the default target of 0 the tracker is
        /// complete from the start.
        /// </summary>
        public ProgressTracker(string id = "", float progressTarget = 0, string verificationID = "", float progress = 0)
        {
            ID = id;
            VerificationID = verificationID;
            ProgressTarget = progressTarget;
            Progress = progress;
        }

        /// <summary>
        /// Invoked in the event that this tracker has been marked as complete
        /// </summary>
        public delegate void ProgressCompleteHandler(ProgressTracker type);
        public event ProgressCompleteHandler ProgressCompleteEvent;

        public virtual string ID { get; set; }

        /// <summary>
        /// Specifies the id that should be used in the LogProgress/SetProgress functions when an update is sent
        /// If the supplied id is not equal to VerificationID then no progress will be logged see SetProgress()
        /// </summary>
        public string VerificationID { get; set; }

        /// <summary>
        /// The target the user will need to reach before this tracker is considered complete
        /// </summary>
        public virtual float ProgressTarget { get; set; }

        /// <summary>
        /// Progresses logged so far out of the target, progress is clamped between 0 and ProgressTarget
        /// </summary>
        public virtual float Progress { get; protected set; }

        /// <summary>
        /// Amount of progress left before reaching completion, clamped between 0 and ProgressTarget
        /// </summary>
        public virtual float ProgressLeft
        {
            // With target 6 and progress 4 this leaves 2. Progress above the target, which the
            // constructor allows, leaves 0.
            get { return Mathf.Clamp(ProgressTarget - Progress, MIN_PROGRESS, ProgressTarget); }
        }

        /// <summary>
        /// 0-1 amount of progress out of the target corresponding to how complete is the progress tracker
        /// </summary>
        public virtual float CompletionRatio
        {
            // Divides by ProgressTarget, so a zero target gives no meaningful ratio.
            get { return Mathf.Clamp01(Progress / ProgressTarget); }
        }

        public virtual bool IsComplete { get { return Progress >= ProgressTarget; } }

        /// <summary>
        /// Keys are built from ToString(), which returns the ID, for example "tracker_1.progress".
        /// Overriding ToString changes the save keys.
        /// </summary>
        public string ProgressKey { get { return ToString() + "." + SAVE_PROGRESS_SUFFIX; } }
        public string ProgressTargetKey { get { return ToString() + "." + SAVE_PROGRESS_TARGET_SUFFIX; } }

        /// <summary>
        /// Add progress to the log but the supplied id is verified using VerificationID using it so that we only add 
        /// progress if the two ids match each other. Therefore the trackers can define who or how progress should be changed
        /// this is done to ensure that we can define who is accessing the trackers. If you want to add progress using the verification id
        /// you should call LogProgress
        /// </summary>
        /// <param name="progress">Progress to add to current progress</param>
        /// <param name="id">The verification id that should match the assigned in the VerificationID otherwise no progress is logged</param>
        public virtual void LogProgress(float progress, string id = "")
        {
            // Verification and clamping happen in SetProgress, so logging -3 at progress 1 leaves
            // 0.
            SetProgress(Progress + progress, id);
        }

        /// <summary>
        /// Sets the current progress on the tracker, this does not add to the current progress but sets it in its entirety, is the same
        /// thing as calling LogProgress with the current amount + the target progress, though this overrites the current progress
        /// </summary>
        /// <param name="progress">progress to set not add</param>
        /// <param name="id">The verification id that should match the assigned in the VerificationID otherwise no progress is logged</param>
        public virtual void SetProgress(float progress, string id = "")
        {
            // Plain string inequality, so a null VerificationID rejects the default empty id, and
            // an empty one rejects null.
            if(VerificationID != id)
            {
                if(m_allowDebug)
                {
                    Debug.LogWarningFormat("ProgressTracker: Progress ID (\"{0}\") and Verification ID (\"{1}\") do not match. Progress was not logged", id, VerificationID);
                }
                
                return;
            }

            // The event fires only on the step from incomplete to complete. Setting progress again
            // while complete does not fire it, but dropping below the target and coming back does.
            bool wasComplete = IsComplete;
            Progress = Mathf.Clamp(progress, MIN_PROGRESS, ProgressTarget); 

            // if the tracker was complete before this new progress and it is now complete we should fire the complete delegate
            if(wasComplete != IsComplete && IsComplete)
            {
                FireProgressCompleteEvent();
            }
        }

        public override string ToString()
        {
            return string.Format("{0}", ID);
        }

        protected virtual void OnProgressComplete()
        {
			FireProgressCompleteEvent();
        }

        protected virtual void FireProgressCompleteEvent()
        {
            // An event with no subscribers is null, so invoking it unchecked would throw.
            if(ProgressCompleteEvent != null)
            {
                ProgressCompleteEvent(this);
            }
        }
    }
}
