using RandomNumbers;

namespace WorldGenerator.LandAssigners
{
    /// <summary>
    /// base class for land assigners
    /// </summary>
    public abstract class LandAssigner
    {
        protected int sectorWidth;
        protected int sectorHeight;

        protected RandomNumbersGenerator random;
        protected NoiseProvider noise;

        /// <summary>
        /// assign width, height, random generator and noise to this Land Assigner before assigning land
        /// </summary>
        public void Prepare(int width, int height, RandomNumbersGenerator random, NoiseProvider noise)
        {
            this.sectorWidth = width;
            this.sectorHeight = height;
            this.random = random;
            this.noise = noise;
        }

        public abstract void Assign(Sector sector);
    }
}
