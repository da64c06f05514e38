/*
 * Defines an abstract seeded number source and one implementation that delegates to
 * DeterministicRNG, with Restart rebuilding it from the stored seed.
 */
using Common.Utils;

namespace RandomNumbers
{
    public abstract class RandomNumbersGenerator
    {
        protected int seed;
        public abstract float NextFloat();
        public abstract float Range(float min, float max);
        public abstract int Range(int min, int max);
        public abstract void Restart();

        protected RandomNumbersGenerator(int seed)
        {
            this.seed = seed;
        }
    }

    public class DeterministicRNGGenerator : RandomNumbersGenerator
    {

        private DeterministicRNG generator;

        public DeterministicRNGGenerator(int seed) : base(seed)
        {
            generator = new DeterministicRNG(seed);
        }

        public override float NextFloat()
        {
            return generator.NextFloat();
        }

        public override float Range(float min, float max)
        {
            // Scales NextFloat into the span: with min 2, max 6 and a draw of 0.25 the result is 2
            // + 0.25 * 4 = 3.
            return min + generator.NextFloat() * (max - min);
        }

        public override int Range(int min, int max)
        {
            return generator.Next(min, max);
        }

        public override void Restart()
        {
            generator = new DeterministicRNG(seed);
        }
    }
}
