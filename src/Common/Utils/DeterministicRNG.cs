namespace Common.Utils
{
    /// <summary>
    /// Seeded random numbers that repeat the same sequence for the same seed on every platform
    /// (SplitMix64). It keeps no shared state, so instances never disturb each other.
    /// </summary>
    public class DeterministicRNG
    {
        private ulong state;

        public DeterministicRNG(int seed)
        {
            state = (ulong)(uint)seed;
        }

        private ulong NextULong()
        {
            state += 0x9E3779B97F4A7C15UL;
            ulong z = state;
            z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
            z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
            return z ^ (z >> 31);
        }

        /// <summary>
        /// Uniform in [0, 1): 24 random bits, so 1 is never reached.
        /// </summary>
        public float NextFloat()
        {
            return (NextULong() >> 40) * (1.0f / 16777216.0f);
        }

        /// <summary>
        /// Uniform in [min, max), max exclusive; min when the range is empty.
        /// </summary>
        public int Next(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }

            ulong range = (ulong)((long)max - min);
            return (int)(min + (long)(((NextULong() >> 32) * range) >> 32));
        }
    }
}
