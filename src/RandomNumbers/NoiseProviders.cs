/*
 * Wraps two noise generators behind one abstract type with one-, two- and three-dimensional
 * Evaluate and a Restart that rebuilds the generator from the stored seed.
 */
using System.Runtime.CompilerServices;
using Common.Utils;

namespace RandomNumbers
{
    public abstract class NoiseProvider
    {
        protected int seed;
        public abstract float Evaluate(float x);
        public abstract float Evaluate(float x, float y);
        public abstract float Evaluate(float x, float y, float z);

        public abstract void Restart();

        public NoiseProvider(int seed)
        {
            this.seed = seed;
        }
    }

    public class SimplexProvider : NoiseProvider
    {
        private SimplexNoise generator;

        public SimplexProvider(int seed) : base(seed)
        {
            generator = new SimplexNoise(seed);
        }

        public override float Evaluate(float x)
        {
            // One-dimensional noise is the two-dimensional field sampled along y = 0.
            return generator.Evaluate(x, 0);
        }

        public override float Evaluate(float x, float y)
        {
            return generator.Evaluate(x, y);
        }

        public override float Evaluate(float x, float y, float z)
        {
            return generator.Evaluate(x, y, z);
        }

        public override void Restart()
        {
            generator = new SimplexNoise(seed);
        }
    }

    public class PerlinProvider : NoiseProvider
    {
        private AltPerlin generator;

        public PerlinProvider(int seed) : base(seed)
        {
            generator = new AltPerlin(seed);
        }

        public override float Evaluate(float x)
        {
            // Each coordinate is shifted by seed * 100 before sampling, so seed 3 samples x + 300;
            // different seeds read different regions of the field as well as building differently
            // seeded generators.
            return generator.perlin(x + seed * 100, 0, 0);
        }

        public override float Evaluate(float x, float y)
        {
            return generator.perlin(x + seed * 100, y + seed * 100, 0);
        }

        public override float Evaluate(float x, float y, float z)
        {
            return generator.perlin(x + seed * 100, y + seed * 100, z + seed * 100);
        }

        public override void Restart()
        {
            generator = new AltPerlin(seed);
        }
    }
}
