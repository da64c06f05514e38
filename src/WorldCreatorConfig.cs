/*
 * Holds the tunable numbers for world generation as an asset created from the World/Generation
 * menu. These cover chunk size and sampling, spawn ranges, terrain and water depths and level of
 * detail. A few methods derive values from sizeOfChunk. The size helpers map between SizeClass and
 * rectangle sizes, and both use the same 0.2 and 0.4 fractions of the chunk size.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WorldConfig", menuName = "World/Generation", order = 1)]
public class WorldCreatorConfig : ScriptableObject
{
    public int sizeOfChunk = 10;
    public int dataSize = 5;
    public int spawningRange = 3;

    /// <summary>
    /// The cast to float happens before dividing, so 10 / 4 gives 2.5 instead of the integer 2.
    /// With the defaults, 10 / 5 gives 2. A dataSize of zero gives infinity, not an exception.
    /// </summary>
    public float stepsize => (float) sizeOfChunk / dataSize;

    public int sizeOfTexture;

    public int chunksPerFrame = 4;
    public float colliderChunkDisance = 1;
    public float scaleY = 200; // gorka

    public int chunkLimit = 100;

    public int randomElementsMin = 10;
    public int randomElementsMax = 30;

    //колличество случайных мобов
    public int randomMobsMin = 2;
    public int randomMobsMax = 10;

    public float riverDepth = 2;
    public float lakeDepth = 5;

    public float chunkLoopTimer = 0.2f;

    public float lodPow = 0.9f;
    public float lodDiff = 1.2f;
    public ProbabilityByType probabilityByType;
    public Chunk chunk;

    public Material lightMaterial; //just for testing

    public float oceanHardOffset = 2;
    public float oceanPerlinScale = 15;
    public float oceanHeight = 0.1f;
    public Equipment.Item[] mainResources = new Equipment.Item[3];

    public float limitHeight = 250;

    public bool forceAssetsRecolor = true;

    /// <summary>
    /// With sizeOfChunk 10, Small gives 1, Medium gives 2 and Big gives 4. Small stays at 1
    /// whatever the chunk size. A size from here maps back to its class through
    /// GetSizeClassFromRect only while sizeOfChunk is above 5. At 5 or below, 1 reaches the Medium
    /// threshold.
    /// </summary>
    public float GetRectSizeOfClass(SizeClass size)
    {
        switch (size)
        {
            case SizeClass.Small:
                return 1;
            case SizeClass.Medium:
                return sizeOfChunk * 0.2f;
            case SizeClass.Big:
                return sizeOfChunk * 0.4f;
            default:
                return 1;
        }
    }

    /// <summary>
    /// Big is tested first and either side is enough. With sizeOfChunk 10, a 5x1 rect is Big, a 3x1
    /// rect is Medium and a 1.5x1.5 rect is Small.
    /// </summary>
    public SizeClass GetSizeClassFromRect(Rect rect)
    {
        if (rect.height >= sizeOfChunk * 0.4f || rect.width >= sizeOfChunk * 0.4f)
        {
            return SizeClass.Big;
        }

        if (rect.height >= sizeOfChunk * 0.2f || rect.width >= sizeOfChunk * 0.2f)
        {
            return SizeClass.Medium;
        }

        return SizeClass.Small;
    }
}
