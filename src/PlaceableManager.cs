using Common.Managers;

/// <summary>
/// Keeps the placeables the player can build and the ones placed in the world.
/// </summary>
public class PlaceableManager : Manager
{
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
}
