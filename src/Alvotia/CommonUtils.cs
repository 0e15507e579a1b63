/*
 * Two integer helpers: clamping a value into an inclusive range, and counting the set bits of an
 * int. Neither keeps any state.
 */
namespace Alvotia
{
    public static class CommonUtils
    {
        public static int ClampInt(int value, int min, int max)
        {
            if (value < min)
            {
                return min;
            }
            if (value > max)
            {
                return max;
            }
            return value;
        }

        /// <summary>
        /// Number of set bits, e.g. 0x06 gives 2.
        /// </summary>
        public static int BitCount(int value)
        {
            int count = 0;
            // Casting to uint makes each shift bring in zeros, so a negative value still ends the
            // loop; -1 gives 32.
            uint bits = (uint)value;
            while (bits != 0)
            {
                count += (int)(bits & 1);
                bits >>= 1;
            }
            return count;
        }
    }
}
