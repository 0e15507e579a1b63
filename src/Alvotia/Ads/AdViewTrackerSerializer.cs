/*
 * Converts an AdViewTracker to and from a SimpleJSON object shaped as root[groupId][sourceId] =
 * array of time strings, with DateTimeHelper handling each DateTime. SaveAdViews adds to the root
 * it is handed, and LoadAdViews appends to the tracker it is handed. Neither clears existing
 * content.
 */
namespace Alvotia.Ads
{
    using SimpleJSON;
    using System;
    using System.Collections.Generic;

    public class AdViewTrackerSerializer
    {
        public const string k_ID = "id";
        public const string k_ViewTime = "view_time";

        /// <summary>
        /// Returns false only for a null tracker; a tracker with no views adds nothing and still
        /// returns true.
        /// </summary>
        public virtual bool SaveAdViews(ref JSONNode root, AdViewTracker adViewTracker)
        {
            bool success = false;

            if (adViewTracker != null)
            {
                var targetGroup = adViewTracker.GetGroupIdEnumerator();
                if (targetGroup != null)
                {
                    while(targetGroup.MoveNext())
                    {
                        var groupTarget = new JSONClass();
                        string groupId = targetGroup.Current;

                        var sourceTarget = adViewTracker.GetSourceIdEnumerator(groupId);
                        if (sourceTarget != null)
                        {
                            while(sourceTarget.MoveNext())
                            {
                                var viewList = new JSONArray();
                                string sourceId = sourceTarget.Current;

                                var viewTimes = adViewTracker.GetViewTimes(groupId, sourceId);

                                // Shouldn't be null, but just in case
                                if (viewTimes != null)
                                {
                                    for (int i = 0; i < viewTimes.Count; ++i)
                                    {
                                        var viewItem = new JSONNode();
                                        // Each time is stored as a plain string node.
                                        viewItem = (JSONNode)DateTimeHelper.Serialize(viewTimes[i]);

                                        viewList.Add(viewItem);
                                    }
                                }

                                groupTarget.Add(sourceId, viewList);
                            }
                        }
                            
                        root.Add(groupId, groupTarget);
                    }
                }

                success = true;
            }

            return success;
        }

        /// <summary>
        /// Calls AddView on the tracker, so it must be non-null; the method always returns true. A
        /// time string that DateTimeHelper rejects is replaced by the current server time, so the
        /// view is still counted.
        /// </summary>
        public virtual bool LoadAdViews(JSONNode root, ref AdViewTracker adViewTracker)
        {
            var targetGroup = new List<string>(root.Keys);
            for(int i=0; i< targetGroup.Count; ++i)
            {
                string groupId = targetGroup[i];
                var targetSource = root[groupId];

                var sourceList = new List<string>(targetSource.Keys);
                for(int j=0; j < sourceList.Count; ++j)
                {
                    string sourceId = sourceList[j];
                    var viewList = targetSource[sourceId].AsArray;

                    for(int k=0; k < viewList.Count; ++k)
                    {
                        // Reads each array entry back as a string before parsing it.
                        string stringTime = viewList[k];

                        bool isValid = false;
                        DateTime viewTime = DateTimeHelper.Deserialize(stringTime, out isValid);

                        if (!isValid)
                        {
                            viewTime = RestfulService.ServiceSession.ServerNow;
                        }

                        adViewTracker.AddView(groupId, sourceId, viewTime);
                    }
                }
            }

            return true;
        }
    }
}
