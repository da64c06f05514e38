/*
 * Base for passes that change a Sector in place. Prepare stores the sector size, random source,
 * noise and PixelColorsProvider in protected fields that subclass Assign methods read, so Prepare
 * must be called before Assign.
 */
using UnityEngine;
using RandomNumbers;

namespace WorldGenerator.MapAssigners
{
    public abstract class MapAssigner
    {
        protected int sectorWidth;
        protected int sectorHeight;
        protected PixelColorsProvider provider;

        protected RandomNumbersGenerator random;
        protected NoiseProvider noise;

        public void Prepare(int width, int height, RandomNumbersGenerator random, NoiseProvider noise, 
            PixelColorsProvider prov)
        {
            this.sectorWidth = width;
            this.sectorHeight = height;
            this.random = random;
            this.noise = noise;
            this.provider = prov;
        }

        public abstract void Assign(Sector sector);
    }
}
