/*
 * Holds the runtime map data for one sector. Districts are sector polygons, and the class maps
 * them to the chunks they cover and back, and tracks which resources lie in which district. It
 * also serves heights, biome colors and lake levels from the sector's textures. Heights are 32-bit
 * floats packed into RGBA pixels and decoded by ColorToHeight. Writes to the runtime height map
 * mark it dirty, and Update saves it as a PNG in a per-world folder at most once per
 * timeBetweenSaves seconds. Init must run before any lookup, because it builds the dictionaries
 * and the lake list and loads a saved height map if one exists.
 */
using System.Collections.Generic;
using System.IO;
using Common.Managers;
using UnityEngine;
using Structures;
using VectorExtensions;
using WorldGenerator;


public class SectorKeeper : MonoBehaviour
{
    [SerializeField]
    WorldGenerator.SectorAsset currentSector;
    List<Lake> lakes;
    public float scale;
    bool isHeightmapDirty;
    float lastSave;
    public float timeBetweenSaves = 60f;
    public Texture2D runtimeHeightMapTexture;
    /// <summary>
    /// District id to the chunks its polygon covers.
    /// </summary>
    public Dictionary<int, List<ChunkIndex>> districtsToChunks;
    /// <summary>
    /// The reverse of districtsToChunks. A chunk can belong to several districts, and
    /// GetDistrictFromChunkAndPosition chooses among them.
    /// </summary>
    public Dictionary<ChunkIndex, List<SimplePolygon>> chunksToDistricts;
    /// <summary>
    /// District id to the IDs of the resources registered in it, where IDs come from
    /// BasicStructure.GetId.
    /// </summary>
    public Dictionary<int, HashSet<string>> resourcesToDistricts;
    /// <summary>
    /// Resource ID to its district, with -1 when its chunk has no district.
    /// </summary>
    public Dictionary<string, int> resourceToDistrict;
    public Dictionary<string, string> resourceToResourceType;

    /// <summary>
    /// Each world keeps its saved height map in its own folder under persistentDataPath, named
    /// after WorldSupervisor.worldName.
    /// </summary>
    string heightMapFolder => $"{Application.persistentDataPath}/HeightMaps/{WorldSupervisor.instance.worldName}/";
    string heightMapFileName => "heightMap.png";
    string heightMapFilePath => $"{heightMapFolder}{heightMapFileName}";

    public SectorAsset GetCurrentSector() { return currentSector; }

    public void Init(SectorAsset sectorAsset, float scale)
    {
        if (sectorAsset != null)
            currentSector = sectorAsset;

        // Districts are built before scale is stored, which is fine because converting centroids
        // does not use scale. The runtime height map starts as the sector's first heightmap and is
        // swapped by ReadHeightMap when a saved file exists.
        InitDistricts();
        lastSave = Time.realtimeSinceStartup;
        this.scale = scale;
        PrepareLakesInformation(scale);
        runtimeHeightMapTexture = currentSector.heightmaps[0];
        ReadHeightMap();
    }

    void InitDistricts()
    {
        currentSector.sector.InitPolygons();
        districtsToChunks = new Dictionary<int, List<ChunkIndex>>();
        chunksToDistricts = new Dictionary<ChunkIndex, List<SimplePolygon>>();
        resourcesToDistricts = new Dictionary<int, HashSet<string>>();
        resourceToResourceType = new Dictionary<string, string>();
        resourceToDistrict = new Dictionary<string, int>();
        foreach (var d in currentSector.sector.polygons)
        {
            // Each district gets a new list built from its polygon's chunks. Those chunks are then
            // used to fill the reverse map.
            districtsToChunks[d.id] = new List<ChunkIndex>(d.GetChunks());
            // The district's world position is its centroid converted from texture pixels.
            // GetDistrictFromChunkAndPosition measures distances from this point.
            d.realWorldPosition = GetMapPositionFromPolygon(d.centroid);
            foreach (var chunk in districtsToChunks[d.id])
            {
                if (!chunksToDistricts.ContainsKey(chunk) || chunksToDistricts[chunk] == null)
                    chunksToDistricts[chunk] = new List<SimplePolygon>();
                chunksToDistricts[chunk].Add(d);
            }
        }
    }

    Vector3 GetMapPositionFromPolygon(Vector2i centroid)
    {
        int size = WorldSupervisor.instance.worldConfig.sizeOfTexture;
        // Mirrors x around the texture center, scales both axes by GetDataSizeDifference and
        // shifts them by half of dataSize. For example, with sizeOfTexture 512, a centroid at
        // (256, 256) becomes (dataSize/2, 0, -dataSize/2).
        float x =  -(centroid.x - size/2) * WorldSupervisor.GetDataSizeDifference() + WorldSupervisor.instance.worldConfig.dataSize/2;
        float z = (centroid.y - size/2) * WorldSupervisor.GetDataSizeDifference() - WorldSupervisor.instance.worldConfig.dataSize/2;
        return new Vector3(x, 0, z);
    }

    /// <summary>
    /// Counts the registered resources of a district by type. For example, IDs a and b of type
    /// "wood" and c of type "stone" give {wood: 2, stone: 1}. An unknown district gives an empty
    /// dictionary.
    /// </summary>
    public Dictionary<string, int> GetDistrictResources(int id)
    {
        Dictionary<string, int> resOut = new Dictionary<string, int>();
        if (!resourcesToDistricts.ContainsKey(id))
            return resOut;
        HashSet<string> resources = resourcesToDistricts[id];
        foreach (var resId in resources)
        {
            resOut.AddToValueOrCreate(resourceToResourceType[resId], 1);
        }

        return resOut;
    }

    public Dictionary<string, int> GetGatheredResourcesCount(int id)
    {
        Dictionary<string, int> resOut = new Dictionary<string, int>();
        if (!resourcesToDistricts.ContainsKey(id))
            return resOut;
        HashSet<string> resources = resourcesToDistricts[id];
        foreach (var resId in resources)
        {
            // A resource counts as gathered while the collectable keeper reports time left above
            // zero for its ID. Only those resources are counted.
            bool isCollected = Manager.Get<Equipment.ItemManager>().collectableKeeper.GetTimeLeft(resId) > 0;
            if (!isCollected) continue;
            resOut.AddToValueOrCreate(resourceToResourceType[resId], 1);
        }

        return resOut;
    }

    /// <summary>
    /// An unknown district returns false. Otherwise the result is true only when every chunk of the
    /// district reports that its structures were placed.
    /// </summary>
    public bool WasDistrictFullyGenerated(int id)
    {
        if (!districtsToChunks.ContainsKey(id))
            return false;
        foreach (var chunk in districtsToChunks[id])
        {
            if (!WorldSupervisor.instance.structureDataProvider.WasPlaced(chunk)) return false;
        }

        return true;
    }

    /// <summary>
    /// The type is recorded before the district lookup. When the chunk has no district, the
    /// resource is filed under district -1.
    /// </summary>
    public void RegisterResourceInDistrict(ChunkIndex index, Vector3 positions, string resourceId, string resourceType)
    {
        resourceToResourceType[resourceId] = resourceType;
        int districtId = GetDistrictFromChunkAndPosition(index, positions);
        if (!resourcesToDistricts.ContainsKey(districtId))
            resourcesToDistricts[districtId] = new HashSet<string>();
        resourcesToDistricts[districtId].Add(resourceId);
        resourceToDistrict[resourceId] = districtId;
    }

    public int GetResourceDistrict(string resourceId)
    {
        return resourceToDistrict.GetValue(resourceId, -1);
    }

    /// <summary>
    /// Among the districts that overlap the chunk, picks the one whose centroid is closest on the
    /// ground plane: Y is zeroed here and is already 0 in realWorldPosition. Unknown chunks return
    /// -1, and on a tie the first district in the list wins.
    /// </summary>
    public int GetDistrictFromChunkAndPosition(ChunkIndex index, Vector3 position)
    {
        position = position.WithY(0);
        if (!chunksToDistricts.ContainsKey(index))
            return -1;
        float minDist = float.MaxValue;
        int districtId = -1;
        foreach (var d in chunksToDistricts[index])
        {
            float dist = d.realWorldPosition.DistanceTo(position);
            if (dist < minDist)
            {
                minDist = dist;
                districtId = d.id;
            }
        }
        return districtId;
    }

    public void CheckSavingHeightMap()
    {
        // The timer resets every interval, even when nothing was saved. For example, with a 60 s
        // interval and the last check at 100 s, a map marked dirty at 130 s is saved on the first
        // frame after 160 s.
        if (lastSave + timeBetweenSaves < Time.realtimeSinceStartup)
        {
            if (isHeightmapDirty)
            {
                SaveHeightMap();
                isHeightmapDirty = false;
            }

            lastSave = Time.realtimeSinceStartup;
        }
    }

    void Update()
    {
        CheckSavingHeightMap();
    }

    public void SaveHeightMap()
    {
        // The PNG is encoded in this call, and writing the file is handed to AsyncFileSave.
        AsyncFileSave.SaveImageFile(new SaveImageInfo(heightMapFolder, heightMapFileName, runtimeHeightMapTexture.EncodeToPNG()));
    }

    public void ReadHeightMap()
    {
        CheckFolder(heightMapFolder);
        if (File.Exists(heightMapFilePath))
        {
            var fileData = File.ReadAllBytes(heightMapFilePath);
            // The 2x2 size is only a starting point, because LoadImage resizes the texture to the
            // dimensions of the PNG.
            var tex = new Texture2D(2, 2);
            Debug.Log("texture loaded from: " + heightMapFilePath + " " + tex.LoadImage(fileData));
            runtimeHeightMapTexture = tex;
        }
    }

    void CheckFolder(string path)
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }

    /// <summary>
    /// Each region flattens the height map at most once, and later calls return false. The region
    /// rect is converted to height-map pixels relative to the chunk's grid position. X is mirrored,
    /// using dataSize minus the region's right edge, while y is added directly. For example, with
    /// grid position (0, 0), dataSize 64 and a region at (10, 5) of size (4, 4), the rect starts at
    /// (50, 5) and covers 4x4 pixels.
    /// </summary>
    public bool UseAffectedRegion(ChunkIndex chunkIndex, AffectedRegion region)
    {
        if (region.used)
            return false;
        Vector2i pos = SectorDataProvider.GetGridPosition(chunkIndex);
        int gridSize = WorldSupervisor.instance.worldConfig.dataSize;
        pos.x += gridSize - Mathf.FloorToInt(region.region.position.x + region.region.size.x );
        pos.y += Mathf.FloorToInt(region.region.position.y);
        Rect rect = new Rect(pos.ToVec2(), region.region.size);
        WorldSupervisor.instance.sectorKeeper.SetRectOnHeightMap(rect, region.posY);
        region.used = true;
        return true;
    }

    List<ChunkIndex> GetChunksInRect(ChunkIndex min, ChunkIndex max)
    {
        List<ChunkIndex> indexes = new List<ChunkIndex>();
        for (int x = min.x; x < max.x - min.x; x++)
        {
            for (int z = max.z; z < min.z - max.z; z++)
            {
                indexes.Add(new ChunkIndex(x,0,z));
            }
        }

        return indexes;
    }

    public void SetMapDirty()
    {
        isHeightmapDirty = true;
    }
    /// <summary>
    /// Fills the rect with one encoded height. y is divided by scale because GetHeightReal
    /// multiplies stored values by scale. Position and size are floored, so a rect 3.7 wide writes
    /// 3 columns. Apply uploads the whole texture on every call.
    /// </summary>
    void SetRectOnHeightMap(Rect rect, float y)
    {
        isHeightmapDirty = true;
        Color[] colors = new Color[Mathf.FloorToInt(rect.width) * Mathf.FloorToInt(rect.height)];
        Color c = SectorDrawer.HeightToColor(y/scale);
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = c;
        }

        runtimeHeightMapTexture.SetPixels(Mathf.FloorToInt(rect.x), Mathf.FloorToInt(rect.y), Mathf.FloorToInt(rect.width), Mathf.FloorToInt(rect.height), colors);
        runtimeHeightMapTexture.Apply();
    }

    public Texture2D GetBiomTextureCopy()
    {
        // Same size and format as the sector's biome texture, without mipmaps.
        // Graphics.CopyTexture then copies the texture data into it.
        Texture2D textureInstance = new Texture2D(currentSector.biomesTex.width, currentSector.biomesTex.height, currentSector.biomesTex.format, false);
        Graphics.CopyTexture(currentSector.biomesTex, textureInstance);
        return textureInstance;
    }
    static byte[] byteCache = new byte[4];
    /// <summary>
    /// Rebuilds a float from the four channels, each multiplied by 255 and truncated to a byte,
    /// with r as the most significant byte. The byte order is reversed on little-endian systems so
    /// a pixel decodes to the same value on any platform. The static buffer is shared between
    /// calls.
    /// </summary>
    public static float ColorToHeight(Color c)
    {
        if (!System.BitConverter.IsLittleEndian)
        {
            byteCache[0] = (byte)(c.r * 255);
            byteCache[1] = (byte)(c.g * 255);
            byteCache[2] = (byte)(c.b * 255);
            byteCache[3] = (byte)(c.a * 255);
        }
        else
        {
            byteCache[3] = (byte)(c.r * 255);
            byteCache[2] = (byte)(c.g * 255);
            byteCache[1] = (byte)(c.b * 255);
            byteCache[0] = (byte)(c.a * 255);
        }
        return System.BitConverter.ToSingle(byteCache, 0);
    }

    public Texture2D GetBiomTexture(int lod = 0) { return currentSector.biomesTextures[lod]; }
    public Color GetPossibleWaterColor()
    {
        // The pixel at (0, 0) of the level-0 biome texture is taken as the water color.
        return GetBiomTexture().GetPixel(0,0);
    }
    public Texture2D GetHeightMapTexture(int lod = 0)
    {
        // Once a runtime map exists it serves every level, and lod only matters while it is null.
        if (runtimeHeightMapTexture == null) return currentSector.heightmaps[lod]; return runtimeHeightMapTexture;
    }
    public int GetStructureSeed() { return currentSector.detailsSeed; }

    public float GetHeightOfLake(int x, int y)
    {
        // Finds the lake whose possible center is nearest by Manhattan distance, with ties keeping
        // the first lake, and returns its surface height.
        var minDifference = int.MaxValue;
        var nearestLake = 0;
        for(int i = 0; i < lakes.Count; i++)
        {
            var difference = Mathf.Abs(x - lakes[i].possibleCenter.x) + Mathf.Abs(y - lakes[i].possibleCenter.y);
            if (minDifference > difference)
            {
                minDifference = difference;
                nearestLake = i;
            }
        }
        return lakes[nearestLake].surfaceHeight;
    }
    public float GetHeightOfNearestLake(Vector3 pos)
    {
        // Same search as GetHeightOfLake, but using straight-line distance from a 3D position to
        // each lake center.
        var minDifference =  float.MaxValue;
        var nearestLake = 0;
        for(int i = 0; i < lakes.Count; i++)
        {
            float difference = Vector3.Distance(pos, lakes[i].possibleCenter.GetVec3());
            if (minDifference > difference)
            {
                minDifference = difference;
                nearestLake = i;
            }
        }
        return lakes[nearestLake].surfaceHeight;
    }

    void PrepareLakesInformation(float scaleY)
    {
        lakes = new List<Lake>();
        lakes.AddRange(currentSector.lakes);
        // A lake's surface height is its elevation multiplied by the vertical scale passed to
        // Init.
        lakes.ForEach(lake => lake.surfaceHeight = lake.elevation * scaleY);
    }

    public float GetHeightReal(Vector2i pos, int lod = 0)
    {
        // Returns the decoded height multiplied by scale. GetHeight below returns the raw decoded
        // value.
        return ColorToHeight(GetHeightMapTexture(lod).GetPixel(pos.x, pos.y)) * scale;
    }
    public float GetHeight(int x, int y, int lod = 0)
    {
        return ColorToHeight(GetHeightMapTexture(lod).GetPixel(x, y));
    }

    public Color GetColor(Vector3 pos, int lod = 0)
    {
        return GetColor(Vector2i.RoundVec3(pos), lod);
    }

    public Color GetColor(Vector2i pos, int lod = 0)
    {
        return GetColor(pos.x, pos.y, lod);
    }

    public void SetColor(Vector2i pos, Color col, int lod = 0)
    {
        // Writes into the sector's biome texture and uploads it on every call.
        GetBiomTexture(lod).SetPixel(pos.x, pos.y, col);
        GetBiomTexture(lod).Apply();
    }

    public Color GetColor(int x, int y, int lod = 0)
    {
        return GetBiomTexture(lod).GetPixel(x, y);
    }

    public float[,] GetHeightsRect(int x, int y, int size, int lod = 0)
    {
        // GetPixels returns rows from the bottom up, so colors[j * size + i] is column i of row j.
        // That pixel is stored at ret[size - 1 - i, j]; for example, with size 4, column 0 of row
        // 2 lands at ret[3, 2].
        var colors = GetHeightMapTexture(lod).GetPixels(x, y, size, size);
        float[,] ret = new float[size, size];
        for (int i = 0; i < size; i++)
            for (int j = 0; j < size; j++)
            {
                ret[(size - 1) - i, j] = ColorToHeight(colors[j * size + i]);
            }

        return ret;
    }


    public float[] GetHeights(int x, int y, int w, int h, int lod = 0)
    {
        // Returns a flat array in the same order as GetPixels, from the bottom row up and left to
        // right within each row.
        var colors = GetHeightMapTexture(lod).GetPixels(x, y, w, h);
        float[] ret = new float[w * h];
        for (int i = 0; i < w * h; i++)
        {
            ret[i] = ColorToHeight(colors[i]);
        }

        return ret;
    }

    public Color[] GetColors(int x, int y, int w, int h, int lod = 0)
    {
        // Returns the raw biome colors of the block, in GetPixels order.
        return GetBiomTexture(lod).GetPixels(x, y, w, h);
    }
}
