/*
 * Defines the pixel type IDs used as polygon biome IDs and converts them to and from display
 * colors. PixelType values are single bit flags, and the Get...ID methods return those flag
 * values. intToColor is keyed by flag value, while intToPixelType and the colors array are indexed
 * by position 0..12. ColorToPixelType relies on that shared position to turn a matched color index
 * back into a type.
 */
using UnityEngine;
using System.Collections.Generic;
using WorldGenerator;

namespace WorldGenerator
{
    public class PixelColorsProvider
    {
        [System.Flags]
        public enum PixelType
        {
            UNASSIGNED = 0,
            OCEAN = 1 << 0,
            LAKE = 1 << 1,

            BEACH = 1 << 2,
            SNOW = 1 << 3,
            TUNDRA = 1 << 4,
            BARE = 1 << 5,
            DESERT = 1 << 6,
            GRASSLAND = 1 << 7,
            RAINFOREST = 1 << 8,
            COAST = 1 << 9,
            RIVER = 1 << 10,
            ALL = 1 << 11
        }
        /// <summary>
        /// Order matters: entry i is the color of the i-th declared PixelType and pairs with
        /// intToPixelType[i].
        /// </summary>
        private static Color[] colors =
        {
            Color.black, Color.blue, Color.red,
            Color.Lerp(Color.yellow, Color.white, 0.5f),
            Color.white, new Color32(255,153,153,255),
            Color.gray, Color.yellow, Color.green,
            new Color32(0,255,204,255),
            Color.cyan, Color.magenta, new Color(0.1f,0,0,1)
        };

        /// <summary>
        /// Keys are flag values, such as 1024 for RIVER, so a sequential index like 3 is not a key
        /// here.
        /// </summary>
        private static Dictionary<int, Color> intToColor = new Dictionary<int, Color>()
        {
            {(int)PixelType.UNASSIGNED, colors[0]},
            {(int)PixelType.OCEAN, colors[1]},
            {(int)PixelType.LAKE, colors[2]},
            {(int)PixelType.BEACH, colors[3]},
            {(int)PixelType.SNOW, colors[4]},
            {(int)PixelType.TUNDRA, colors[5]},
            {(int)PixelType.BARE, colors[6]},
            {(int)PixelType.DESERT, colors[7]},
            {(int)PixelType.GRASSLAND, colors[8]},
            {(int)PixelType.RAINFOREST, colors[9]},
            {(int)PixelType.COAST, colors[10]},
            {(int)PixelType.RIVER, colors[11]},
            {(int)PixelType.ALL, colors[12]}
        };

        /// <summary>
        /// Keyed by position, not flag value: key 4 gives SNOW, whose flag value is 8.
        /// </summary>
        private static Dictionary<int, PixelType> intToPixelType = new Dictionary<int, PixelType>()
        {
            {0, PixelType.UNASSIGNED},
            {1, PixelType.OCEAN},
            {2, PixelType.LAKE},
            {3, PixelType.BEACH},
            {4, PixelType.SNOW},
            {5, PixelType.TUNDRA},
            {6, PixelType.BARE},
            {7, PixelType.DESERT},
            {8, PixelType.GRASSLAND},
            {9, PixelType.RAINFOREST},
            {10, PixelType.COAST},
            {11, PixelType.RIVER},
            {12, PixelType.ALL}
        };

        public int GetOceanID() => (int)PixelType.OCEAN;

        public int GetLakeID() => (int)PixelType.LAKE;

        public int GetBeachID() => (int)PixelType.BEACH;

        public int GetSnowID()  => (int)PixelType.SNOW;

        public int GetTundraID()  => (int)PixelType.TUNDRA;

        public int GetBareID()  => (int)PixelType.BARE;

        public int GetDesertID()  => (int)PixelType.DESERT;

        public int GetGrasslandID()  => (int)PixelType.GRASSLAND;

        public int GetRainForestID()  => (int)PixelType.RAINFOREST;

        public int GetRiverID()  => (int)PixelType.RIVER;

        /// <summary>
        /// Throws KeyNotFoundException for combined flags such as OCEAN | LAKE (3), which have no
        /// entry.
        /// </summary>
        public static Color GetColor(PixelType type) => intToColor[(int)type];

        /// <summary>
        /// Returns black for an ID with no entry, for example 3.
        /// </summary>
        public Color PixelTypeIDToColor(int pixelID)
        {
            if(intToColor.ContainsKey(pixelID))
                return intToColor[pixelID];

            return Color.black;
        }

        /// <summary>
        /// Unlike PixelTypeIDToColor, a missing ID throws instead of returning black.
        /// </summary>
        public static Color PixelTypeColor(int pixelID) => intToColor[pixelID];

        /// <summary>
        /// A plain cast with no check, so 3 yields the combination OCEAN | LAKE.
        /// </summary>
        public PixelType IDToPixelType(int pixelID) => (PixelType)pixelID;
        //weird forms of conversions but this is life
        public static PixelType GetPixelTypeFromEnumeration(int i) =>
            intToPixelType.ContainsKey(i) ? intToPixelType[i] : PixelType.OCEAN;

        /// <summary>
        /// Compares only r, g and b, each with DeltaCompare at 0.03, and returns the type of the
        /// first matching entry in colors order. Alpha is ignored, and no match gives OCEAN.
        /// </summary>
        public static PixelType ColorToPixelType(Color color)
        {
            for(int i = 0; i < colors.Length; i++)
            {
                if(
                    colors[i].r.DeltaCompare(color.r, 0.03f) &&
                    colors[i].g.DeltaCompare(color.g, 0.03f) &&
                    colors[i].b.DeltaCompare(color.b, 0.03f))
                    return intToPixelType[i];
            }

            return PixelType.OCEAN;
        }
    }
}
