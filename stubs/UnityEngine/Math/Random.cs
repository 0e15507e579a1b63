// Stand-in for Unity's UnityEngine.Random: the engine's shared random source, with the members this
// project's code calls, written for this project's build over a reseedable System.Random.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_random = new System.Random();

        /// <summary>A float from 0 to 1, both ends included.</summary>
        public static float value
        {
            get { return (float)(s_random.Next() / (double)(int.MaxValue - 1)); }
        }

        /// <summary>A float from min to max, both ends included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        /// <summary>
        /// An int from min up to but not including max. Equal ends give min; if max is below min
        /// the result is in (max, min].
        /// </summary>
        public static int Range(int min, int max)
        {
            if (min == max)
                return min;
            if (min < max)
                return (int)s_random.NextInt64(min, max);
            return (int)(min - s_random.NextInt64(0, (long)min - max));
        }
    }
}
