using System.Collections.Generic;
using Common.Managers;

/// <summary>
/// Keeps the placeables the player can build and the ones placed in the world.
/// </summary>
public class PlaceableManager : Manager
{
    /// <summary>
    /// Pays the placeables' income into the currency bank.
    /// </summary>
    public PassiveIncomeController passiveIncome;

    public PlaceableObject GetByName(string placeableName)
    {
        throw new System.NotImplementedException();
    }

    public void AddPlaceable(IngamePlaceable placeable)
    {
        throw new System.NotImplementedException();
    }

    public void RemoveIngamePlaceable(IngamePlaceable placeable)
    {
        throw new System.NotImplementedException();
    }

    public void ObjectRemoved(PlaceableObject placeable)
    {
        throw new System.NotImplementedException();
    }

    public void ObjectPlaced(WorldRepresentation worldRepresentation, bool constructionSite)
    {
        throw new System.NotImplementedException();
    }

    public void ObjectSpawned(WorldRepresentation worldRepresentation)
    {
        throw new System.NotImplementedException();
    }

    public void ObjectUpgraded(PlaceableObject placeable)
    {
        throw new System.NotImplementedException();
    }

    public void RecalculateAllValues()
    {
        throw new System.NotImplementedException();
    }

    public int GetPlaceableIndex(PlaceableObject placeable)
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// Finishes the placeable's construction at once.
    /// </summary>
    public void OnObjectSkipButton(PlaceableObject placeable)
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// The placeables the player has built.
    /// </summary>
    public List<PlaceableObject> GetBuiltPlaceables()
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// The value each resource type earns, summed over the built placeables.
    /// </summary>
    public Dictionary<ManagedResource, int> GetResourceValues()
    {
        throw new System.NotImplementedException();
    }
}
