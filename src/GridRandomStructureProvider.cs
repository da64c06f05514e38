/*
 * Fills a chunk with structures by splitting it into a resolution by resolution grid and rolling
 * at most one structure per cell. GetOrCreateStructuresForData loads the stored list and builds a
 * new one only when it is empty or the data keeper asks for it; it then saves the list and marks
 * the chunk as randomized. Generation uses a generator seeded with the chunk index hash. Each cell
 * rolls a structure type, shifts its point away from the cell centre, reads the biome texture at
 * that point and asks the supervisor for a structure of that biome and type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WorldGenerator;
using RandomNumbers;
using UnityExtensions;

public class GridRandomStructureProvider : StructureDataProvider
{
    /// <summary>
    /// Share of half a cell that a point may move from the cell centre; 0.5 keeps each point inside
    /// the middle half of its cell.
    /// </summary>
    float gridPosRandom = 0.5f;
    public int resolution;

    public ProbabilityByType probability;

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
        // Scale from world units to biome texture pixels; e.g. a 128-pixel texture over a 256-unit
        // chunk gives 0.5.
        var matchSize = (float)biomData.GetLength(0) / sizeReal;
        // Integer division: with sizeReal 256 and resolution 3 each cell is 85 units, so the grid
        // covers 255 units.
        var gridSize = sizeReal / resolution;
        var halfSize = gridSize * 0.5f;

        var rand = RNG.GetRandom(index.GetHashCode());

        for (int x = 0; x < resolution; x++)
        {
            for (int y = 0; y < resolution; y++)
            {
                // A NONE roll skips the cell before the offset rolls, so empty cells change which
                // random values later cells receive.
                var type = probability.GetRandom(rand);
                if (type == Structures.Type.NONE) continue;

                var pos = new Vector2(
                    x * gridSize + halfSize + (rand.Range(-halfSize, halfSize) * gridPosRandom),
                    y * gridSize + halfSize + (rand.Range(-halfSize, halfSize) * gridPosRandom));
                var posOnTexture = Vector2i.RoundVec2(pos * matchSize);

                // Texture indices are capped at the last pixel, so a point that rounds onto the
                // far edge reads the last row or column.
                var pixelType = PixelColorsProvider.ColorToPixelType(
                    biomData[
                        Mathf.Min(biomData.GetLength(0) - 1, posOnTexture.x),
                        Mathf.Min(biomData.GetLength(0) - 1, posOnTexture.y)]);

                var structureData = supervisor.GetRandomStructureOfType(pixelType, type, rand);
                var structure = structureData.structureInfo;

                if (structure != null)
                {
                    list.Add(new StructureInstanceData(structure.structName,
                                               pos,
                                               structureData.offset,
                                               structure.GetRandomRotation(rand),
                                               pixelType,
                                               structure.GetScale(rand)));
                }
            }
        }
    }
}
