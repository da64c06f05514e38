/*
 * Places predefined structure groups in a chunk by scattering rectangles of several size classes
 * and placing a grassland group at each rectangle that remains. Init builds the rectangle list
 * once. numberOfItemsForSize sets how many rectangles of each class are made, by default 10 of
 * class 0, 3 of class 1 and 2 of class 2. The container is set to one chunk.
 * GetOrCreateStructuresForData arranges groups only when the stored list is empty, and it saves
 * the list on every call.
 */
using System.Collections.Generic;
using UnityEngine;
using WorldGenerator;
public class GroupStructureProvider : StructureDataProvider
{
    public List<int> numberOfItemsForSize = new List<int>(new int[] { 10, 3, 2 });

    List<IndexedRect> toRandomize = new List<IndexedRect>();
    Rect rectContainer;

    public override void Init(StructureDataKeeper dataKeeper, StructureSupervisor supervisor)
    {
        base.Init(dataKeeper, supervisor);
        // i is the position in numberOfItemsForSize and is cast to SizeClass, so the list order
        // must follow the enum's order.
        int i = 0;
        foreach (var value in numberOfItemsForSize)
        {
            var size = WorldSupervisor.instance.worldConfig.GetRectSizeOfClass((SizeClass)i);
            for (int j = 0; j < value; j++)
            {
                var indexedRect = new IndexedRect(i, new Rect(0, 0, size, size));
                toRandomize.Add(indexedRect);
            }
            i++;
        }

        rectContainer = new Rect(0,0, 
            WorldSupervisor.instance.worldConfig.sizeOfChunk, 
            WorldSupervisor.instance.worldConfig.sizeOfChunk);
    }

    public override List<StructureInstanceData> GetStructuresForIndex(ChunkIndex index)
    {
        return dataKeeper.LoadStructuresForIndex(index);
    }
    public override List<StructureInstanceData> GetOrCreateStructuresForData(ChunkIndex index, Color[,] biomData, int sizeReal)
    {
        var list = GetStructuresForIndex(index);
        if (list == null || list.Count == 0)
        {
            OrganizeStructuresToPlace(list, biomData, sizeReal);
        }
        dataKeeper.SaveStructuresForIndex(list, index);
        return list;
    }

    List<StructureInstanceData> OrganizeStructuresToPlace(List<StructureInstanceData> list, Color[,] biomData, int sizeReal)
    {
        RectRandomizer.RandomizeRectPositions(rectContainer, toRandomize);
        foreach (var indexedRect in toRandomize)
        {
            // Rectangles that RectRandomizer flagged toRemove get no group.
            if (indexedRect.toRemove) continue;
            var matchSize = (float)biomData.GetLength(0) / sizeReal;

            indexedRect.rect.y = - indexedRect.rect.y;
            var posOnTexture = Vector2i.RoundVec2(indexedRect.rect.center * matchSize);
            // The group choice does not read biomData: each rectangle asks for a grassland group
            // of its own size class, and a null result leaves that spot empty.
            var group = supervisor.GetRandomGroup(PixelColorsProvider.PixelType.GRASSLAND, (SizeClass) indexedRect.index);
            if (group != null)
            {
                group.AddDataToSpawn(list, indexedRect.rect.center, matchSize, 0);
            }
        }
        return list;
    }


}
