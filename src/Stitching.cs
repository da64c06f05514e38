/*
 * ChunkPair names two chunks and reads each one's current LOD from WorldSupervisor's chunk
 * creator. A Stitching component stores a pair together with the LOD numbers it last read.
 * StitchingController finds the component for two chunks in either order.
 */
using System.Collections.Generic;
using UnityEngine;

public struct ChunkPair
{
    public ChunkIndex first;
    public ChunkIndex second;

    public ChunkPair(ChunkIndex first, ChunkIndex second)
    {
        this.first = first;
        this.second = second;
    }

    public int GetChunkLodF()
    {
        return GetChunkLod(first);
    }

    public int GetChunkLodS()
    {
        return GetChunkLod(second);
    }

    private int GetChunkLod(ChunkIndex index)
    {
        Chunk ch = null;
        if (WorldSupervisor.instance.chunkCreator.TryToGetChunk(index, out ch))
        {
            return ch.currentLodNumber;
        }
        // -1 marks a chunk that the chunk creator does not currently hold.
        return -1;
    }
}

public class Stitching : MonoBehaviour
{
    public ChunkPair chunkPair;
    public int lodFirst;
    public int lodSecond;

    public void OnDrawGizmos()
    {
    }

    public void Init(ChunkPair pair)
    {
        chunkPair = pair;

        Chunk ch = null;

        UpdateLod(0);
    }

    public void Create(bool xOrZ, List<Vector3> firstEdge, List<Vector3> secondEdge)
    {
        if (firstEdge.Count == secondEdge.Count)
        {
            return;
        }

        List<Vector3> added = new List<Vector3>(firstEdge);
        added.AddRange(secondEdge);
        Debug.LogError("created striching");
    }

    public void UpdateLod(int firstLod)
    {
        // Only the second chunk's LOD is re-read from the world; the first comes from the caller.
        lodFirst = firstLod;
        lodSecond = chunkPair.GetChunkLodS();
    }

}

public class StitchingController : MonoBehaviour
{
    public Dictionary<ChunkPair, Stitching> stitchings = new Dictionary<ChunkPair, Stitching>();

    /// <summary>
    /// Tries both orders, since a pair may have been stored either way round; null means no
    /// stitching exists for these chunks.
    /// </summary>
    public Stitching GetStitchingBetween(ChunkIndex first, ChunkIndex second)
    {
        ChunkPair pair = new ChunkPair(first, second);

        if (stitchings.ContainsKey(pair))
        {
            return stitchings[pair];
        }

        pair = new ChunkPair(second, first);

        if (stitchings.ContainsKey(pair))
        {
            return stitchings[pair];
        }

        return null;
    }
}
