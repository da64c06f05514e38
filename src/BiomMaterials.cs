/*
 * Builds and caches per-biome materials and colours from inspector arrays. Awake must run before
 * any lookup. It maps each index of materials and colors to a pixel type and makes one
 * world-shader copy per biome carrying that biome's _BRDF texture. Lookups fall back to null or
 * white when a type has no entry. GetSpecialMaterial keeps a second cache keyed by structure id
 * and biome, so each pair gets one material created on first request and reused afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using WorldGenerator;

/**
 * Utility for holding various biom materials.
 */
public class BiomMaterials : MonoBehaviour 
{

	//Materials mapped to base pixel type.
	Dictionary<PixelColorsProvider.PixelType,Material> typesToWorldMaterials;
	Dictionary<PixelColorsProvider.PixelType,Material> typesBiomToMaterials;
	Dictionary<PixelColorsProvider.PixelType,Color> biomToColor;

	//Dyn materials holder. Contains materials on first level = structure id
	//and materials on second level = biom type.
	Dictionary<string,Dictionary<PixelColorsProvider.PixelType,Material>> materialByStructure;

	//Materials holders
	public Material[] materials;

	public Material animalMaterial;

	public Material oceanWaterMaterial;
	public Material lakeWaterMaterial;
	public Material riverWaterMaterial;

	public Material worldMaterial;

	public Color[] colors;



	/// <summary>
	/// colors must have at least as many entries as materials, since both are read at the same
	/// index i. The type for index i comes from PixelColorsProvider.GetPixelTypeFromEnumeration,
	/// and a later index yielding an already used type overwrites the earlier entry.
	/// </summary>
	public void Awake()
	{
		typesBiomToMaterials = new Dictionary<PixelColorsProvider.PixelType, Material>();
		typesToWorldMaterials  = new Dictionary<PixelColorsProvider.PixelType, Material>();
		materialByStructure = new Dictionary<string, Dictionary<PixelColorsProvider.PixelType, Material>>();
		biomToColor = new Dictionary<PixelColorsProvider.PixelType, Color>();


		//Map materials to base biom types
		for(int i = 0;i<materials.Length;i++)
		{
			//Get type
			PixelColorsProvider.PixelType type =
				PixelColorsProvider.GetPixelTypeFromEnumeration(i);
			//Save reference to base material
			typesBiomToMaterials[type] = materials[i];
			//Save color
			biomToColor[type] = colors[i];
			//Create new material for every biom type
			//that will have world shader and biom texture applied.
			typesToWorldMaterials[type] = new Material(worldMaterial);
			//Set biom texture on new material.
			typesToWorldMaterials[type].SetTexture("_BRDF",materials[i].GetTexture("_BRDF"));
		}
	}

	/**
	 * Returns texture for given biom type.
	 */
	Texture GetBiomTexture(PixelColorsProvider.PixelType pixelType)
	{
		//Base material was given for this type
		if(typesBiomToMaterials.ContainsKey(pixelType))
		{
			//Return its texture
			return typesBiomToMaterials[pixelType].GetTexture("_BRDF");
		}
		// Unmapped types yield null, which GetSpecialMaterial then sets as the _BRDF texture of
		// its new instance.
		return null;
	}

	public Color GetBiomColor(PixelColorsProvider.PixelType pixelType)
	{
		if(biomToColor.ContainsKey(pixelType))
		{
			return biomToColor[pixelType];
		}
		// White is returned when Awake stored no colour for this type.
		return Color.white;
	}

	/**
	 * Return material based on biom for given structure.
	 * 
	 * Dynamic materials are exclusive for each structure.
	 * E.g. house on plains will have unique material instance
	 * which is not shared with any other structure. 
	 */
	public Material GetSpecialMaterial(string structureId, Material baseMat,PixelColorsProvider.PixelType type)
	{
		//This identifier isnt yet mapped.
		//This structure is generated for first time 
		//so new materilal must be created
		if(!materialByStructure.ContainsKey(structureId))
		{
			// The inner dictionary is keyed by biome, so one structure id can own a separate
			// material per biome.
			materialByStructure[structureId] = new Dictionary<PixelColorsProvider.PixelType, Material>();
		}
		//Is mapped, BUT is not mapped for this biom
		if(!materialByStructure[structureId].ContainsKey(type))
		{
			//Create new instance based on some base material
			materialByStructure[structureId][type] = new Material(baseMat);
			//Set biom texture
			materialByStructure[structureId][type].SetTexture("_BRDF",GetBiomTexture(type));
		}
		// Repeat calls with the same id and type return the cached instance; baseMat is only read
		// on the first call, so passing a different one later changes nothing.
		return materialByStructure[structureId][type];
	}

	/**
	 * Returns shared instance of material mapped to biom type.
	 * 
	 * Shared materials are intended only for models that are part of
	 * world pieces like tree, grass, golden stone
	 */
	public Material GetStructureMaterial(PixelColorsProvider.PixelType type)
	{
		if(typesToWorldMaterials.ContainsKey(type))
		{
			// The same instance built in Awake is handed to every caller, so changing it affects
			// every model using this biome.
			if(typesToWorldMaterials[type] != null)
			{
				return typesToWorldMaterials[type];
			}
		}
		return null;
	}

	/**
	 * Returns base material.
	 */
	public Material GetBiomMaterial(PixelColorsProvider.PixelType type)
	{
		if(typesBiomToMaterials.ContainsKey(type))
		{
			if(typesBiomToMaterials[type] != null)
			{
				return typesBiomToMaterials[type];
			}
		}
		return null;
	}

}
