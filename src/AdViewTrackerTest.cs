/*
 * Builds an AdViewTracker with three groups of three sources each and saves it to a JSON object
 * with AdViewTrackerSerializer. It then loads that object into a fresh tracker and logs how many
 * view times differ once both sides are turned into strings by DateTimeHelper.Serialize. Unity
 * runs it once, from Start.
 */
using Alvotia;
using Alvotia.RestfulService;
using SimpleJSON;
using System;
using System.Collections.Generic;
using Alvotia.Ads;
using UnityEngine;



public class AdViewTrackerTest : MonoBehaviour
{
    void Start()
    {
        int errorCount = 0;

        AdViewTracker adViewTracker = new AdViewTracker();
        AdViewTrackerSerializer adViewTrackerSerializer = new AdViewTrackerSerializer();

        int groupCount = 3;
        int groupItemCount = 3;

        for (int j = 0; j < groupCount; ++j)
        {
            string groupId = string.Format("group{0}", j);
            for (int i = 0; i < groupItemCount; ++i)
            {
                string itemId = string.Format("item{0}", i);

                // Each view is set back j*groupCount+i whole minutes from the server clock, so
                // group1/item2 lands 5 minutes earlier.
                DateTime now = ServiceSession.ServerNow.Subtract(new TimeSpan(0, (j * groupCount) + i, 0));
                // Drops the millisecond part so every stored time is a whole second.
                now = now.Subtract(new TimeSpan(0, 0, 0, 0, now.Millisecond));

                adViewTracker.AddView(groupId, itemId, now);
            }
        }
            
        // Serialization
        JSONNode serialData = new JSONClass();
        adViewTrackerSerializer.SaveAdViews(ref serialData, adViewTracker);

        AdViewTracker adViewTrackerImport = new AdViewTracker();
        adViewTrackerSerializer.LoadAdViews(serialData, ref adViewTrackerImport);

        // Validation - ensure that they're in sync.
        var groupEnum = adViewTrackerImport.GetGroupIdEnumerator();
        while (groupEnum.MoveNext())
        {
            // Walks the imported tracker's keys and asks the original for the same group and
            // source; a pair it lacks comes back as an empty list.
            var sourceEnum = adViewTrackerImport.GetSourceIdEnumerator(groupEnum.Current);

            while (sourceEnum.MoveNext())
            {
                IList<DateTime> exportTimes = adViewTracker.GetViewTimes(groupEnum.Current, sourceEnum.Current);
                IList<DateTime> importTimes = adViewTrackerImport.GetViewTimes(groupEnum.Current, sourceEnum.Current);

                // Compares pairwise up to the shorter list, and errorCount counts only string
                // mismatches.
                for (int i = 0; i < exportTimes.Count && i < importTimes.Count; ++i)
                {
                    string serial1 = DateTimeHelper.Serialize(exportTimes[i]);
                    string serial2 = DateTimeHelper.Serialize(importTimes[i]);

                    if (!serial1.Equals(serial2))
                    {
                        ++errorCount;
                    }
                }
            }
        }

        Debug.LogFormat("AdTracker test error count: {0}", errorCount);
    }
}
