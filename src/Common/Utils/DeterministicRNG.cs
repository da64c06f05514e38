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

        /// <summary>
        /// The numbers 0..255 shuffled by the seed, written twice (512 entries), as gradient noises index them.
        /// </summary>
        public static int[] Permutation(int seed)
        {
            int[] source = new int[256];
            for (int i = 0; i < source.Length; i++)
            {
                source[i] = i;
            }

            DeterministicRNG random = new DeterministicRNG(seed);
            for (int i = source.Length - 1; i > 0; i--)
            {
                int j = random.Next(0, i + 1);
                int swap = source[i];
                source[i] = source[j];
                source[j] = swap;
            }

            int[] permutation = new int[512];
            for (int i = 0; i < permutation.Length; i++)
            {
                permutation[i] = source[i & 255];
            }

            return permutation;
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
