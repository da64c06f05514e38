/*
 * Marks each polygon of a sector as land or water by comparing its distance from the sector centre
 * with a radius that varies with angle through noise. Assign draws the bump count, start angle,
 * dip angle and dip width once per call, so every polygon is tested against the same outline. A
 * wedge around the dip angle has its radius cut to dipStartsFrom. Prepare must run first to supply
 * the sector size, random source and noise.
 */
using UnityEngine;
using WorldGenerator;
using Common.Utils;

namespace WorldGenerator.LandAssigners
{
    [System.Serializable]
    public class IslandNoiseWavesLandAssignerConfig
    {
        public IMinMax bumps = new IMinMax { min = 1, max = 6 };
        public MinMax startAngle = new MinMax { min = 0f, max = Mathf.PI * 2.0f };
        public MinMax dipAngle = new MinMax { min = 0f, max = Mathf.PI * 2.0f };
        public MinMax dipWidth = new MinMax { min = 0.2f, max = 0.7f };
        public float dipStartsFrom = 0.2f;
        public float mainIslandBaseRadius = 0.5f;
        public float mainIslandDeviation = 0.5f;
    }

    
    /// <summary>
    /// Assigns a non-circular land shape on a sector, based around a single main circular component. 
    /// Main circular isn't circular per se - it's randomly deviated. This makes the shape more complicated.
    /// </summary>
    public class IslandNoiseWavesLandAssigner : LandAssigner
    {
        public IslandNoiseWavesLandAssignerConfig config 
            = new IslandNoiseWavesLandAssignerConfig();

        public override void Assign(Sector sector)
        {
            int bumps = random.Range(config.bumps.min, config.bumps.max);
            float startAngle = random.Range(config.startAngle.min, config.startAngle.max);
            float dipAngle = random.Range(config.dipAngle.min, config.dipAngle.max);
            float dipWidth = random.Range(config.dipWidth.min, config.dipWidth.max);

            foreach (var polygon in sector.polygons)
            {
                // Maps coordinates to -1..1 across the sector; with width 100, x = 75 gives 0.5.
                float nx = 2 * (polygon.position.x * 1.0f / sectorWidth) - 1;
                float ny = 2 * (polygon.position.y * 1.0f / sectorHeight) - 1;

                float angle = Mathf.Atan2(ny, nx);
                // Averages the max norm and the Euclidean norm, so the outline falls between a
                // square and a circle; (0.6, 0.8) gives (0.8 + 1) / 2 = 0.9.
                float distance = (1 / 2.0f) * (Mathf.Max(Mathf.Abs(nx), Mathf.Abs(ny)) + new Vector2(nx, ny).magnitude);

                float length = config.mainIslandBaseRadius +
                    config.mainIslandDeviation * noise.Evaluate(0, (startAngle + bumps * angle) * 1000f);

                // Atan2 returns -π..π, while dipAngle is drawn from 0..2π, so the ±2π checks catch
                // the wedge across the wrap. For example, dipAngle 5.5 and angle -0.6 differ by
                // about 0.18 once 2π is added.
                if (Mathf.Abs(angle - dipAngle) < dipWidth ||
                    Mathf.Abs(angle - dipAngle + 2 * Mathf.PI) < dipWidth ||
                    Mathf.Abs(angle - dipAngle - 2 * Mathf.PI) < dipWidth)
                {
                    length = config.dipStartsFrom;
                }

                polygon.land = distance < length;
            }
        }
    }
}
