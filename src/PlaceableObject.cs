/*
 * Definition of a buildable type: asset data and one world representation per level, plus a
 * runtime level and owned count saved through PlayerSavedPlaceable. Start value, required level
 * and build time are read from the placeable settings on every access, keyed by the lowercased
 * name. Upgrade raises the level and asks PlaceableManager to recalculate, and GetCurrentWorldRep
 * and GetCostsForNextLevel both depend on currentLevel.
 */
using System.Collections.Generic;
using UnityEngine;
using WorldGenerator;
using Common.Managers;
using WorldGenerator.UI;
using Equipment;

[CreateAssetMenu(fileName = "Placeable", menuName = "World/Building/Placeable", order = 1)]
public class PlaceableObject : ScriptableObject
{
    public const string TIMER_PREFIX = "timer.placeable.";
    public string placeableName;
    public ManagedResource resourceType;
    public WorldRepresentation[] worldLevelRepresentations;
    public BaseStructure constructionSiteStructure;
    public Sprite placeableSprite;

    [HideInInspector]
    public int resourceValue;
    [HideInInspector]
    public int expForBuilding;
    [HideInInspector]
    public int currentLevel = 1;
    public int maxLevel = 3;
    [HideInInspector]
    public int softCurrencyCost;
    [HideInInspector]
    public int currentOwned;
    [HideInInspector]
    public int maxPossibleNumber;
    public List<Item> itemsUsedToUpgrade;

    public int startResourceValue
    {
        get
        {
            return Manager.Get<ModelManager>().placeableSettings.GetPlaceableConfigForName(placeableName.ToLower()).startResourceValue;
        }
    }
    public int levelRequired
    {
        get
        {
            return Manager.Get<ModelManager>().placeableSettings.GetPlaceableConfigForName(placeableName.ToLower()).levelRequired;
        }
    }
    public float buildingDuration
    {
        get
        {
            return Manager.Get<ModelManager>().placeableSettings.GetPlaceableConfigForName(placeableName.ToLower()).buildingDuration;
        }
    }

    public void SetValuesFromSaved(PlayerSavedPlaceable saved)
    {
        currentLevel = saved.currentLevel;
        currentOwned = saved.currentOwned;
    }
    /// <summary>
    /// Only name, level and owned count are saved; resourceValue and the other hidden fields are
    /// not.
    /// </summary>
    public PlayerSavedPlaceable GetSaveable()
    {
        return new PlayerSavedPlaceable()
        {
            placeableName = this.placeableName,
            currentLevel = this.currentLevel,
            currentOwned = this.currentOwned
        };
    }
    public void Upgrade(float multiplier)
    {
        // At maxLevel the call does nothing, so the manager is neither notified nor asked to
        // recalculate.
        if (currentLevel == maxLevel)
        {
            
            return;
        }

        currentLevel++;
        Manager.Get<PlaceableManager>().ObjectUpgraded(this);
        Manager.Get<PlaceableManager>().RecalculateAllValues();
    }
    public List<PlaceableUpgradeCost> GetCostsForNextLevel()
    {
        var result = new List<PlaceableUpgradeCost>();
        foreach (var resource in itemsUsedToUpgrade)
        {
            var resourceConfig = Manager.Get<ModelManager>().placeableSettings.GetResourceConfigForName(resource.itemName);
            // Cost grows linearly with the target level: ceil(aValue × (currentLevel + 1) +
            // bValue); e.g. aValue 2.5 and bValue 0.2 at level 2 give 7.5 + 0.2 = 7.7, rounded up
            // to 8.
            int cost = Mathf.CeilToInt((float)(resourceConfig.aValue * (currentLevel + 1) + resourceConfig.bValue));
            result.Add(new PlaceableUpgradeCost()
            {
                cost = cost,
                item = resource
            });
        }
        return result;
    }
    public string GetTimerKey()
    {
        return TIMER_PREFIX + placeableName;
    }
    public int GetPlaceableIndex()
    {
        return Manager.Get<PlaceableManager>().GetPlaceableIndex(this);
    }
    public bool ContainsWorldRep(WorldRepresentation toCheck)
    {
        // Returns true on the first representation equal to toCheck, or as soon as toCheck's name
        // contains placeableName ignoring case; an empty array returns false without checking the
        // name.
        for(int i =0; i < worldLevelRepresentations.Length; i++)
        {
            if(worldLevelRepresentations[i].Equals(toCheck))
            {
                return true;
            }
            if(toCheck.name.ToLower().Contains(placeableName.ToLower()))
            {
                return true;
            }
        }
        return false;
    }
    public WorldRepresentation GetCurrentWorldRep()
    {
        if(worldLevelRepresentations.Length > 0)
        {
            // Level 1 maps to element 0, so currentLevel must not exceed the array's length.
            return worldLevelRepresentations[currentLevel - 1];
        }
        return null;
    }
}
[System.Serializable]
public class PlayerSavedPlaceable
{
    public string placeableName;
    public int currentLevel;
    public int currentOwned;
}
public class PlaceableUpgradeCost
{
    public Item item;
    public int cost;
}
