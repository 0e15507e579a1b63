/*
 * Keeps ad view timestamps in memory, first by group id and then by source id, appending one
 * DateTime per AddView call. AddView creates the nested dictionaries and lists lazily, so before
 * the first view every query returns a null enumerator, a zero count or an empty list. The
 * ClearViews overloads prune by age, by group or everything, and drop a group once its last source
 * is gone. AdViewTrackerSerializer reads the tracker through the two key enumerators and
 * GetViewTimes.
 */
namespace Alvotia.Ads
{
    using SimpleJSON;
    using System;
    using System.Collections.Generic;

    public class AdViewTracker
    {
        /// <summary>
        /// A Dictionary< GROUP_ID, < SOURCE_ID, <VIEW_TIME> > > that handles tracking ad views.
        /// Clear()'ing things in the top level will not clear things in child dictionaries.
        /// Things in the child dictionaries are List<DateTime> meaning you'll get a response
        /// for every ad view to a specific ad_unit_id.
        /// To get the times that ad was viewed, you can cast List<DateTime>.AsReadOnly() into
        /// a public accessor method.
        /// </summary>
        private Dictionary<string, Dictionary<string, List<DateTime>>> m_adViews;

        // optimization
        private List<string> m_sourceIds = new List<string>();
        /// <summary>
        /// Scratch buffers reused by ClearViews(groupId, ...) so each call avoids new lists;
        /// m_emptyList backs the empty result of GetViewTimes.
        /// </summary>
        private List<string> m_sourceIdsToKeep = new List<string>();
        private List<DateTime> m_emptyList = new List<DateTime>(0);
        
        /// <summary>
        /// Returns null rather than an empty enumerator before the first AddView, so callers must
        /// check. The enumerator breaks if a group is added or removed while it is in use.
        /// </summary>
        public IEnumerator<string> GetGroupIdEnumerator()
        {
            if (m_adViews != null)
            {
                return m_adViews.Keys.GetEnumerator();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Null both before the first view and for an unknown groupId.
        /// </summary>
        public IEnumerator<string> GetSourceIdEnumerator(string groupId)
        {
            if (m_adViews != null)
            {
                if (m_adViews.ContainsKey(groupId))
                {
                    return m_adViews[groupId].Keys.GetEnumerator();
                }
            }

            return null;
        }

        /// <summary>
        /// Stamps the view with the server clock.
        /// </summary>
        public void AddView(string groupId, string sourceId)
        {
            this.AddView(groupId, sourceId, RestfulService.ServiceSession.ServerNow);
        }

        /// <summary>
        /// Creates missing levels on the way down. Adding the same time twice keeps both entries,
        /// and a null id throws from the dictionary.
        /// </summary>
        public void AddView(string groupId, string sourceId, DateTime viewTime)
        {
            if (m_adViews == null)
            {
                m_adViews = new Dictionary<string, Dictionary<string, List<DateTime>>>();
            }
            
            if (!m_adViews.ContainsKey(groupId))
            {
                m_adViews.Add(groupId, new Dictionary<string, List<DateTime>>());
            }

            if (!m_adViews[groupId].ContainsKey(sourceId))
            {
                m_adViews[groupId].Add(sourceId, new List<DateTime>());
            }

            m_adViews[groupId][sourceId].Add(viewTime);
        }

        /// <summary>
        /// Removes every view at or before olderThan, then drops the source and group if they end
        /// up empty. Example: with views at 11:59, 12:00 and 12:01 and olderThan 12:00, only 12:01
        /// stays. Walking backwards keeps the remaining indices valid after RemoveAt.
        /// </summary>
        public void ClearViews(string groupId, string sourceId, DateTime olderThan)
        {
            if (m_adViews != null && m_adViews.ContainsKey(groupId) && m_adViews[groupId].ContainsKey(sourceId))
            {
                for(int i=m_adViews[groupId][sourceId].Count-1; i >= 0; --i)
                {
                    if (m_adViews[groupId][sourceId][i].Subtract(olderThan) <= TimeSpan.Zero)
                    {
                        m_adViews[groupId][sourceId].RemoveAt(i);
                    }

                    // The list can reach zero only on the last pass, at index 0, so the source is
                    // removed after its final check.
                    if (m_adViews[groupId][sourceId].Count == 0)
                    {
                        m_adViews[groupId].Remove(sourceId);
                    }
                }
                
                if (m_adViews[groupId].Count == 0)
                {
                    m_adViews.Remove(groupId);
                }
            }
        }

        /// <summary>
        /// Drops every group at once but keeps m_adViews allocated.
        /// </summary>
        public void ClearViews()
        {
            if (m_adViews != null)
            {
                m_adViews.Clear();
            }
        }

        /// <summary>
        /// Clears all data in a specific group id.
        /// </summary>
        /// <param name="groupId">Group identifier.</param>
        /// <param name="sourceIdsToKeep">The source ids to exclude from deletion.</param>
        public void ClearViews(string groupId, IEnumerable<string> sourceIdsToKeep = null)
        {
            // Without sourceIdsToKeep, every source in the group is removed, and so is the group.
            // Example: a group with sources a and b and keep {a} loses b and stays.
            if (m_adViews != null)
            {
                if (m_adViews.ContainsKey(groupId))
                {
                    // Copies the keys first, because removing from the group dictionary while
                    // enumerating its Keys would throw.
                    m_sourceIds.Clear();
                    m_sourceIds.AddRange(m_adViews[groupId].Keys);

                    m_sourceIdsToKeep.Clear();
                    if (sourceIdsToKeep != null)
                    {
                        m_sourceIdsToKeep.AddRange(sourceIdsToKeep);
                    }

                    for(int i=m_sourceIds.Count-1; i >= 0; --i)
                    {
                        string sourceId = m_sourceIds[i];

                        if (sourceIdsToKeep == null || !m_sourceIdsToKeep.Contains(sourceId))
                        {
                            m_adViews[groupId].Remove(sourceId);
                        }
                    }

                    if (m_adViews[groupId].Count == 0)
                    {
                        m_adViews.Remove(groupId);
                    }
                }
            }
        }

        public int GetViewCount(string groupId, string sourceId)
        {
            if (m_adViews != null)
            {
                if (m_adViews.ContainsKey(groupId))
                {
                    if (m_adViews[groupId].ContainsKey(sourceId))
                    {
                        return m_adViews[groupId][sourceId].Count;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Gets the view times in the specified groupId and sourceId.<para />
        /// This performs a readonly cast.
        /// </summary>
        /// <param name="groupId">Group identifier.</param>
        /// <param name="sourceId">Source identifier.</param>
        public IList<DateTime> GetViewTimes(string groupId, string sourceId)
        {
            if (m_adViews != null)
            {
                if (m_adViews.ContainsKey(groupId))
                {
                    if (m_adViews[groupId].ContainsKey(sourceId))
                    {
                        // The read-only wrapper still reflects later AddView and ClearViews
                        // changes to the stored list, in insertion order.
                        return m_adViews[groupId][sourceId].AsReadOnly();
                    }
                }
            }

            // Misses share one empty list, so the result is never null.
            return m_emptyList.AsReadOnly();
        }
    }
}
