/*
 * Maps string keys to IThreshold objects; adding under an existing key replaces the old entry.
 */
namespace Alvotia.Utils
{
    using System.Collections.Generic;

    public class ThresholdDataSet<T> where T : IThreshold
    {
        private Dictionary<string, T> m_data;

        public ThresholdDataSet()
        {
            m_data = new Dictionary<string, T>();
        }

        public void AddType(string key, T type)
        {
            if (m_data.ContainsKey(key))
            {
                m_data[key] = type;
            }
            else
            {
                m_data.Add(key, type);
            }
        }

        public void RemoveThresholdData(string key)
        {
            if (m_data.ContainsKey(key))
            {
                m_data.Remove(key);
            }
        }

        /// <summary>
        /// Leaves data as the caller passed it when the key is missing, so the caller's value acts
        /// as the fallback.
        /// </summary>
        public void GetThresholdData(string key, ref T data)
        {
            if (m_data.ContainsKey(key))
            {
                data = m_data[key];
            }
        }

        /// <summary>
        /// Returns default(T), which is null for a class type, when the key is missing.
        /// </summary>
        public T GetData(string key)
        {
            if (m_data.ContainsKey(key))
            {
                return m_data[key];
            }

            return default(T);
        }
    }
}
