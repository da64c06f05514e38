/*
 * Abstract asset base for things that can be placed in the world; its hooks do nothing or return
 * neutral values (empty list, zero size, empty name, null icon) until overridden. OnPlaced and
 * Place report to the global PlaceableManager, and Place also reports to StatsManager, so
 * overrides that skip the base call skip those reports. The base Place ignores all of its
 * arguments.
 */
using System.Collections.Generic;
using Common.Managers;
using UnityEngine;

public abstract class WorldRepresentation : ScriptableObject
{
    /// <summary>
    /// Called when the object placing has just started
    /// </summary>
    public virtual void OnEnablePlacing(PlaceableObject placeable, bool constructionSite = true, bool spawningObject = false, bool pickup = false)
    {
    }

    /// <summary>
    /// Called when the object is placed.
    /// </summary>
    public virtual void OnPlaced(bool constructionSite)
    {
        Manager.Get<PlaceableManager>()
               .ObjectPlaced(this, constructionSite);
    }


    /// <summary>
    /// Invoked on initialization of the WP.
    /// </summary>
    public virtual void Place(ChunkIndex chunkIndex, Vector2 pos, Vector3 offset, float yRot,
                              WorldGenerator.PixelColorsProvider.PixelType biom,
                              Vector3 scale, bool shouldSave = false, 
                              string owner = null, string placeableName = null)
    {
        Manager.Get<PlaceableManager>()
               .ObjectSpawned(this);
        Manager.Get<StatsManager>()
               .PassivePlaceablePlaced();
    }

    public virtual List<GameObject> SpawnToParent(Transform parent, Vector3 offset)
    {
        return new List<GameObject>();
    }

    public virtual Vector3 GetSize()
    {
        return Vector3.zero;
    }

    public virtual string GetTranslatedName()
    {
        return string.Empty;
    }

    public virtual Sprite GetIcon()
    {
        return null;
    }
}
