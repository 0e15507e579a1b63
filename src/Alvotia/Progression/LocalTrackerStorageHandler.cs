/*
 * Stores a single tracker's progress and target as PlayerPrefs floats under the tracker's own
 * ProgressKey and ProgressTargetKey, and reads them back.
 */
using UnityEngine;

namespace Alvotia.Progression
{
    public class LocalTrackerStorageHandler<StorableType>
        where StorableType : ProgressTracker
    {
        public void Save (StorableType storable, ProgressDelegate progressDelegate = null)
        {
            Debug.LogFormat ("LocalTrackerSerializer.Save: tracker name: \"{0}\" progress: \"{1}\" progress target \"{2}\"", 
                storable.ID, storable.Progress, storable.ProgressTarget);

            // PlayerPrefs.SetFloat writes are held in memory until PlayerPrefs.Save runs or the
            // application quits normally; this method does not call Save.
            PlayerPrefs.SetFloat(storable.ProgressKey,       storable.Progress);
            PlayerPrefs.SetFloat(storable.ProgressTargetKey, storable.ProgressTarget);
            
            if (progressDelegate != null)
            {
                progressDelegate (1.0f, "Save complete", 1);
            }
        }
    
        //  ------------------------------------------------------------------------------------------------------------------------
    
        public void Load (StorableType storable, ProgressDelegate progressDelegate = null)
        {
            // A missing key falls back to the tracker's current value, so loading before anything
            // was saved leaves the tracker as it is. Progress is passed with the tracker's own
            // VerificationID, which trackers such as ExperienceTracker require before they accept
            // it.
            storable.SetProgress(PlayerPrefs.GetFloat(storable.ProgressKey, storable.Progress), storable.VerificationID);
            storable.ProgressTarget = PlayerPrefs.GetFloat(storable.ProgressTargetKey, storable.ProgressTarget);

            Debug.LogFormat ("LocalTrackerSerializer.Load: tracker name: \"{0}\" progress: \"{1}\" progress target \"{2}\"", 
                storable.ID, storable.Progress, storable.ProgressTarget);

            if (progressDelegate != null)
            {
                progressDelegate (1.0f, "Load complete", 1);
            }
        }
    
        //  ************************************************************************************************************************
    }
}
