/*
 * Indexes every structure and group from listHolder so world generation can fetch random choices
 * by biome, type or size class. Init must run first: InitDictionaries creates an empty list for
 * every named biome and enum combination. Each StructureInfo is then filed by type, by name, by
 * every biome its flags overlap and by biome plus type, and each group by biome and by biome plus
 * size class. Lookups read these dictionaries, returning empty lists, null or a default
 * StructureToPlace when nothing matches; in the editor the full item list is also added to the
 * catalog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Managers;
using Structures;
using UnityEngine;
using WorldGenerator;

public class StructureSupervisor : MonoBehaviour
{
    private Dictionary<WorldGenerator.PixelColorsProvider.PixelType, List<StructureToPlace>> structuresForBioms;
    private Dictionary<Structures.Type, List<StructureToPlace>> structuresByType;
    /// <summary>
    /// Keyed by GetBiomTypeIdentifier rather than a tuple, so writes and reads must use the same
    /// packing.
    /// </summary>
    private Dictionary<int, List<StructureToPlace>> structuresByBiomAndType;
    private Dictionary<string, StructureInfo> nameToInfo;

    private Dictionary<PixelColorsProvider.PixelType, List<StructureGroup>> groupsForBioms; 
    private Dictionary<int, List<StructureGroup>> groupsByBiomsAndSize;

    private List<StructureInfo> _possibleStructures;
    /// <summary>
    /// Built once on first access by keeping the items that are StructureInfo; later changes to
    /// listHolder.items are not picked up.
    /// </summary>
    public List<StructureInfo> possibleStructures
    {
        get
        {
            if (_possibleStructures == null)
            {
                _possibleStructures = new List<StructureInfo>();
                listHolder.items.ForEach(item =>
                {
                    var info = item as StructureInfo;
                    if (info != null)
                        possibleStructures.Add(info);
                });
            }
            return _possibleStructures;
        }
    }

    public BaseStructureList listHolder;

    private void InitDictionaries()
    {
        nameToInfo = new Dictionary<string, StructureInfo>();
        structuresForBioms = new Dictionary<WorldGenerator.PixelColorsProvider.PixelType, List<StructureToPlace>>();
        structuresByType = new Dictionary<Structures.Type, List<StructureToPlace>>();

        groupsForBioms = new Dictionary<PixelColorsProvider.PixelType, List<StructureGroup>>();
        groupsByBiomsAndSize = new Dictionary<int, List<StructureGroup>>();
        
        structuresByBiomAndType = new Dictionary<int, List<StructureToPlace>>();

        // Only named PixelType values become keys; a combined flag value has no list, and indexer
        // lookups with it throw.
        foreach (var pixelType in Enum.GetValues(typeof(WorldGenerator.PixelColorsProvider.PixelType)))
        {
            var converted = (WorldGenerator.PixelColorsProvider.PixelType) pixelType;
            structuresForBioms.Add(converted, new List<StructureToPlace>());
            groupsForBioms.Add(converted, new List<StructureGroup>());

            foreach (var sizeClass in Enum.GetValues(typeof(SizeClass)))
            {
                // Dictionary.Add throws if two pairs pack to the same key.
                groupsByBiomsAndSize.Add(GetBiomSizeIdentifier(converted, (SizeClass) sizeClass), new List<StructureGroup>());
            }

            foreach (var structureType in Enum.GetValues(typeof(Structures.Type)))
            {
                structuresByBiomAndType.Add(GetBiomTypeIdentifier(converted, (Structures.Type) structureType), new List<StructureToPlace>());
            }
        }

        foreach (var structureType in Enum.GetValues(typeof(Structures.Type)))
        {
            var converted = (Structures.Type) structureType;
            // Every type gets a list whether or not any biome uses it.
            structuresByType[converted] =  new List<StructureToPlace>();
        }
    }

    private int GetBiomSizeIdentifier(PixelColorsProvider.PixelType pixelType, SizeClass size)
    {
        // Packs two enum values into one int: pixel type 8 with size class 2 gives 8 + 630 = 638.
        // Keys stay distinct only while every PixelType value is below 315.
        return (int)pixelType + (int)size * 315;
    }

    private int GetBiomTypeIdentifier(PixelColorsProvider.PixelType pixelType, Structures.Type sType)
    {
        return (int) pixelType + (int) sType * 315;
    }

    public void Init()
    {
        InitDictionaries();
        // Structures are filed before groups, and nameToInfo must be filled before any
        // StructureInstanceData calls ProvideInfo.
        possibleStructures.ForEach(AddStructureToThings);
        // Items that are not groups become null through the as cast and are skipped.
        listHolder.items.ForEach(item => AddGroupToThings(item as StructureGroup));
        
        AddEditorThings();
    }

    private void AddEditorThings()
    {
        // Catalog entries are added only when running in the editor.
        if (!Application.isEditor)
            return;

        Manager.Get<CatalogManager>().AddListToCategory(CatalogTypes.Editor, listHolder.items);
    }
    
    private void AddGroupToThings(StructureGroup structureGroup)
    {
        if (structureGroup == null)
            return;

        foreach (var pixelType in Enum.GetValues(typeof(WorldGenerator.PixelColorsProvider.PixelType)))
        {
            var converted = (WorldGenerator.PixelColorsProvider.PixelType) pixelType;
            // A group is added to every named biome whose bit overlaps allowedBioms, so
            // allowedBioms of A|B puts it in both A's and B's lists.
            if (ShouldAddToBiom(structureGroup.allowedBioms, converted))
            {
                var biomSizeIdentifier = GetBiomSizeIdentifier(converted, structureGroup.sizeClass);
                groupsByBiomsAndSize[biomSizeIdentifier].Add(structureGroup);
                groupsForBioms[converted].Add(structureGroup);
            }
        }
    }

    public void AddStructureToThings(StructureInfo structure)
    {
        if (structure == null)
            return;

        // Filed by type regardless of biome, even when biomFlags matches nothing.
        structuresByType[structure.type].Add(new StructureToPlace(structure));
        // A duplicate structName replaces the earlier entry, so the last one registered wins.
        nameToInfo[structure.structName] = structure;

        foreach (var pixelType in Enum.GetValues(typeof(WorldGenerator.PixelColorsProvider.PixelType)))
        {
            var converted = (WorldGenerator.PixelColorsProvider.PixelType) pixelType;
            if (ShouldAddToBiom(structure.biomFlags, converted))
            {
                var newToPlace = new StructureToPlace(structure);
                structuresForBioms[converted].Add(newToPlace);
                structuresByBiomAndType[GetBiomTypeIdentifier(converted, structure.type)].Add(newToPlace);
            }
        }
    }

    private bool ShouldAddToBiom(PixelColorsProvider.PixelType flagsValue, PixelColorsProvider.PixelType enumTest)
    {
        // True when any bit is shared; a PixelType of zero never matches.
        return (flagsValue & enumTest) != 0;
    }

    public StructureInfo GetInfoByName(string name)
    {
        // A null name makes ContainsKey throw; unknown names return null.
        if (nameToInfo.ContainsKey(name))
            return nameToInfo[name];

        return null;
    }

    public BasicStructure GetStructureToPlace(string id)
    {
        BasicStructure str = null;

        if (nameToInfo.ContainsKey(id))
        {
            var info = nameToInfo[id];
            // Instantiates a new copy of the prefab on every call; unknown ids return null without
            // instantiating.
            str = Instantiate(info.prefab).GetComponent<BasicStructure>();
        }

        return str;
    }

    public StructureToPlace GetRandomStructure(Color color)
    {
        return GetStructuresPerBiom(color).GetRandomItem();
    }

    public StructureToPlace GetRandomStructure(PixelColorsProvider.PixelType biom)
    {
        return GetStructuresPerBiom(biom).GetRandomItem();
    }
    
    public StructureToPlace GetRandomStructure(PixelColorsProvider.PixelType biom, RandomNumbers.RandomNumbersGenerator rng)
    {
        var list = GetStructuresPerBiom(biom);
        // An empty biome yields a default StructureToPlace whose structureInfo is null, so callers
        // should check it.
        if (list == null || list.Count == 0)
            return new StructureToPlace();

        // Uses the caller's generator instead of GetRandomItem, so the choice follows that
        // generator's sequence.
        return list[rng.Range(0, list.Count)];
    }

    public StructureToPlace GetRandomStructureOfType(PixelColorsProvider.PixelType biom, Structures.Type sType, RandomNumbers.RandomNumbersGenerator rng)
    {
        var list = GetStructuresPerBiomOfType(biom, sType);
        if (list == null || list.Count == 0)
            return new StructureToPlace();

        return list[rng.Range(0, list.Count)];
    }

    public List<StructureToPlace> GetStructuresPerBiomOfType(PixelColorsProvider.PixelType biom,
        Structures.Type sType)
    {
        // Indexer lookup: a biome and type pair never created in InitDictionaries throws.
        return structuresByBiomAndType[GetBiomTypeIdentifier(biom, sType)];
    }
    
    public List<StructureToPlace> GetStructuresPerBiom(Color color)
    {
        return GetStructuresPerBiom(PixelColorsProvider.ColorToPixelType(color));
    }

    public List<StructureToPlace> GetStructuresPerBiom(PixelColorsProvider.PixelType biom)
    {
        if (structuresForBioms.ContainsKey(biom))
            return structuresForBioms[biom];

            // Unknown biomes get a fresh empty list that is not stored.
            return new List<StructureToPlace>();
    }

    public StructureGroup GetRandomGroup(PixelColorsProvider.PixelType biom, SizeClass size)
    {
        var identifier = GetBiomSizeIdentifier(biom, size);
        // The indexer throws for combinations absent from InitDictionaries; an existing but empty
        // list returns null.
        if (groupsByBiomsAndSize[identifier].Count > 0)
        {
            return (groupsByBiomsAndSize[identifier]).GetRandomItem();
        }

        return null;
    }

    public StructureGroup GetRandomGroup(Color color, SizeClass size)
    {
        return GetRandomGroup(PixelColorsProvider.ColorToPixelType(color), size);
    }
    
    public StructureGroup GetRandomGroup(Color color)
    {
        return GetGroupsPerBiom(color).GetRandomItem();
    }
    
    public StructureGroup GetRandomGroup(PixelColorsProvider.PixelType biom)
    {
        return GetGroupsPerBiom(biom).GetRandomItem();
    }
    public List<StructureGroup> GetGroupsPerBiom(Color color)
    {
        return GetGroupsPerBiom(PixelColorsProvider.ColorToPixelType(color));
    }

    public List<StructureGroup> GetGroupsPerBiom(PixelColorsProvider.PixelType biom)
    {
        // InitDictionaries gives structuresForBioms and groupsForBioms the same keys, so checking
        // one guards the other.
        if (structuresForBioms.ContainsKey(biom))
            return groupsForBioms[biom];

        return new List<StructureGroup>();
    }

    /// <summary>
    /// Pairs a structure with a placement offset; the default value has a null structureInfo and
    /// zero offset.
    /// </summary>
    public struct StructureToPlace
    {
        public StructureInfo structureInfo;
        public Vector3 offset;

        public StructureToPlace(StructureInfo structureInfo, Vector3 offset)
        {
            this.structureInfo = structureInfo;
            this.offset = offset;
        }

        public StructureToPlace(StructureInfo structureInfo)
        {
            this.structureInfo = structureInfo;
            this.offset = Vector3.zero;
        }
    }
}
