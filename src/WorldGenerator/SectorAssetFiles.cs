using System;
using System.IO;
using UnityEngine;

namespace WorldGenerator
{
    /// <summary>
    /// A SectorAsset in plain files: NAME.json (SectorAssetData) beside NAME_biomesLOD.png and
    /// NAME_heightsLOD.png for every level of detail. Level 0 is the full texture, each next level
    /// takes every second pixel of the full one, down to 16 pixels. PNG keeps the packed heights
    /// exactly.
    /// </summary>
    public static class SectorAssetFiles
    {
        private const int smallestLevelSize = 16;

        /// <summary>
        /// The asset of a generated sector drawn as world colours and packed heights.
        /// </summary>
        public static SectorAsset Create(Sector sector, Texture2D biomes, Texture2D heights, int landSeed, int detailsSeed)
        {
            SectorAsset asset = ScriptableObject.CreateInstance<SectorAsset>();
            asset.width = biomes.width;
            asset.height = biomes.height;
            asset.normalizedWaterHeight = sector.normalizedWaterHeight;
            asset.lakes = sector.lakes;
            asset.sector = new SimpleSector(sector);
            asset.landSeed = landSeed;
            asset.detailsSeed = detailsSeed;

            int levels = 1;
            while (Mathf.Min(asset.width, asset.height) >> levels >= smallestLevelSize)
            {
                levels++;
            }

            asset.biomesTex = biomes;
            asset.heightmap = heights;
            asset.biomesTextures = new Texture2D[levels];
            asset.heightmaps = new Texture2D[levels];
            for (int lod = 0; lod < levels; lod++)
            {
                asset.biomesTextures[lod] = lod == 0 ? biomes : Downsample(biomes, lod);
                asset.heightmaps[lod] = lod == 0 ? heights : Downsample(heights, lod);
            }

            return asset;
        }

        // Every 2^lod-th pixel: colours are biome ids and packed floats, so they are never mixed.
        private static Texture2D Downsample(Texture2D source, int lod)
        {
            int step = 1 << lod;
            int width = source.width >> lod;
            int height = source.height >> lod;
            Texture2D target = new Texture2D(width, height, TextureFormat.RGBA32, false);
            target.wrapMode = TextureWrapMode.Clamp;
            target.filterMode = FilterMode.Point;
            Color[] pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    pixels[y * width + x] = source.GetPixel(x * step, y * step);
                }
            }

            target.SetPixels(pixels);
            target.Apply();
            return target;
        }

        /// <summary>
        /// Writes the asset as folder/fileName.json and its PNG files, making the folder if needed.
        /// </summary>
        public static void Save(SectorAsset asset, string folder, string fileName)
        {
            Directory.CreateDirectory(folder);
            SectorAssetData data = new SectorAssetData
            {
                width = asset.width,
                height = asset.height,
                normalizedWaterHeight = asset.normalizedWaterHeight,
                detailsSeed = asset.detailsSeed,
                landSeed = asset.landSeed,
                lakes = asset.lakes,
                sector = asset.sector,
                biomesTextures = new string[asset.biomesTextures.Length],
                heightmaps = new string[asset.heightmaps.Length]
            };

            for (int lod = 0; lod < asset.biomesTextures.Length; lod++)
            {
                data.biomesTextures[lod] = $"{fileName}_biomes{lod}";
                File.WriteAllBytes(Path.Combine(folder, data.biomesTextures[lod] + ".png"), asset.biomesTextures[lod].EncodeToPNG());
            }

            for (int lod = 0; lod < asset.heightmaps.Length; lod++)
            {
                data.heightmaps[lod] = $"{fileName}_heights{lod}";
                File.WriteAllBytes(Path.Combine(folder, data.heightmaps[lod] + ".png"), asset.heightmaps[lod].EncodeToPNG());
            }

            data.biomesTex = data.biomesTextures[0];
            data.heightmap = data.heightmaps[0];
            File.WriteAllText(Path.Combine(folder, fileName + ".json"), JsonUtility.ToJson(data, true));
        }

        /// <summary>
        /// Reads the asset saved as folder/fileName.json and its PNG files.
        /// </summary>
        public static SectorAsset Load(string folder, string fileName)
        {
            string json = File.ReadAllText(Path.Combine(folder, fileName + ".json"));
            return FromData(JsonUtility.FromJson<SectorAssetData>(json), name =>
            {
                Texture2D texture = new Texture2D(2, 2);
                texture.LoadImage(File.ReadAllBytes(Path.Combine(folder, name + ".png")));
                return texture;
            });
        }

        /// <summary>
        /// Reads the asset shipped under Resources: path is the JSON file's path there without
        /// extension, e.g. "Sectors/Island".
        /// </summary>
        public static SectorAsset LoadFromResources(string path)
        {
            int slash = path.LastIndexOf('/');
            string folder = slash < 0 ? string.Empty : path.Substring(0, slash + 1);
            TextAsset json = Resources.Load<TextAsset>(path);
            return FromData(JsonUtility.FromJson<SectorAssetData>(json.text),
                name => Resources.Load<Texture2D>(folder + name));
        }

        private static SectorAsset FromData(SectorAssetData data, Func<string, Texture2D> loadTexture)
        {
            SectorAsset asset = ScriptableObject.CreateInstance<SectorAsset>();
            asset.width = data.width;
            asset.height = data.height;
            asset.normalizedWaterHeight = data.normalizedWaterHeight;
            asset.detailsSeed = data.detailsSeed;
            asset.landSeed = data.landSeed;
            asset.lakes = data.lakes;
            asset.sector = data.sector;
            asset.biomesTex = LoadTexture(loadTexture, data.biomesTex);
            asset.heightmap = LoadTexture(loadTexture, data.heightmap);
            asset.biomesTextures = Array.ConvertAll(data.biomesTextures, name => LoadTexture(loadTexture, name));
            asset.heightmaps = Array.ConvertAll(data.heightmaps, name => LoadTexture(loadTexture, name));
            return asset;
        }

        // Saved textures are read pixel by pixel: no filtering, no wrapping.
        private static Texture2D LoadTexture(Func<string, Texture2D> loadTexture, string name)
        {
            Texture2D texture = loadTexture(name);
            texture.wrapMode = TextureWrapMode.Clamp;
            texture.filterMode = FilterMode.Point;
            return texture;
        }
    }
}
