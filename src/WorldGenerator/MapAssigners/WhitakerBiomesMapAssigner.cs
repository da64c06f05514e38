/*
 * Gives each polygon whose biome ID is still unassigned a biome from a table indexed by elevation
 * and dryness. It reads the plain averages of corner elevation and moisture, which the elevation
 * and moisture assigners set, so those must run first. Polygons already holding another ID, such
 * as lake or ocean, keep it. The table stores its own Biome enum, and a switch turns each value
 * into a provider ID.
 */
using UnityEngine;
using WorldGenerator;

namespace WorldGenerator.MapAssigners
{
    [System.Serializable]
    public class WhittakerBiomesMapAssigerConfig
    {
        public enum Biome { SNOW, TUNDRA, BARE, DESERT, GRASSLAND, RAINFOREST }

        [System.Serializable]
        public class WhittakerRowConfig
        {
            public Biome[] columns = new Biome[6];
        }

        /// <summary>
        /// Rows run from low elevation (row 0) to high, and columns from wet (column 0) to dry.
        /// Every row needs at least as many columns as row 0, since the column count is read from
        /// row 0.
        /// </summary>
        public WhittakerRowConfig[] rows = new WhittakerRowConfig[]
        {
            new WhittakerRowConfig()
            {
                columns = new Biome[]{ Biome.RAINFOREST, Biome.RAINFOREST, Biome.RAINFOREST, Biome.RAINFOREST, Biome.GRASSLAND, Biome.DESERT }
            },
            new WhittakerRowConfig()
            {
                columns = new Biome[]{ Biome.RAINFOREST, Biome.RAINFOREST, Biome.GRASSLAND, Biome.GRASSLAND, Biome.GRASSLAND, Biome.DESERT }
            },
            new WhittakerRowConfig()
            {
                columns = new Biome[]{ Biome.TUNDRA, Biome.TUNDRA, Biome.GRASSLAND, Biome.GRASSLAND, Biome.DESERT, Biome.DESERT }
            },
            new WhittakerRowConfig()
            {
                columns = new Biome[]{ Biome.SNOW, Biome.SNOW, Biome.SNOW, Biome.TUNDRA, Biome.BARE, Biome.BARE }
            }
        };
    }

    /// <summary>
    /// Assigns biomes to the polygons based on a Whittaker diagram.
    /// Even if the polygon has lake and/or river on it, it's type is preserved.
    /// </summary>
    public class WhittakerBiomesMapAssigner : MapAssigner
    {
        public WhittakerBiomesMapAssigerConfig config
            = new WhittakerBiomesMapAssigerConfig();

        public override void Assign(Sector sector)
        {
            foreach (var polygon in sector.polygons)
            {
                //only assign land tiles. Rivers and lakes types are preserved
                if (this.provider.IDToPixelType(polygon.biomeID) == PixelColorsProvider.PixelType.UNASSIGNED)
                {

                    float elevation = 0;
                    float moisture = 0;
                    foreach (var corner in polygon.corners)
                    {
                        elevation += corner.elevation;
                        moisture += corner.moisture;
                    }
                    elevation /= polygon.corners.Count;
                    moisture /= polygon.corners.Count;

                    int biome = GetAppropriateBiome(elevation, moisture);

                    polygon.biomeID = biome;
                }
            }
        }

        int GetAppropriateBiome(float elevation, float moisture)
        {
            // Clamping to 0.999 keeps both indices in range, and an elevation of 1 or more lands
            // in the last row. For example, elevation 0.6 and moisture 0.7 give row floor(2.4) = 2
            // and column floor(0.3 × 6) = 1, which is TUNDRA.
            int row = Mathf.FloorToInt(Mathf.Clamp(elevation, 0f, 0.999f) * config.rows.Length);
            int column = Mathf.FloorToInt(Mathf.Clamp(1f - moisture, 0f, 0.999f) * config.rows[0].columns.Length);

            switch (config.rows[row].columns[column])
            {
                case WhittakerBiomesMapAssigerConfig.Biome.BARE:
                    return this.provider.GetBareID();
                case WhittakerBiomesMapAssigerConfig.Biome.DESERT:
                    return this.provider.GetDesertID();
                // The default shares the GRASSLAND branch, so a Biome value outside the six named
                // ones maps to grassland.
                default:
                case WhittakerBiomesMapAssigerConfig.Biome.GRASSLAND:
                    return this.provider.GetGrasslandID();
                case WhittakerBiomesMapAssigerConfig.Biome.RAINFOREST:
                    return this.provider.GetRainForestID();
                case WhittakerBiomesMapAssigerConfig.Biome.SNOW:
                    return this.provider.GetSnowID();
                case WhittakerBiomesMapAssigerConfig.Biome.TUNDRA:
                    return this.provider.GetTundraID();
            }
        }
    }
}
