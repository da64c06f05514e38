/*
 * Scatters a random number of structures at random points in a chunk, picks each one by the biome
 * under it and limits each name to its limitPerChunk. GetOrCreateStructuresForData reuses the
 * stored list. It builds, saves and marks a new list only when the stored one is empty or the data
 * keeper asks for it. The count, positions, structure choice, rotation and scale all come from one
 * generator seeded with the chunk index hash.
 */
using UnityEngine;
using System.Collections.Generic;
using WorldGenerator;
public class RandomStructureProvider : StructureDataProvider
{
    public int randMin;
    public int randMax;

    public override void Init(StructureDataKeeper dataKeeper, StructureSupervisor supervisor)
    {
        base.Init(dataKeeper, supervisor);
    }

    public override List<StructureInstanceData> GetOrCreateStructuresForData(ChunkIndex index, Color[,] biomData, int sizeReal)
    {
        var list = GetStructuresForIndex(index);
        if (list == null || list.Count == 0 || dataKeeper.ShouldRandomize(index))
        {
            RandomizeStructures(index, list, biomData, sizeReal);
            dataKeeper.SaveStructuresForIndex(list, index);
            dataKeeper.SetRandomized(index);
        }
        return list;
    }

    public override List<StructureInstanceData> GetStructuresForIndex(ChunkIndex index)
    {
        return dataKeeper.LoadStructuresForIndex(index);
    }

    void RandomizeStructures(ChunkIndex index, List<StructureInstanceData> list, Color[,] biomData, int sizeReal)
    {
        // World-to-texture scale; e.g. a 64-pixel biome map over a 256-unit chunk gives 0.25, so
        // point (100, 200) reads pixel (25, 50).
        var matchSize = (float)biomData.GetLength(0) / sizeReal;

        var rand = RNG.GetRandom(index.GetHashCode());
        var length = rand.Range(randMin, randMax);

        var limits = new Dictionary<string, int>();

        for (int i = 0; i < length; i++)
        {
            var pos = new Vector2(rand.Range(0f, sizeReal - 2), rand.Range(0f, sizeReal - 2));
            var posOnTexture = Vector2i.RoundVec2(pos * matchSize);

            var pixelType = PixelColorsProvider.ColorToPixelType(
                biomData[
                    Mathf.Min(biomData.GetLength(0) - 1, posOnTexture.x),
                    Mathf.Min(biomData.GetLength(0) - 1, posOnTexture.y)]);

            var structureData = supervisor.GetRandomStructure(pixelType, rand);
            var structure = structureData.structureInfo;

            if (structure != null)
            {
                // Picks over the limit are skipped, not drawn again, so the final count can fall
                // below length; e.g. with limitPerChunk 2, a third roll of the same name adds
                // nothing.
                if (limits.ContainsKey(structure.structName) && limits[structure.structName] >= structure.limitPerChunk)
                {
                    continue;
                }
                list.Add(new StructureInstanceData(structure.structName,
                                           pos,
                                           structureData.offset,
                                           structure.GetRandomRotation(rand),
                                           pixelType,
                                           structure.GetScale(rand)));

                limits.AddToValueOrCreate(structure.structName, 1);
            }
        }
    }

}
