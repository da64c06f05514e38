/*
 * Serializable record of one structure instance: prefab name, grid position, rotation, scale,
 * biome and placement flags. The serialization callbacks carry two values that are not stored
 * directly: the nullable yPosition is mirrored into savedYPosition, and the spawned placeable is
 * saved by name and looked up again through PlaceableManager after loading. ProvideInfo resolves
 * prefabID to its StructureInfo through the supervisor.
 */
using System;
using Common.Managers;
using UnityEngine;
using UnityEngine.Serialization;
using Visual.Inventory;
using WorldGenerator;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[System.Serializable]
public class StructureInstanceData : ISerializationCallbackReceiver
{
    public string prefabID;
    public Vector2 _placePosition;
    public PixelColorsProvider.PixelType biom;
    public Vector3 positionOffset;
    public string owner;
    public float? yPosition;
    public float yRot;
    public Vector3 scale;
    public bool hasPlaceable;

    public bool isCenter;
    
    
    public bool shouldSave;
    /// <summary>
    /// float.MinValue marks that no y position was saved; a real y equal to it would be read back
    /// as absent.
    /// </summary>
    public float savedYPosition = float.MinValue;

    public PlaceableObject spawnedPlaceable = null;
    /// <summary>
    /// Name persisted in place of the spawnedPlaceable reference.
    /// </summary>
    public string spawnedPlaceableName = String.Empty;

    public string ingamePlaceableName = String.Empty;

    public StructureInstanceData(string name, Vector2 placePosition, Vector3 positionOffset, float yRot, PixelColorsProvider.PixelType biom, Vector3 scale, bool shouldSave = false, string owner = null)
    {
        this.prefabID = name;
        this.placePosition = placePosition;
        this.positionOffset = positionOffset;
        this.yRot = yRot;
        this.biom = biom;
        this.scale = scale;
        this.shouldSave = shouldSave;
        this.owner = owner;
        
        
    }

    public Vector2 placePosition
    {
        get{return _placePosition;}
        set{_placePosition = value;}
    }
    
    
    public Rect? GetStructureAffectedPositions()
    {
        var structure = ProvideInfo();
        
        if (structure == null)
            return null;

        if (structure.terrainEffect == Structures.TerrainEffect.FlattenRect)
        {
            // Centers the rect on placePosition: (10, 20) with xRange 4 and yRange 6 gives Rect(8,
            // 17, 4, 6).
            return new Rect(placePosition.x - structure.xRange * 0.5f, placePosition.y - structure.yRange * 0.5f, structure.xRange, structure.yRange);
        }

        // Unknown names and every terrain effect other than FlattenRect yield null.
        return null;
    }

    public StructureInfo ProvideInfo()
    {
       return  WorldSupervisor.instance.structureSupervisor.GetInfoByName(prefabID);
    }

    public void OnBeforeSerialize()
    {
        
        if (yPosition != null)
        {
            savedYPosition = yPosition.Value;
        }

        if (spawnedPlaceable != null)
        {
            spawnedPlaceableName = spawnedPlaceable.placeableName;
        }
    }

    public void OnAfterDeserialize()
    {
        
        if (savedYPosition != float.MinValue)
        {
            yPosition = savedYPosition;
        }

        if (StringExtensions.IsNOTNullOrEmpty(spawnedPlaceableName))
        {
            // Relies on PlaceableManager already holding a placeable by that name when
            // deserialization runs.
            spawnedPlaceable = Manager.Get<PlaceableManager>().GetByName(spawnedPlaceableName);
        }
    }
}
