using UnityEngine;

/// <summary>
/// Grid helpers on Chunk, using the world config of the running WorldSupervisor.
/// </summary>
public static class ChunkExtensions
{
    /// <summary>
    /// Maps a position on the chunk's data grid (0 to dataSize on both axes, the same scale as
    /// ChunkIndex.GridPositionToRealPosition) to the grid of the current level of detail, which has
    /// lodGridSize points a side, and to the world position under it at height 0. Outside the
    /// chunk both coordinates of smallerPos are negative.
    /// </summary>
    public static void GetPositionsFromGrid(this Chunk chunk, int lodGridSize, Vector2 placePos, out Vector2 smallerPos, out Vector3 worldPos)
    {
        WorldCreatorConfig config = WorldSupervisor.instance.worldConfig;
        int dataSize = config.dataSize;
        float sizeOfChunk = config.sizeOfChunk;
        if (placePos.x < 0 || placePos.y < 0 || placePos.x >= dataSize || placePos.y >= dataSize)
        {
            smallerPos = new Vector2(-1, -1);
            worldPos = Vector3.zero;
            return;
        }

        smallerPos = placePos * ((lodGridSize - 1) / (float)dataSize);
        float cell = sizeOfChunk / (lodGridSize - 1);
        Vector3 center = chunk.transform.position;
        worldPos = new Vector3(smallerPos.x * cell + center.x - sizeOfChunk / 2f,
                               0,
                               smallerPos.y * cell + center.z - sizeOfChunk / 2f);
    }
}
