/*
 * Legacy tracker for experience levels built on ProgressTracker. Progress only accumulates and is
 * accepted only under the tracker's VerificationID. Any overshoot past the target is fed back in
 * as fresh progress. After a completion event the progress is reset to zero, and the ID reports
 * the current Level.
 */
using UnityEngine;
using System;

namespace Alvotia.Progression.Depricated
{
    public class ExperienceTracker : ProgressTracker
    {
        //  ************************************************************************************************************************

        public ExperienceTracker (string id = "", float progressTarget = 0.0f, string verificationID = "", float progress = 0.0f)
            : base (id, progressTarget, verificationID, progress)
        {
    
        }

        //  ************************************************************************************************************************
        
        public int Level { get; set; }
        public int NextLevelExperience { get; set; }

        //  ************************************************************************************************************************

        public override string ID
        {
            get
            {
                // The ID is the Level as text, so the setter discards its value and changing Level
                // changes the ID.
                return Level.ToString ();
            }
            set
            {
                return;
            }
        }
    
        //  ************************************************************************************************************************
        
        public override void LogProgress (float progress, string id)
        {
            // Log progress

            progress = Math.Max (0.0f, progress);
            // Adds the amount, so progress never decreases.
            SetProgress (Progress + progress, id);
        }

        //  ------------------------------------------------------------------------------------------------------------------------

        public override void SetProgress(float progress, string id)
        {
            if (id == VerificationID)
            {
                // If progress is complete, then we need to roll over the progress.

                float rolledOverProgress = Mathf.Max(0.0f, progress - this.ProgressTarget);
                // The full amount goes to the base with an empty id; the overshoot is then applied
                // separately below.
                base.SetProgress (progress, string.Empty);

                // Example: target 100 and progress 250 give a rollover of 150, which recurses to
                // 50 and then 0. With a target of 0 or less the rollover equals the progress, and
                // the second check stops the recursion.
                if (rolledOverProgress > 0 && rolledOverProgress < progress)
                {
                    SetProgress (rolledOverProgress, id);
                }
            }
        }

        //  ------------------------------------------------------------------------------------------------------------------------
        
        protected override void FireProgressCompleteEvent()
        {
            base.FireProgressCompleteEvent ();
            // Progress is zeroed only after the base has raised the event, so handlers still see
            // the finished value.
            Progress = 0.0f;
        }

        //  ************************************************************************************************************************

        public override string ToString()
        {
            string baseDescription = base.ToString ();
            // Prefixes the base description, for example level_ followed by whatever
            // ProgressTracker.ToString returns.
            return string.Format("level_{0}", baseDescription);
        }
        
        //  ************************************************************************************************************************
        //  ************************************************************************************************************************
    }
}
