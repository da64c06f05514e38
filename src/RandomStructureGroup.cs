/*
 * A structure group whose layout is randomized once in Init and then reused for every placement.
 * numberOfElements gives how many copies of each entry in structuresUsed to place.
 * CreateSpawningPositions scatters their bounding boxes inside a size.x by size.z area and keeps
 * the centre and structure index of each box not flagged toRemove. AddDataToSpawn then adds one
 * instance per kept position, shifted by the group position and scaled by resize.
 */
using System.Collections.Generic;
using UnityEngine;
using WorldGenerator;
/// <summary>
/// Offset inside the group, and the index into structuresUsed of the structure placed at that
/// offset.
/// </summary>
[System.Serializable]
public class StucturePositioning
{
    public Vector2 offset;
    public int index;

    public StucturePositioning(Vector2 offset, int index)
    {
        this.offset = offset;
        this.index = index;
    }
}

[CreateAssetMenu(fileName = "RandomStructureGroup", menuName = "World/RandomStructureGroup", order = 3)]
public class RandomStructureGroup : StructureGroup
{
    public List<int> numberOfElements;//must be the same count as structuresUsed

    public List<StucturePositioning> whatToSpawn;
    RandomNumbers.RandomNumbersGenerator randomGen;

    public override void Init()
    {
        base.Init();
        // When the counts differ, no layout is built and whatToSpawn is left as it was.
        if (structuresUsed.Count != numberOfElements.Count)
        {
            Debug.LogError("Invalid sizes");
            return;
        }

        // Seeded from this object's hash code, so the layout belongs to the group instance, not to
        // a chunk.
        randomGen = RNG.GetRandom(GetHashCode());
        CreateSpawningPositions();
    }
    void CreateSpawningPositions()
    {
        var randomise = new List<IndexedRect>();
        whatToSpawn = new List<StucturePositioning>();

        var sourceCounter = 0;
        foreach (var count in numberOfElements)
        {
            for (int i = 0; i < count; ++i)
            {
                randomise.Add(new IndexedRect(sourceCounter, structuresUsed[sourceCounter].boundingBox));
            }
            sourceCounter++;
        }

        var rectContainer = new Rect(0, 0, size.x, size.z);
        RectRandomizer.RandomizeRectPositions(rectContainer, randomise);

        foreach (var rectIdx in randomise)
        {
            if (!rectIdx.toRemove)
            {
                whatToSpawn.Add(new StucturePositioning(rectIdx.rect.center, rectIdx.index));
                yRotations.Add(structuresUsed[rectIdx.index].GetRandomRotation(randomGen));
            }
        }
    }

    public override void AddDataToSpawn(List<StructureInstanceData> list, Vector2 structurePosition, float resize, float yRot)
    {
        foreach (var item in whatToSpawn)
        {
            // Rotation and scale are rolled again on every call, so repeated placements of the
            // group share positions but not orientation; every instance is tagged with the group's
            // allowedBioms.
            list.Add(new StructureInstanceData(structuresUsed[item.index].structName,
                                       (item.offset + structurePosition) * resize,
                                       Vector3.zero,
                                       structuresUsed[item.index].GetRandomRotation(randomGen),
                                       allowedBioms,
                                       structuresUsed[item.index].GetScale(randomGen)));
        }
    }
}
