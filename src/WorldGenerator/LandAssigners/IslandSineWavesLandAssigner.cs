/*
 * Marks each polygon as land or water from its normalized distance to the sector centre and its
 * angle. The main island radius follows a sine of the angle with a nested cosine. A second test
 * adds land in a ring beyond the main island, where outlying islands form. All random parameters
 * are drawn once per Assign call, so the whole sector shares one outline, and Prepare must run
 * first to supply the size and random source.
 */
using UnityEngine;
using WorldGenerator;
using Common.Utils;

namespace WorldGenerator.LandAssigners
{
    [System.Serializable]
    public class IslandSineWavesLandAssignerConfig
    {
        public IMinMax randomBumpsFrequency = new IMinMax { min = 3, max = 10 };
        public MinMax randomStartAngle = new MinMax { min = 0f, max = Mathf.PI * 2.0f };
        public MinMax randomDipAngle = new MinMax { min = 0f, max = Mathf.PI * 2.0f };
        public MinMax randomDipWidth = new MinMax { min = 0.2f, max = 0.7f };


        public MinMax randomDipDepth = new MinMax { min = 0.2f, max = 0.55f };
        public MinMax randomMainIslandBaseRadius = new MinMax { min = 0.3f, max = 0.6f };
        public MinMax randomMainIslandDeviation = new MinMax { min = 0.1f, max = 0.3f };

        /// <summary>
        /// Multiplier on the main island radius that sets where the outer ring of extra islands
        /// begins.
        /// </summary>
        public float extraIslandsDistanceFromShore = 1.5f;
        public MinMax randomExtraIslandDeviation = new MinMax { min = 0.1f, max = 0.2f };
    }

    /// <summary>
    /// Assigns a non-circular land shape on a sector based around single sine wave parameter.
    /// </summary>
    public class IslandSineWavesLandAssigner : LandAssigner
    {
        public IslandSineWavesLandAssignerConfig config = new IslandSineWavesLandAssignerConfig();

        public override void Assign(Sector sector)
        {
            int randomBumpsFrequency = random.Range(config.randomBumpsFrequency.min, config.randomBumpsFrequency.max);
            float randomStartAngle = random.Range(config.randomStartAngle.min, config.randomStartAngle.max);
            float randomDipAngle = random.Range(config.randomDipAngle.min, config.randomDipAngle.max);
            float randomDipWidth = random.Range(config.randomDipWidth.min, config.randomDipWidth.max);

            float randomDipDepth = random.Range(config.randomDipDepth.min, config.randomDipDepth.max);
            float randomMainIslandBaseRadius = random.Range(config.randomMainIslandBaseRadius.min, config.randomMainIslandBaseRadius.max);
            float randomMainIslandDeviation = random.Range(config.randomMainIslandDeviation.min, config.randomMainIslandDeviation.max);
            float randomExtraIslandDeviation = random.Range(config.randomExtraIslandDeviation.min, config.randomExtraIslandDeviation.max);

            foreach (var polygon in sector.polygons)
            {
                float nx = 2 * (polygon.position.x * 1.0f / sectorWidth) - 1;
                float ny = 2 * (polygon.position.y * 1.0f / sectorHeight) - 1;

                float angle = Mathf.Atan2(ny, nx);
                float distance = (1 / 2.0f) * (Mathf.Max(Mathf.Abs(nx), Mathf.Abs(ny)) + new Vector2(nx, ny).magnitude);

                // With base 0.5 and deviation 0.2, the radius swings between 0.3 and 0.7 as the
                // sine goes from -1 to 1.
                float length = randomMainIslandBaseRadius +
                    randomMainIslandDeviation *
                    Mathf.Sin(randomStartAngle + randomBumpsFrequency * angle + Mathf.Cos((randomBumpsFrequency + 3) * angle));

                float lengthExtraIsland = length * config.extraIslandsDistanceFromShore;
                // For a deviation d, the ring's outer bound stays within 0.9 - 2d .. 0.9; with d =
                // 0.15 it spans 0.6 to 0.9. The ring only exists where this bound exceeds
                // lengthExtraIsland.
                float lengthExtraIsland2 = 0.9f - randomExtraIslandDeviation - 
                    randomExtraIslandDeviation * Mathf.Sin(randomStartAngle + randomBumpsFrequency * angle - Mathf.Sin((randomBumpsFrequency + 2) * angle));

                if (Mathf.Abs(angle - randomDipAngle) < randomDipWidth ||
                    Mathf.Abs(angle - randomDipAngle + 2 * Mathf.PI) < randomDipWidth ||
                    Mathf.Abs(angle - randomDipAngle - 2 * Mathf.PI) < randomDipWidth)
                {
                    // lengthExtraIsland keeps its earlier value, but the ring now ends at
                    // randomDipDepth. Inside the wedge, a polygon is therefore land exactly when
                    // its distance is below randomDipDepth.
                    length = lengthExtraIsland2 = randomDipDepth;
                }

                // For example, length 0.4 and factor 1.5 put the ring start at 0.6. With
                // lengthExtraIsland2 at 0.8, a polygon at distance 0.7 is land and one at 0.5 is
                // water.
                polygon.land = distance < length || 
                               (distance > lengthExtraIsland && distance < lengthExtraIsland2);
            }
        }
    }
}
