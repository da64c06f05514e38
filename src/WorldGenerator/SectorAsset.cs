/*
 * Asset that stores a saved sector: its size, biome and heightmap textures, water level, lakes, a
 * SimpleSector and the land and detail seeds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WorldGenerator
{
    [CreateAssetMenu(fileName = "Data", menuName = "Data/Sector", order = 1)]
    public class SectorAsset : ScriptableObject
    {
        public int width;
        public int height;
        public Texture2D biomesTex;
        public Texture2D[] biomesTextures;

        public Texture2D heightmap;
        public Texture2D[] heightmaps;
        
        public float normalizedWaterHeight;

        public List<Lake> lakes;
        public SimpleSector sector;

        public int detailsSeed = 100;
        public int landSeed = 100;
    }
}
