using System.Collections.Generic;

namespace Alvotia
{
    /// <summary>
    /// Picks one of its items at random, each with a chance proportional to its weight.
    /// </summary>
    public class WeightedRandom<T>
    {
        private List<T> m_items = new List<T>();
        private List<float> m_weights = new List<float>();
        private float m_totalWeight = 0f;

        public int Count
        {
            get { return m_items.Count; }
        }

        public void Add(T item, float weight)
        {
            m_items.Add(item);
            m_weights.Add(weight);
            m_totalWeight += weight;
        }

        public void Clear()
        {
            m_items.Clear();
            m_weights.Clear();
            m_totalWeight = 0f;
        }

        /// <summary>
        /// A random item, or default(T) when there are none.
        /// </summary>
        public T Get()
        {
            if (m_items.Count == 0)
            {
                return default(T);
            }

            float roll = UnityEngine.Random.value * m_totalWeight;
            for (int i = 0; i < m_items.Count; i++)
            {
                roll -= m_weights[i];
                if (roll < 0f)
                {
                    return m_items[i];
                }
            }
            return m_items[m_items.Count - 1];
        }

        /// <summary>
        /// Blends the chances of two pools: at t = 0 an item has its chance in a, at t = 1 its
        /// chance in b. Items are matched by equality.
        /// </summary>
        public static WeightedRandom<T> Lerp(WeightedRandom<T> a, WeightedRandom<T> b, float t)
        {
            if (t < 0f) t = 0f;
            if (t > 1f) t = 1f;

            WeightedRandom<T> result = new WeightedRandom<T>();
            AddScaled(result, a, 1f - t);
            AddScaled(result, b, t);
            return result;
        }

        private static void AddScaled(WeightedRandom<T> result, WeightedRandom<T> source, float factor)
        {
            if (source.m_totalWeight <= 0f)
            {
                return;
            }

            for (int i = 0; i < source.m_items.Count; i++)
            {
                float weight = source.m_weights[i] / source.m_totalWeight * factor;
                int index = result.m_items.IndexOf(source.m_items[i]);
                if (index < 0)
                {
                    result.Add(source.m_items[i], weight);
                }
                else
                {
                    result.m_weights[index] += weight;
                    result.m_totalWeight += weight;
                }
            }
        }
    }
}
