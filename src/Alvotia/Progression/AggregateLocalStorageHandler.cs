/*
 * Saves and loads an aggregate tracker by handing each of its child trackers to a
 * LocalTrackerStorageHandler in turn. Only the children are stored; the aggregate's own Progress
 * and ProgressTarget are sums over its children, so they follow once the children are loaded.
 */
using UnityEngine;

namespace Alvotia.Progression
{   
    public class AggregateLocalStorageHandler<StorableType>
        where StorableType : AggregateProgressTracker<ProgressTracker>
    {
        public string JsonFilePath { get; set; }

        //  ************************************************************************************************************************

        const int TRACKER_COUNT = 3;

        //  ************************************************************************************************************************

        LocalTrackerStorageHandler<ProgressTracker> m_subtrackerSerializer =
            new LocalTrackerStorageHandler<ProgressTracker> ();

        //  ************************************************************************************************************************

        public void Save (StorableType storable, ProgressDelegate progressDelegate = null)
        {            
            // Iterates the live Trackers dictionary, so an aggregate with no children stores
            // nothing yet still reports completion.
            foreach (var tracker in storable.Trackers)
            {
                m_subtrackerSerializer.Save (tracker.Value);
            }
            
            if (progressDelegate != null)
            {
                // The delegate gets one call with ratio 1.0 after every child is written; no
                // intermediate progress is reported.
                progressDelegate (1.0f, "Save complete", 1);
            }
        }

        //  ------------------------------------------------------------------------------------------------------------------------

        public void Load (StorableType storable, ProgressDelegate progressDelegate = null)
        {            
            foreach (var tracker in storable.Trackers)
            {
                // Children must already be in the aggregate before Load, because only existing
                // entries are filled in.
                m_subtrackerSerializer.Load (tracker.Value);
            }

            if (progressDelegate != null)
            {
                progressDelegate (1.0f, "Load complete", 1);
            }
        }

        //  ************************************************************************************************************************
        //  ************************************************************************************************************************
    }
}
