/*
 * Links a scene object to its PlaceableObject definition and keeps PlaceableManager's record of
 * placed instances in step. OnPlaced registers it by name, and OnPickup unregisters it and, for
 * spawning objects, also reports the removal. OnUpgrade is an empty hook for subclasses.
 */
using Common.Managers;
using UnityEngine;
using WorldGenerator;

public class IngamePlaceable : MonoBehaviour
{
    public PlaceableObject placeable;
    public bool isSpawningObject;
    //called by structure generator to set up data
    public virtual void OnPlaced(string placeableName, bool isSpawning = false)
    {
        isSpawningObject = isSpawning;
        placeable = Manager.Get<PlaceableManager>().GetByName(placeableName);
        Manager.Get<PlaceableManager>().AddPlaceable(this);
    }

    public virtual void OnUpgrade()
    {
    }

    public virtual void OnPickup()
    {
        Manager.Get<PlaceableManager>().RemoveIngamePlaceable(this);
        if (isSpawningObject)
        {
            Manager.Get<PlaceableManager>().ObjectRemoved(placeable);
        }
    }
}
