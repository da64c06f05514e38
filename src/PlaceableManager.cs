using System.Collections.Generic;
using Common.Managers;
using Gameplay;
using UnityEngine;

/// <summary>
/// Keeps the placeables the player can build and the ones placed in the world. Levels and owned
/// counts are saved in PlayerPrefs; the income is paid into the bank every second through the
/// "passiveIncome" timer, and for the time away on the next start.
/// </summary>
public class PlaceableManager : Manager, IGameCallbacksListener
{
    private const string PREFS_KEY = "placeables.saved";
    private const string INCOME_TIMER = "passiveIncome";

    [System.Serializable]
    private class SavedPlaceables
    {
        public List<PlayerSavedPlaceable> placeables = new List<PlayerSavedPlaceable>();
    }

    /// <summary>
    /// Every placeable the player can build.
    /// </summary>
    public List<PlaceableObject> placeables = new List<PlaceableObject>();

    /// <summary>
    /// Pays the placeables' income into the currency bank.
    /// </summary>
    public PassiveIncomeController passiveIncome;

    /// <summary>
    /// The placeables' objects in the loaded chunks.
    /// </summary>
    private readonly List<IngamePlaceable> ingamePlaceables = new List<IngamePlaceable>();
    private bool upgrading;

    public override void Init()
    {
        string json = PlayerPrefs.GetString(PREFS_KEY, string.Empty);
        if (json.IsNOTNullOrEmpty())
        {
            foreach (PlayerSavedPlaceable saved in JsonUtility.FromJson<SavedPlaceables>(json).placeables)
            {
                PlaceableObject placeable = GetByName(saved.placeableName);
                if (placeable != null)
                {
                    placeable.SetValuesFromSaved(saved);
                }
            }
        }
        RecalculateAllValues();

        passiveIncome = new PassiveIncomeController(placeables);
        passiveIncome.LoadIncome();
        Get<GameCallbacksManager>().RegisterListener(this);
        Get<TimerManager>().SubscribeToTimerFinished(INCOME_TIMER, passiveIncome.AddIncome);
    }

    public PlaceableObject GetByName(string placeableName)
    {
        return placeables.Find(placeable => placeable.placeableName == placeableName);
    }

    public void AddPlaceable(IngamePlaceable placeable)
    {
        ingamePlaceables.RemoveAll(ingame => ingame == null);
        ingamePlaceables.Add(placeable);
    }

    public void RemoveIngamePlaceable(IngamePlaceable placeable)
    {
        ingamePlaceables.Remove(placeable);
    }

    public void ObjectRemoved(PlaceableObject placeable)
    {
        placeable.currentOwned--;
        Save();
    }

    /// <summary>
    /// The player has placed the placeable of this world representation; a construction site
    /// starts its building timer, which SpawningStructure waits for.
    /// </summary>
    public void ObjectPlaced(WorldRepresentation worldRepresentation, bool constructionSite)
    {
        PlaceableObject placeable = GetByWorldRepresentation(worldRepresentation);
        if (placeable != null && constructionSite)
        {
            Get<TimerManager>().SetTimer(placeable.GetTimerKey(), placeable.buildingDuration, true, true);
            Debug.Log("Construction of " + placeable.placeableName + " started: " + placeable.buildingDuration + " s");
        }
    }

    /// <summary>
    /// A placeable's building stands in the world: one more is owned (not when an upgrade swaps it).
    /// </summary>
    public void ObjectSpawned(WorldRepresentation worldRepresentation)
    {
        PlaceableObject placeable = GetByWorldRepresentation(worldRepresentation);
        if (placeable != null && !upgrading)
        {
            placeable.currentOwned++;
            Save();
            Debug.Log(placeable.placeableName + " built, owned " + placeable.currentOwned);
        }
    }

    /// <summary>
    /// Saves the new level and swaps the placeable's objects in the world for the new level's.
    /// </summary>
    public void ObjectUpgraded(PlaceableObject placeable)
    {
        Save();
        upgrading = true;
        foreach (IngamePlaceable ingame in ingamePlaceables.ToArray())
        {
            if (ingame != null && ingame.placeable == placeable)
            {
                ingame.OnUpgrade();
            }
        }
        upgrading = false;
        Debug.Log(placeable.placeableName + " upgraded to level " + placeable.currentLevel);
    }

    /// <summary>
    /// Each placeable earns its start value times its level.
    /// </summary>
    public void RecalculateAllValues()
    {
        foreach (PlaceableObject placeable in placeables)
        {
            placeable.resourceValue = placeable.startResourceValue * placeable.currentLevel;
        }
    }

    public int GetPlaceableIndex(PlaceableObject placeable)
    {
        return placeables.IndexOf(placeable);
    }

    /// <summary>
    /// Finishes the placeable's construction at once.
    /// </summary>
    public void OnObjectSkipButton(PlaceableObject placeable)
    {
        Get<TimerManager>().SetTimer(placeable.GetTimerKey(), 0f, true, true);
    }

    /// <summary>
    /// The placeables the player has built.
    /// </summary>
    public List<PlaceableObject> GetBuiltPlaceables()
    {
        return placeables.FindAll(placeable => placeable.currentOwned > 0);
    }

    /// <summary>
    /// The value each placeable's resource type earns, summed over the built placeables (0 until one is built).
    /// </summary>
    public Dictionary<ManagedResource, int> GetResourceValues()
    {
        Dictionary<ManagedResource, int> values = new Dictionary<ManagedResource, int>();
        foreach (PlaceableObject placeable in placeables)
        {
            values.TryGetValue(placeable.resourceType, out int value);
            values[placeable.resourceType] = value + placeable.currentOwned * placeable.resourceValue;
        }
        return values;
    }

    public void OnGameSavedFrequent()
    {
        passiveIncome.SaveIncome();
    }

    public void OnGameSavedInfrequent()
    {
        passiveIncome.SaveIncome();
    }

    public void OnGameplayStarted()
    {
    }

    public void OnGameplayRestarted()
    {
    }

    public PlaceableObject GetByWorldRepresentation(WorldRepresentation worldRepresentation)
    {
        return placeables.Find(placeable => placeable.ContainsWorldRep(worldRepresentation));
    }

    private void Save()
    {
        SavedPlaceables saved = new SavedPlaceables();
        placeables.ForEach(placeable => saved.placeables.Add(placeable.GetSaveable()));
        PlayerPrefs.SetString(PREFS_KEY, JsonUtility.ToJson(saved));
    }
}
