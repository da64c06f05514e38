/*
 * Builds the creature registry from mobList and exposes it to the rest of the game. Init first
 * records every mob by name and by terrain. It then wraps each mob in a hidden cube structure, so
 * the mob can be picked from the Mobs catalog and placed like a building. After that, callers look
 * mobs up by name, list them per terrain, pick one at random, or instantiate one to place.
 */
using System.Collections.Generic;
using UnityEngine;
using Mobs;
using WorldGenerator;
using Common.Saving;
using Common.Managers;
using Equipment;

public class MobsSupervisor : MonoBehaviour
{
    /// <summary>
    /// Holds one list per PixelType value. A mob appears in every list whose flag it shares in
    /// biomFlags.
    /// </summary>
    private Dictionary<PixelColorsProvider.PixelType, List<MobInfo>> mobsForBioms;
    /// <summary>
    /// Keyed by mobName. When two entries share a name, the later one in possibleMobs replaces the
    /// earlier.
    /// </summary>
    private Dictionary<string, MobInfo> nameToInfo;
    public MobInfoList mobList;

    /// <summary>
    /// Must run before any lookup, because both dictionaries stay null until then. InitDictionaries
    /// has to come first because AddMobToThings writes into those dictionaries.
    /// </summary>
    public void Init()
    {
        InitDictionaries();

        this.mobList.possibleMobs.ForEach(AddMobToThings);
        AddMobsToSupervisor();
    }

    private void InitDictionaries()
    {
        this.mobsForBioms = new Dictionary<PixelColorsProvider.PixelType, List<MobInfo>>();
        this.nameToInfo = new Dictionary<string, MobInfo>();

        // Seeds an empty list for every declared enum value, so AddMobToThings can index by biome
        // without checking for the key.
        foreach (var type in System.Enum.GetValues(typeof(PixelColorsProvider.PixelType)))
        {
            var biom = (PixelColorsProvider.PixelType)type;
            this.mobsForBioms.Add(biom, new List<MobInfo>());
        }
    }

    /// <summary>
    /// Each catalog entry is backed by a hidden cube that carries AnimalStructure. The entry is
    /// named after the mob and costs one unit of the first main resource.
    /// </summary>
    private void AddMobsToSupervisor()
    {
        var structureList = new List<BaseStructure>();
        foreach (var mob in this.mobList.possibleMobs)
        {
            if (mob == null)
            {
                continue;
            }
            var structureInfo =  ScriptableObject.CreateInstance<StructureInfo>();
            var primitive = GameObject.CreatePrimitive(PrimitiveType.Cube);

            //animals shouldn't collide with structures (we couldn't build around them)
            primitive.GetComponent<Collider>().enabled = false;
            // The renderer is also hidden, so the cube stays invisible and serves only as the
            // carrier of AnimalStructure.
            primitive.GetComponent<Renderer>().enabled = false;

            var animalStructure = primitive.AddComponent<AnimalStructure>();
            primitive.transform.SetParent(this.transform);
            animalStructure.mobPrefab = mob.prefab;
            structureInfo.prefab = primitive;
            // The same name goes to the structure info and to the AnimalStructure, so the catalog
            // entry and the placed structure both carry the mob's name.
            structureInfo.structName = animalStructure.meshName = mob.mobName;
            structureInfo.catalogType = CatalogTypes.Mobs;
            structureInfo.structureCost = new ItemEntry(WorldSupervisor.instance.worldConfig.mainResources[0], 1);
            structureList.Add(structureInfo);

            WorldSupervisor.instance.structureSupervisor.AddStructureToThings(structureInfo);
        }

        // The whole list goes to the catalog in one call, after every structure has been
        // registered with the structure supervisor.
        Manager.Get<CatalogManager>().AddListToCategory(CatalogTypes.Mobs, structureList);
    }

    private void AddMobToThings(MobInfo mob)
    {
        // Null entries in possibleMobs are skipped here.
        if (mob == null)
        {
            return;
        }
        // The save manager is optional, so the prefab is registered with it only when one exists.
        if (Manager.Contains<SaveTransformManager>())
        {
            Manager.Get<SaveTransformManager>().AddRuntimePrefab(mob.prefab, true);
        }
        this.nameToInfo[mob.mobName] = mob;

        foreach (var type in System.Enum.GetValues(typeof(PixelColorsProvider.PixelType)))
        {
            var biom = (PixelColorsProvider.PixelType)type;
            if (this.ShouldAddToBiom(mob.biomFlags, biom))
            {
                this.mobsForBioms[biom].Add(mob);
            }
        }
    }

    /// <summary>
    /// Bitwise test of the flags. With biomFlags holding two terrain bits, those two values give a
    /// nonzero AND and all others give zero. An enum member whose value is zero never passes.
    /// </summary>
    private bool ShouldAddToBiom(PixelColorsProvider.PixelType flagsValue, PixelColorsProvider.PixelType enumTest)
    {
        return (flagsValue & enumTest) != 0;
    }

    /// <summary>
    /// Returns a new instance of the prefab's Mob component, or null when the id is not a
    /// registered mobName.
    /// </summary>
    public Mob GetMobToPlace(string id)
    {
        Mob mob = null;

        if (this.nameToInfo.ContainsKey(id))
        {
            var info = this.nameToInfo[id];
            mob = GameObject.Instantiate(info.prefab).GetComponent<Mob>();
        }

        return mob;
    }

    public MobInfo GetRandomMob(PixelColorsProvider.PixelType biom)
    {
        // The choice among this biome's mobs is left to GetRandomMobByProbability.
        return this.GetMobsPerBiom(biom).GetRandomMobByProbability();
    }

    /// <summary>
    /// Returns the stored list itself, so a caller who changes it changes the registry. Only a
    /// value that is not a declared member, such as two flags OR-ed together, gets a new empty
    /// list.
    /// </summary>
    public List<MobInfo> GetMobsPerBiom(PixelColorsProvider.PixelType biom)
    {
        List<MobInfo> mobForType;

        if (this.mobsForBioms.ContainsKey(biom))
        {
            mobForType = this.mobsForBioms[biom];
        }
        else
        {
            mobForType = new List<MobInfo>();
        }

        return mobForType;
    }

    /// <summary>
    /// Returns null for unknown names.
    /// </summary>
    public MobInfo GetInfoByName(string name)
    {
        if (this.nameToInfo.ContainsKey(name))
        {
            return this.nameToInfo[name];
        }
        else
        {
            return null;
        }
    }
}
