/*
 * Produces successive points of a scrambled Halton sequence, one coordinate per dimension.
 * Coordinate i writes the base-bases[i] digits of the current index in reverse after the radix
 * point, each digit first replaced by weight[i] × digit mod base. nextVector returns one shared
 * array that the next call overwrites, so callers must copy it. The dimension can be at most 40,
 * the length of both tables.
 */
namespace WorldGenerator.PointsGenerators
{
    internal class HaltonSequence
    {
        private static int[] PRIMES = new int[] {
            2, 3, 5, 7, 11, 13, 17, 19, 23, 29, 31, 37, 41, 43, 47, 53, 59, 61, 67, 71, 73, 79,
            83, 89, 97, 101, 103, 107, 109, 113, 127, 131, 137, 139, 149, 151, 157, 163, 167, 173 };
        private static int[]WEIGHTS = new int[] { 
            1, 2, 3, 3, 8, 11, 12, 14, 7, 18, 12, 13, 17, 18, 29, 14, 18, 43, 41, 44, 40, 30, 47, 65, 71,
            28, 40, 60, 79, 89, 56, 50, 52, 61, 108, 56, 66, 63, 60, 66 };

        private int dimension;
        private int count;

        private int[] bases;
        private int[] weight;
        private float[] tempVector;
        public HaltonSequence(int dimension)
            : this(dimension, PRIMES, WEIGHTS)
        { }

        private HaltonSequence(int dimension, int[] bases, int[] weights)
        {
            this.dimension = dimension;
            this.bases = bases;
            this.weight = weights;
            this.tempVector = new float[dimension];
            this.count = 0;
        }

        public float[] nextVector()
        {
            for (int i = 0; i < dimension; i++)
            {
                int index = count;
                float f = 1.0f / bases[i];
                int j = 0;
                tempVector[i] = 0;
                // With base 2, weight 1 and index 6 (110 in binary), this gives 0 × 0.5 + 1 × 0.25
                // + 1 × 0.125 = 0.375. Index 0 skips the loop and gives 0.
                while (index > 0)
                {
                    int digit = scramble(i, j, bases[i], index % bases[i]);
                    tempVector[i] += digit * f;
                    index /= bases[i];
                    f /= bases[i];
                }
            }
            count++;
            return tempVector;
        }

        protected int scramble(int i, int j, int b, int digit)
        {
            // In base 3 with weight 2, digit 1 becomes 2, so index 1 maps to 2/3 rather than 1/3.
            return (this.weight != null) ? (this.weight[i] * digit % b) : digit;
        }

        public float[] skipTo(int index)
        {
            count = index;
            return nextVector();
        }

        public int getNextIndex()
        {
            return count;
        }
    }
}
