/*
 * Holds threshold tables in which each integer key maps to named float values. Lookups resolve a
 * target to the greatest key not above it and read a named value there, so a key's values cover
 * every target up to the next key.
 */
using System;
using System.Collections.Generic;

using WELRIVEX;

namespace Beldabex
{
    /// <summary>
    /// This is the default catalog entry which assumes points
    /// </summary>
    public class AdCatalogEntry : CatalogEntry
    {
        public AdCatalogEntry(string id) : base(id)
        {
            ThresholdData = new Dictionary<int, Dictionary<string, float>>();
        }

        public Dictionary<int, Dictionary<string, float>> ThresholdData { get; protected set; }

        /// <summary>
        /// Dictionary.Add throws on a key that is already present, so each threshold key can be
        /// added only once.
        /// </summary>
        public void AddThreshold(int key, Dictionary<string, float> data)
        {
            ThresholdData.Add(key, data);
        }

        /// <summary>
        /// Gives the greatest key not above target, or -1 if none: for keys 0, 10 and 25, target 17
        /// gives 10 and target -5 gives -1.
        /// </summary>
        public virtual int GetLastThreshold(int target)
        {
            int lastThreshold = -1;
            if (ThresholdData.Count > 0)
            {
                int[] keys = new int[ThresholdData.Count];
                ThresholdData.Keys.CopyTo(keys, 0);
                Array.Sort(keys, ((int a, int b) => { int result = 0; result = a.CompareTo(b); return result; }));
                for (int i = 0; i < keys.Length; ++i)
                {
                    if (keys[i] <= target)
                    {
                        lastThreshold = keys[i];
                    }
                }
            }

            return lastThreshold;
        }

        /// <summary>
        /// A missing value and a stored -1 both return -1; HasThresholdValue tells them apart.
        /// </summary>
        public virtual float GetThresholdValue(int target, string varID)
        {
            float returnValue = -1f;

            target = GetLastThreshold(target);

            if (ThresholdData.ContainsKey(target) && ThresholdData[target].ContainsKey(varID))
            {
                returnValue = ThresholdData[target][varID];
            }
            return returnValue;
        }

        public virtual bool HasThresholdValue(int target, string varID)
        {
            target = GetLastThreshold(target);

            if (ThresholdData.ContainsKey(target) && ThresholdData[target].ContainsKey(varID))
            {
                return true;
            }
            return false;
        }
    }

}
