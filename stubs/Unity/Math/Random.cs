// Stand-in for the Unity engine: not the engine.
namespace UnityEngine
{
    /// <summary>One global seeded xorshift128 stream, as the game's generation expects.</summary>
    public static class Random
    {
        private static uint s0, s1, s2, s3;

        static Random() => InitState(0);

        public static void InitState(int seed)
        {
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1u;
            s2 = s1 * 1812433253u + 1u;
            s3 = s2 * 1812433253u + 1u;
        }

        private static uint Next()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1;
            s1 = s2;
            s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        /// <summary>Random float in 0..1, both ends included.</summary>
        public static float value => (Next() & 0x7FFFFFu) / (float)0x7FFFFF;

        /// <summary>Random float between min and max, both included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>Random int from min up to but not including max (min when they are equal).</summary>
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            uint span = (uint)(max > min ? max - min : min - max);
            int step = (int)(Next() % span);
            return max > min ? min + step : min - step;
        }
    }
}
