/*
 * Describes a placeable structure and sends it into one of two placing flows: isometric structures
 * use StructurePlacerModule and all others use FurniturePlacingModule. The same flag picks the
 * module returned by GetPlacingModule and the mode opened by OnEnablePlacing. Placing builds or
 * takes a StructureInstanceData and wraps it with the rect of positions it affects in an
 * AffectedRegion. It then registers that region with the target chunk's structure generator and
 * forces the placement. Display names come from translation keys, and the reported size comes from
 * the renderer bounds of the prefab registered under structName.
 */
using Common.Managers;
using Common.Utils;
using Menu;
using UnityEngine;
using Structures;
using WorldGenerator;

public class BaseStructure : WorldRepresentation
{
    public string structName;

    public Sprite graphic;

    public CatalogTypes catalogType;

    public Equipment.ItemEntry structureCost;

    public bool isometricPlacement;

    public Vector3 size = Vector3.one;

    public TerrainEffect terrainEffect = TerrainEffect.AlwaysUp;
    /// <summary>
    /// Returns a new module on every call. isometricPlacement is the only switch, and
    /// OnEnablePlacing branches on the same flag, so both methods stay consistent.
    /// </summary>
    public GameplayModule GetPlacingModule()
    {
        if (isometricPlacement)
            return new StructurePlacerModule();
        else
            return new FurniturePlacingModule();
    }

    public override void OnEnablePlacing(PlaceableObject placeable, bool constructionSite = true, bool spawningObject = false, bool pickup = false)
    {
        Debug.LogError("Enabling placement");
        if (isometricPlacement)
        {
            StructurePlacerModule.ActivateMode(this, new FurniturePlacingModuleStartData()
            {
                placeable = placeable,
                constructionSite = constructionSite,
                isSpawningObject = spawningObject,
                pickedUp = pickup
            });
        }
        else
        {
            FurniturePlacingModule.ActivateMode(this, new FurniturePlacingModuleStartData()
            {
                placeable = placeable,
                constructionSite = constructionSite,
                isSpawningObject = spawningObject,
                pickedUp = pickup
            });
        }
    }

    /// <summary>
    /// Runs the base placement first, then registers the new instance with the chunk's structure
    /// generator. The chunk must already be present in chunkIndexToChunk, because the dictionary is
    /// indexed directly. placeableName is recorded only on the instance data, as
    /// ingamePlaceableName.
    /// </summary>
    public override void Place(ChunkIndex chunkIndex, Vector2 pos, Vector3 offset, float yRot, PixelColorsProvider.PixelType biom,  Vector3 scale, bool shouldSave = false, string owner = null, string placeableName = null)
    {
        base.Place(chunkIndex, pos, offset, yRot, biom, scale, shouldSave, owner);
        Bounds bounds = new Bounds();
        StructureInstanceData structData = new StructureInstanceData(structName, pos, offset, yRot, biom, scale, shouldSave, owner);
        structData.hasPlaceable = true;
        structData.ingamePlaceableName = placeableName;
        Rect? structureAffectedPositions = structData.GetStructureAffectedPositions();
        // If GetStructureAffectedPositions yields null, an empty Rect is used, so the region is
        // still registered but covers no area.
        AffectedRegion affectedRegion = new AffectedRegion(structData, structureAffectedPositions.HasValue ? structureAffectedPositions.Value : new Rect());
        // The region is added to the generator before ForcePlaceStructure is called on the same
        // instance data.
        WorldSupervisor.instance.chunkCreator.chunkIndexToChunk[chunkIndex].structureGenerator.AddStructure(affectedRegion, bounds, false,
            new StructureInstanceData[] { structData });
        WorldSupervisor.instance.chunkCreator.chunkIndexToChunk[chunkIndex].structureGenerator.ForcePlaceStructure(structData);
    }

    /// <summary>
    /// Does the same registration as the override above, but for instance data that already exists.
    /// It skips base placement and keeps whatever hasPlaceable and ingamePlaceableName the data
    /// already holds.
    /// </summary>
    public void Place(ChunkIndex chunkIndex, StructureInstanceData data)
    {
        Bounds bounds = new Bounds();
        Rect? structureAffectedPositions = data.GetStructureAffectedPositions();
        AffectedRegion affectedRegion = new AffectedRegion(data, structureAffectedPositions.HasValue ? structureAffectedPositions.Value : new Rect());
        WorldSupervisor.instance.chunkCreator.chunkIndexToChunk[chunkIndex].structureGenerator.AddStructure(affectedRegion, bounds, false,
            new StructureInstanceData[] { data });
        WorldSupervisor.instance.chunkCreator.chunkIndexToChunk[chunkIndex].structureGenerator.ForcePlaceStructure(data);    
    }

    public virtual string GetStructureName(int index)
    {
        return structName;
    }

    /// <summary>
    /// Tries the full catalog key first and falls back to the part of the name before the first
    /// underscore. For example, with structName "Oak_Tree_2" it looks up "catalog.oak_tree_2". If
    /// that is empty, it looks up "placeable.oak" and returns "Oak" if that key is missing too.
    /// </summary>
    public override string GetTranslatedName()
    {
        TranslationsManager tm = Manager.Get<TranslationsManager>();
        string translation = tm.GetText("catalog." + structName.ToLower(), string.Empty);
        if (translation.IsNOTNullOrEmpty())
            return translation;
        else
        {
            string simpleName = structName.Split('_')[0];
            return tm.GetText("placeable." + simpleName.ToLower(), simpleName);
        }
    }

    public override Sprite GetIcon()
    {
        return graphic;
    }

    /// <summary>
    /// Looks up the prefab by structName on every call and measures the largest bounds of its
    /// renderers. The size field is not read here.
    /// </summary>
    public override Vector3 GetSize()
    {
        var prefab = WorldSupervisor.instance.structureSupervisor.GetInfoByName(structName).prefab;
        return RenderersBounds.MaximumBounds(prefab).size;
    }
}
