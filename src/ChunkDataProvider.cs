/*
 * Holds a chunk's height grid, color grid and texture position, and reduces square grids to a
 * smaller side by sampling. The reducers step evenly through the source and always take its last
 * row and column for the last sample, so both edges survive the reduction. ChunkDataProvider is a
 * base whose virtual methods return zero-filled grids. GetChunkData builds a ChunkData from
 * GetPointsPositions and GetPointsColor, which subclasses override.
 */
using System.Collections.Generic;
using UnityEngine;

public class InitializationProviderData
{
}

public class ChunkData
{
    public float[,] points;
    public Color[,] colors;
    public WorldGenerator.Vector2i texturePos;

    public ChunkData(float[,] points, Color[,] colors, WorldGenerator.Vector2i texturePos)
    {
        this.points = points;
        this.colors = colors;
        this.texturePos = texturePos;
    }

    /// <summary>
    /// Uses the same sampling as GetSmallerDataFlat, laid out row by row into a flat array of
    /// sizeOfData squared entries.
    /// </summary>
    public static Color[] GetSmallerData(int sizeOfData, Color[] bigger)
    {
        var result = new Color[sizeOfData * sizeOfData];
        var temp = GetSmallerDataFlat(sizeOfData, bigger);

        for (var i = 0; i < sizeOfData; i++)
        for (var j = 0; j < sizeOfData; j++)
            result[i * sizeOfData + j] = temp[i, j];

        return result;
    }

    /// <summary>
    /// Treats the flat input as a square whose side is the floored square root of its length. For
    /// example, a side of 65 reduced to 33 gives step ceil(65/33)=2, so the samples are 0, 2, ...
    /// 62 and finally 64.
    /// </summary>
    public static Color[,] GetSmallerDataFlat(int sizeOfData, Color[] bigger)
    {
        var biggerSideSize = Mathf.FloorToInt(Mathf.Sqrt(bigger.Length));
        var result = new Color[sizeOfData, sizeOfData];
        var dataSizeStep = Mathf.CeilToInt(biggerSideSize / (float) sizeOfData);
        // A step rounded up can carry the points before the last past the side (e.g. 100 to 30): they spread over it then.
        if ((sizeOfData - 2) * dataSizeStep > biggerSideSize - 1)
            dataSizeStep = (biggerSideSize - 1) / (sizeOfData - 1);

        for (var i = 0; i < sizeOfData; i++)
        {
            var smalleri = biggerSideSize - 1;
            if (i != sizeOfData - 1)
                smalleri = i * dataSizeStep;
            for (var j = 0; j < sizeOfData; j++)
            {
                var smallerj = biggerSideSize - 1;
                if (j != sizeOfData - 1)
                    smallerj = j * dataSizeStep;
                // The source column chosen by i fills result row sizeOfData-1-i, and the source
                // row chosen by j fills column j, so the output is transposed and flipped along
                // its first axis compared with the float overload.
                result[sizeOfData - i - 1, j] = bigger[smallerj * biggerSideSize + smalleri];
            }
        }

        return result;
    }


    /// <summary>
    /// Assumes a square input and reads only its first dimension; unlike the Color overload it
    /// keeps the source orientation, so result[i, j] comes from bigger at the sampled i and j.
    /// </summary>
    public static float[,] GetSmallerData(int sizeOfData, float[,] bigger)
    {
        var dataSizeStep = Mathf.CeilToInt(bigger.GetLength(0) / (float) sizeOfData);

        var result = new float[sizeOfData, sizeOfData];
        var biggerPos = bigger.GetLength(0) - 1;
        // A step rounded up can carry the points before the last past the side (e.g. 100 to 30): they spread over it then.
        if ((sizeOfData - 2) * dataSizeStep > biggerPos)
            dataSizeStep = biggerPos / (sizeOfData - 1);

        for (var i = 0; i < sizeOfData; i++)
        {
            var smalleri = biggerPos;
            if (i != sizeOfData - 1)
                smalleri = i * dataSizeStep;
            for (var j = 0; j < sizeOfData; j++)
            {
                var smallerj = biggerPos;
                if (j != sizeOfData - 1)
                    smallerj = j * dataSizeStep;
                result[i, j] = bigger[smalleri, smallerj];
            }
        }

        return result;
    }
}

public class ChunkDataProvider : MonoBehaviour
{
    private const float WATER_FREQ = 50f;

    private static Dictionary<int, float[,]> defaultPoints = new Dictionary<int, float[,]>();
    private static Dictionary<int, Color[,]> defaultColors = new Dictionary<int, Color[,]>();

    public virtual void Init(InitializationProviderData data)
    {
    }

    public virtual ChunkData GetChunkData(ChunkIndex index, int size, float sizeStep, float scale, int lod,
                                          out WorldGenerator.Vector2i texturePos)
    {
        return new ChunkData(GetPointsPositions(size, index, sizeStep, scale, lod, out texturePos),
            GetPointsColor(index, size, lod), texturePos);
    }

    /// <summary>
    /// Depth of grid point (x, y) measured from the chunk's bottom-left corner, with y along world
    /// Z. It is Perlin noise at the world position divided by 50, scaled by perlinScale, negated
    /// and lowered by hardOffset, so it stays roughly between -perlinScale-hardOffset and
    /// -hardOffset.
    /// </summary>
    public virtual float GetOceanFloor(ChunkIndex index, float perlinScale, float hardOffset, int size,
        float sizeStep, int x, int y)
    {
        Vector3 bottomLeft = index.GetBottomLeftPosition(size);
        var posX = bottomLeft.x + x * sizeStep;
        var posy = bottomLeft.z + y * sizeStep;
        return -Mathf.PerlinNoise(posX / WATER_FREQ, posy / WATER_FREQ) * perlinScale - hardOffset;
    }

    public virtual float[,] GetPointsPositions(int size, ChunkIndex index, float sizeStep, float scale, int lod,
                                               out WorldGenerator.Vector2i texturePos)
    {
        texturePos = new WorldGenerator.Vector2i();
        return new float[size, size];
    }

    public virtual Color[,] GetPointsColor(ChunkIndex index, int size, int lod)
    {
        return new Color[size, size];
    }


    /// <summary>
    /// Lazily creates one zero grid per size in a static cache shared by every provider, so callers
    /// get the same array each time and any write to it is seen by all of them.
    /// </summary>
    private static float[,] GetDefaultPoints(int size)
    {
        if (!defaultPoints.ContainsKey(size))
            defaultPoints[size] = new float[size, size];
        return defaultPoints[size];
    }

    private static Color[,] GetDefaultColor(int size)
    {
        if (!defaultColors.ContainsKey(size))
            defaultColors[size] = new Color[size, size];
        return defaultColors[size];
    }
}
