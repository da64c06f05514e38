using System;
using System.Collections.Generic;

namespace WorldGenerator
{
    /// <summary>
    /// The JSON part of a saved sector: the values of its SectorAsset, with the textures given by
    /// the names of their PNG files (beside the JSON file, without extension).
    /// </summary>
    [Serializable]
    public class SectorAssetData
    {
        public int width;
        public int height;
        public float normalizedWaterHeight;
        public int detailsSeed;
        public int landSeed;
        public List<Lake> lakes = new List<Lake>();
        public SimpleSector sector;

        public string biomesTex;
        public string[] biomesTextures;
        public string heightmap;
        public string[] heightmaps;
    }
}
