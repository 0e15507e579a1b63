/*
 * Stores named float values together with an integer Target, implementing IThreshold. Values are
 * read and written by string key.
 */
namespace Alvotia.Utils
{
    using System.Collections.Generic;

    public class ThresholdData : IThreshold
    {
        /// <summary>
        /// Key: The sub-thresholds that makes one target.
        /// Value: The percentage of the threshold value.
        /// </summary>
        protected Dictionary<string, float> m_thresholdRewards;

        public ThresholdData()
        {
            m_thresholdRewards = new Dictionary<string, float>();
        }

        #region IThreshold

        public int Target
        {
            get;
            set;
        }

        /// <summary>
        /// Keeps the first value for a key and ignores a second AddThreshold with the same key;
        /// SetThreshold overwrites.
        /// </summary>
        public void AddThreshold(string key, float value)
        {
            if(!m_thresholdRewards.ContainsKey(key))
            {
                m_thresholdRewards.Add(key, value);
            }
        }

        public void SetThreshold(string key, float value)
        {
            if (!m_thresholdRewards.ContainsKey(key))
            {
                this.AddThreshold(key, value);
            }
            else
            {
                m_thresholdRewards[key] = value;
            }
        }

        /// <summary>
        /// Returns -1 for an unknown key.
        /// </summary>
        public float GetThresholdValue(string key)
        {
            float thresholdVal = -1.0f;

            if(m_thresholdRewards.ContainsKey(key))
            {
                thresholdVal = m_thresholdRewards[key];
            }

            return thresholdVal;
        }

        #endregion
    }
}
