/*
 * Describes a reusable group of structures laid out around a shared center and turns it into spawn
 * data or live objects. Members are stored as parallel lists: index i of structuresUsed pairs with
 * positionsFromCenter[i], yRotations[i] and scales[i], so all four must hold at least as many
 * entries as structuresUsed. AddDataToSpawn feeds world generation and SpawnToParent builds child
 * objects directly. Place turns a player placement into per-chunk instance data, registers it with
 * the first member's chunk, then force-places each chunk's share over several frames before
 * saving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Managers;
using DG.Tweening.Plugins;
using Menu;
using Rust.Grid;
using Structures;
using UnityEngine;
using UnityEngine.Serialization;
using WorldGenerator;

[CreateAssetMenu(fileName = "StructureGroup", menuName = "World/StructureGroup", order = 1)]
public class StructureGroup : BaseStructure
{
    /// <summary>
    /// Derived in Init from the x-z footprint of size; StructureSupervisor files the group under
    /// this class.
    /// </summary>
    public SizeClass sizeClass;
    public PixelColorsProvider.PixelType allowedBioms;
    public List<StructureInfo> structuresUsed;
    public List<Vector2> positionsFromCenter;
    public List<float> yRotations;
    public List<Vector3> scales;

    public virtual void Init()
    {
        // Only x and z of size form the rect, so height never affects the class.
        sizeClass = WorldSupervisor.instance.worldConfig.GetSizeClassFromRect((new Rect(0f,0f,size.x, size.z)));
    }

    public virtual void AddDataToSpawn(List<StructureInstanceData> list, Vector2 structurePosition, float resize, float yRot)
    {
        for (int i = 0; i < structuresUsed.Count; i++)
        {
            // Rotates the member's offset about the vertical axis; e.g. offset (2, 0) with yRot 90
            // becomes (0, 0, -2) in Unity's left-handed frame.
            var position = Quaternion.AngleAxis(yRot, Vector3.up) *
                           new Vector3(positionsFromCenter[i].x, 0f, positionsFromCenter[i].y);
            // Scaling is applied after the offset is added, so the center moves too: center (10,
            // 10) plus (0, -2) with resize 2 gives (20, 16).
            var placePosition = (((structurePosition + new Vector2(position.x, position.z)) * resize));
            // Each member gets its own rotation plus the group rotation, and the group's
            // allowedBioms rather than its own biome flags.
            list.Add(new StructureInstanceData(structuresUsed[i].structName, placePosition, Vector3.zero, yRotations[i] + yRot, allowedBioms, scales[i], false));
        }
    }

    public override string GetStructureName(int index)
    {
        return structuresUsed[index].structName;
    }
    public override List<GameObject> SpawnToParent(Transform parent, Vector3 offset)
    {
        var list = new List<GameObject>();
        for (int i = 0; i < structuresUsed.Count; i++)
        {
            var obj = Instantiate(structuresUsed[i].prefab);
            var basicStructure = obj.GetComponent<BasicStructure>();

            obj.transform.SetParent(parent);
            // The offset goes through DivEveryAxis with the parent's scale so a scaled parent does
            // not stretch the layout; offset is then subtracted in the same local space.
            obj.transform.localPosition = new Vector3(positionsFromCenter[i].x, 0f, positionsFromCenter[i].y).DivEveryAxis(parent.localScale) - offset;
            // Applied in world space after parenting, shifting the object by its own ground
            // difference.
            obj.transform.position -= basicStructure.GetGroundPositionDiff();
            // eulerAngles sets world rotation, so the parent's rotation is not combined with the
            // member's yaw.
            obj.transform.eulerAngles = new Vector3(0f, yRotations[i], 0f);
            obj.transform.localScale = scales[i].DivEveryAxis(parent.localScale);

            list.Add(obj);
        }

        return list;
    }

    public override Vector3 GetSize()
    {
        return size;
    }

    public override void OnEnablePlacing(PlaceableObject placeable, bool constructionSite = true, bool spawningObject = false, bool pickup = false)
    {
        var placingModuleStartData = new FurniturePlacingModuleStartData();
        placingModuleStartData.placeable = placeable;
        placingModuleStartData.constructionSite = constructionSite;
        placingModuleStartData.isSpawningObject = spawningObject;
        placingModuleStartData.pickedUp = pickup;
        
        // Hands the group and the flags to the placing module, which runs the interactive
        // placement.
        StructurePlacerModule.ActivateMode(this, placingModuleStartData);
    }

    public override void Place(ChunkIndex chunkIndex, Vector2 pos, Vector3 offset, float yRot, PixelColorsProvider.PixelType biom, Vector3 scale, bool shouldSave = false, string owner = null, string placeableName = null)
    {
        
        Manager.Get<PlaceableManager>().ObjectSpawned(this);
        Manager.Get<StatsManager>().PassivePlaceablePlaced();
        
        // A Bounds made with new Bounds() is centered at the origin; only the size is set here.
        var size = GetSize();
        var bounds = new Bounds();
        bounds.size = size;
        
        var elementsToAdd = new List<StructureInstanceData>();
        List<ChunkIndex> listOfChunks = new List<ChunkIndex>();

        var sizeOfChunk = WorldSupervisor.instance.worldConfig.sizeOfChunk;
        var dataSize = WorldSupervisor.instance.worldConfig.dataSize;

        // Turns the grid position inside chunkIndex into a world position that the member offsets
        // are rotated around.
        var positionToCentralChunk = chunkIndex.GridPositionToRealPosition(pos, sizeOfChunk, dataSize, 0f);

        for (int i = 0; i < structuresUsed.Count; i++)
        {
            var subPlacementPos = positionToCentralChunk + Quaternion.AngleAxis(yRot, Vector3.up) * new Vector3(positionsFromCenter[i].x, 0f, positionsFromCenter[i].y);
            // A member may land in a neighbouring chunk, so its grid position is computed relative
            // to that chunk rather than chunkIndex.
            var chunkForGivenSubplacePos = ChunkIndex.GetFromPosition(subPlacementPos, WorldSupervisor.instance.worldConfig.sizeOfChunk);
            var realPos = chunkForGivenSubplacePos.RealPositionToGrid(subPlacementPos, sizeOfChunk, dataSize);
            var str = new StructureInstanceData(GetStructureName(i), realPos, Vector3.zero, yRotations[i] + yRot, biom, scales[i], true, owner);
            
            str.hasPlaceable = true;
            str.ingamePlaceableName = placeableName;

            // A case-insensitive substring match marks which member stands for the placeable
            // itself; with a null placeableName no member is marked.
            if (placeableName != null && GetStructureName(i).ToLower().Contains(placeableName.ToLower()))
            {
                str.isCenter = true;
            }
            
            listOfChunks.Add(chunkForGivenSubplacePos);
            elementsToAdd.Add(str);
        }

        // Reads index 0, so the group needs at least one member; the whole array is registered
        // through the first member's chunk.
        var affected = new AffectedRegion(elementsToAdd[0], default(Rect));
        WorldSupervisor.instance.chunkCreator.chunkIndexToChunk[listOfChunks[0]].structureGenerator.AddStructure(affected, bounds, true,  elementsToAdd.ToArray());

        // chunkCreator hosts the coroutine that spreads forced placement over several frames.
        WorldSupervisor.instance.chunkCreator.StartCoroutine(PlaceCoroutine(listOfChunks, elementsToAdd));
    }

    private IEnumerator PlaceCoroutine(List<ChunkIndex> listOfChunks, List<StructureInstanceData> elementsToAdd)
    {
        Dictionary<ChunkIndex, List<StructureInstanceData>> indexToListOfStructures =
            new Dictionary<ChunkIndex, List<StructureInstanceData>>();
        // listOfChunks and elementsToAdd are parallel; this buckets each element under the chunk
        // it landed in.
        for (int i = 0; i < elementsToAdd.Count; i++)
        {
            if (indexToListOfStructures.ContainsKey(listOfChunks[i]))
            {
                indexToListOfStructures[listOfChunks[i]].Add(elementsToAdd[i]);
            }
            else
            {
                indexToListOfStructures[listOfChunks[i]] = new List<StructureInstanceData>();
                indexToListOfStructures[listOfChunks[i]].Add(elementsToAdd[i]);
            }
        }

        foreach (var kvPair in indexToListOfStructures)
        {
            WorldSupervisor.instance.chunkCreator
                .chunkIndexToChunk[kvPair.Key].structureGenerator.ForcePlaceStructure(kvPair.Value);
            // One chunk is placed per frame to spread the work.
            yield return new WaitForEndOfFrame();
        }

        // Saving runs only after every chunk has been force-placed; the list passed may repeat
        // chunks.
        WorldSupervisor.instance.structureDataProvider.SaveStructureKeeper(listOfChunks);
    }
}
