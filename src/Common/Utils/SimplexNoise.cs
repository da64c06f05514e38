/*
 * Hashes the simplex corners around each input point through the permutation table into one of
 * twelve gradients, then sums each corner's falloff-weighted gradient dot product. Evaluate skews
 * the input with F2 or F3 to find the lattice cell and which simplex inside it holds the point. It
 * then unskews with G2 or G3 to get the point's offset from each corner, and passes each offset
 * through Contribution. The permutation is built once in the constructor and only read afterwards.
 */
using System;

namespace Common.Utils
{
    /// <summary>
    /// Simplex noise in 2D and 3D, roughly in [-1, 1]. The seed shuffles the permutation table, so
    /// the same seed always gives the same values; no state changes between calls.
    /// </summary>
    public class SimplexNoise
    {
        /// <summary>
        /// These are the edge midpoints of a cube; the 2D case reads only the first two columns, so
        /// an entry like {1, 0, 1} acts as {1, 0} there.
        /// </summary>
        private static readonly int[,] gradients =
        {
            {1, 1, 0}, {-1, 1, 0}, {1, -1, 0}, {-1, -1, 0},
            {1, 0, 1}, {-1, 0, 1}, {1, 0, -1}, {-1, 0, -1},
            {0, 1, 1}, {0, -1, 1}, {0, 1, -1}, {0, -1, -1}
        };

        /// <summary>
        /// Adding (x+y)*F2 to both coordinates maps the triangle lattice onto square cells, and
        /// subtracting (i+j)*G2 from a cell corner maps it back to input space.
        /// </summary>
        private static readonly double F2 = 0.5 * (Math.Sqrt(3.0) - 1.0);
        private static readonly double G2 = (3.0 - Math.Sqrt(3.0)) / 6.0;
        private const double F3 = 1.0 / 3.0;
        private const double G3 = 1.0 / 6.0;

        private readonly int[] perm;

        public SimplexNoise(int seed)
        {
            perm = DeterministicRNG.Permutation(seed);
        }

        // Floors through double and long, so huge inputs stay safe until their lowest 8 bits are kept.
        private static long Floor(double value)
        {
            return (long)Math.Floor(value);
        }

        private static double Dot(int gradient, double x, double y)
        {
            return gradients[gradient, 0] * x + gradients[gradient, 1] * y;
        }

        private static double Dot(int gradient, double x, double y, double z)
        {
            return gradients[gradient, 0] * x + gradients[gradient, 1] * y + gradients[gradient, 2] * z;
        }

        /// <summary>
        /// Returns t to the fourth power times the gradient dot, where t is the squared radius (0.5
        /// in 2D, 0.6 in 3D) minus the squared distance; corners beyond the radius add nothing.
        /// </summary>
        private static double Contribution(double t, double dot)
        {
            if (t < 0)
            {
                return 0.0;
            }

            t *= t;
            return t * t * dot;
        }

        public float Evaluate(float xin, float yin)
        {
            // For input (1, 0): s is about 0.366, the cell is (1, 0), t is about 0.211, and x0 =
            // y0 is about 0.211, which ties and takes the j1 = 1 branch.
            double s = ((double)xin + yin) * F2;
            long i = Floor(xin + s);
            long j = Floor(yin + s);
            double t = (i + j) * G2;
            double x0 = xin - (i - t);
            double y0 = yin - (j - t);

            // When x0 > y0 the point lies in the lower triangle, so the middle corner is one step
            // along x; otherwise, ties included, it is one step along y.
            int i1 = x0 > y0 ? 1 : 0;
            int j1 = x0 > y0 ? 0 : 1;

            double x1 = x0 - i1 + G2;
            double y1 = y0 - j1 + G2;
            double x2 = x0 - 1.0 + 2.0 * G2;
            double y2 = y0 - 1.0 + 2.0 * G2;

            // Masking keeps the lattice coordinates in 0..255, so cells 256 apart get the same
            // gradients; the nested lookups such as perm[kk + 1] reach index 256 and beyond, so
            // the table must be longer than 256 entries.
            int ii = (int)(i & 255);
            int jj = (int)(j & 255);
            int gi0 = perm[ii + perm[jj]] % 12;
            int gi1 = perm[ii + i1 + perm[jj + j1]] % 12;
            int gi2 = perm[ii + 1 + perm[jj + 1]] % 12;

            double n0 = Contribution(0.5 - x0 * x0 - y0 * y0, Dot(gi0, x0, y0));
            double n1 = Contribution(0.5 - x1 * x1 - y1 * y1, Dot(gi1, x1, y1));
            double n2 = Contribution(0.5 - x2 * x2 - y2 * y2, Dot(gi2, x2, y2));

            return (float)(70.0 * (n0 + n1 + n2));
        }

        public float Evaluate(float xin, float yin, float zin)
        {
            double s = ((double)xin + yin + zin) * F3;
            long i = Floor(xin + s);
            long j = Floor(yin + s);
            long k = Floor(zin + s);
            double t = (i + j + k) * G3;
            double x0 = xin - (i - t);
            double y0 = yin - (j - t);
            double z0 = zin - (k - t);

            int i1, j1, k1, i2, j2, k2;
            // Ranks x0, y0 and z0: the second corner steps along the largest offset, the third
            // along the two largest. For offsets 0.5, 0.3 and 0.1 that gives (1,0,0), then
            // (1,1,0).
            if (x0 >= y0)
            {
                if (y0 >= z0)
                {
                    i1 = 1; j1 = 0; k1 = 0; i2 = 1; j2 = 1; k2 = 0;
                }
                else if (x0 >= z0)
                {
                    i1 = 1; j1 = 0; k1 = 0; i2 = 1; j2 = 0; k2 = 1;
                }
                else
                {
                    i1 = 0; j1 = 0; k1 = 1; i2 = 1; j2 = 0; k2 = 1;
                }
            }
            else
            {
                if (y0 < z0)
                {
                    i1 = 0; j1 = 0; k1 = 1; i2 = 0; j2 = 1; k2 = 1;
                }
                else if (x0 < z0)
                {
                    i1 = 0; j1 = 1; k1 = 0; i2 = 0; j2 = 1; k2 = 1;
                }
                else
                {
                    i1 = 0; j1 = 1; k1 = 0; i2 = 1; j2 = 1; k2 = 0;
                }
            }

            double x1 = x0 - i1 + G3;
            double y1 = y0 - j1 + G3;
            double z1 = z0 - k1 + G3;
            double x2 = x0 - i2 + 2.0 * G3;
            double y2 = y0 - j2 + 2.0 * G3;
            double z2 = z0 - k2 + 2.0 * G3;
            double x3 = x0 - 1.0 + 3.0 * G3;
            double y3 = y0 - 1.0 + 3.0 * G3;
            double z3 = z0 - 1.0 + 3.0 * G3;

            int ii = (int)(i & 255);
            int jj = (int)(j & 255);
            int kk = (int)(k & 255);
            int gi0 = perm[ii + perm[jj + perm[kk]]] % 12;
            int gi1 = perm[ii + i1 + perm[jj + j1 + perm[kk + k1]]] % 12;
            int gi2 = perm[ii + i2 + perm[jj + j2 + perm[kk + k2]]] % 12;
            int gi3 = perm[ii + 1 + perm[jj + 1 + perm[kk + 1]]] % 12;

            double n0 = Contribution(0.6 - x0 * x0 - y0 * y0 - z0 * z0, Dot(gi0, x0, y0, z0));
            double n1 = Contribution(0.6 - x1 * x1 - y1 * y1 - z1 * z1, Dot(gi1, x1, y1, z1));
            double n2 = Contribution(0.6 - x2 * x2 - y2 * y2 - z2 * z2, Dot(gi2, x2, y2, z2));
            double n3 = Contribution(0.6 - x3 * x3 - y3 * y3 - z3 * z3, Dot(gi3, x3, y3, z3));

            return (float)(32.0 * (n0 + n1 + n2 + n3));
        }
    }
}
