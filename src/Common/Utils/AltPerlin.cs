/*
 * Computes 3D gradient noise: the point is split into a lattice cell, wrapped to 0..255, and a
 * fraction within it. Each of the cell's eight corners is hashed through the seeded permutation
 * table to pick a gradient, and the corner contributions are blended by the faded fractions.
 */
using System;

namespace Common.Utils
{
    /// <summary>
    /// Gradient (improved Perlin) noise in 3D, roughly in [-1, 1] and 0 on whole coordinates. The
    /// seed shuffles the permutation table; no state changes between calls.
    /// </summary>
    public class AltPerlin
    {
        private readonly int[] p;

        public AltPerlin(int seed)
        {
            p = DeterministicRNG.Permutation(seed);
        }

        private static double Fade(double t)
        {
            // The curve 6t^5 - 15t^4 + 10t^3 runs from 0 to 1 and is flat at both ends; t = 0.5
            // gives 0.125 * 4 = 0.5.
            return t * t * t * (t * (t * 6 - 15) + 10);
        }

        private static double Lerp(double t, double a, double b)
        {
            return a + t * (b - a);
        }

        private static double Grad(int hash, double x, double y, double z)
        {
            // The low four bits pick a signed sum of two coordinates; h = 5 gives -x + z.
            int h = hash & 15;
            double u = h < 8 ? x : y;
            double v = h < 4 ? y : (h == 12 || h == 14 ? x : z);
            return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
        }

        public float perlin(float x, float y, float z)
        {
            // Floored through double and long and masked, so huge inputs index safely.
            long xFloor = (long)Math.Floor((double)x);
            long yFloor = (long)Math.Floor((double)y);
            long zFloor = (long)Math.Floor((double)z);
            int X = (int)(xFloor & 255);
            int Y = (int)(yFloor & 255);
            int Z = (int)(zFloor & 255);
            double xf = x - (double)xFloor;
            double yf = y - (double)yFloor;
            double zf = z - (double)zFloor;
            double u = Fade(xf);
            double v = Fade(yf);
            double w = Fade(zf);

            // X and Y are at most 255, so A + 1 is at most 511 and stays inside the 512-entry
            // table.
            int A = p[X] + Y;
            int AA = p[A] + Z;
            int AB = p[A + 1] + Z;
            int B = p[X + 1] + Y;
            int BA = p[B] + Z;
            int BB = p[B + 1] + Z;

            double result = Lerp(w,
                Lerp(v,
                    Lerp(u, Grad(p[AA], xf, yf, zf), Grad(p[BA], xf - 1, yf, zf)),
                    Lerp(u, Grad(p[AB], xf, yf - 1, zf), Grad(p[BB], xf - 1, yf - 1, zf))),
                Lerp(v,
                    Lerp(u, Grad(p[AA + 1], xf, yf, zf - 1), Grad(p[BA + 1], xf - 1, yf, zf - 1)),
                    Lerp(u, Grad(p[AB + 1], xf, yf - 1, zf - 1), Grad(p[BB + 1], xf - 1, yf - 1, zf - 1))));

            return (float)result;
        }
    }
}
