/*
 * Holds the settings for one placeable structure type and draws its random scale and rotation from
 * a supplied generator. SpawnToParent creates a single instance of the prefab under a parent, like
 * the group version but with fixed rotation and unit scale.
 */
using System;
using System.Collections.Generic;
using Rust.Grid;
using Structures;
using UnityEngine;
using WorldGenerator;

[CreateAssetMenu(fileName = "Structure", menuName = "World/Structure", order = 1)]
public class StructureInfo : BaseStructure
{
    public Vector2 placePosition;
    public GameObject prefab;
    public PixelColorsProvider.PixelType biomFlags;
    public Structures.Type type;
    public RotationMode rotationMode;
    public ScaleMode scaleMode = ScaleMode.None;
    public PlacingPlace placeMode;
    public float scaleMin;
    public float scaleMax;
    public Rect boundingBox;
    public int xRange;
    public int yRange;
    public float range;
    public bool disableIfNoLod;
    public int limitPerChunk;
    public bool isResource;

    /// <summary>
    /// Copies every field of this class plus structName and terrainEffect from the base; any new
    /// field needs a line here to be copied.
    /// </summary>
    public StructureInfo(StructureInfo info)
    {
        structName = info.structName;
        placePosition = info.placePosition;
        prefab = info.prefab;
        biomFlags = info.biomFlags;
        terrainEffect = info.terrainEffect;
        type = info.type;
        rotationMode = info.rotationMode;
        scaleMode = info.scaleMode;
        placeMode = info.placeMode;
        scaleMin = info.scaleMin;
        scaleMax = info.scaleMax;
        boundingBox = info.boundingBox;
        xRange = info.xRange;
        yRange = info.yRange;
        range = info.range;
        disableIfNoLod = info.disableIfNoLod;
        limitPerChunk = info.limitPerChunk;
        isResource = info.isResource;
    }

    public Vector3 GetScale(RandomNumbers.RandomNumbersGenerator rng)
    {
        // Only Uniform mode randomizes, using one draw for all three axes; e.g. a draw of 1.5
        // gives (1.5, 1.5, 1.5). Every other mode yields unit scale.
        if (scaleMode == ScaleMode.Uniform)
        {
            var scale = rng.Range(scaleMin, scaleMax);
            return Vector3.one * scale;
        }

        return Vector3.one;
    }

    public float GetRandomRotation(RandomNumbers.RandomNumbersGenerator rng)
    {
        switch (rotationMode)
        {
            case RotationMode.Full:
                return rng.Range(0, 360);
            case RotationMode.Fixed:
                // Draws a quarter-turn count and multiplies by 90, e.g. a draw of 2 gives 180
                // degrees.
                return rng.Range(0, 4) * 90;
            case RotationMode.None:
            default:
                // None and any unlisted mode share this branch and give no rotation.
                return 0;
        }
    }

    public bool IsBasicOrComplex()
    {
        // Without a prefab there is no component to inspect.
        if(prefab == null)
            return false;

        if(prefab.GetComponent<BasicStructure>() != null || prefab.GetComponent<BasicStructure>() != null)
            return true;

        return false;
    }

    public override List<GameObject> SpawnToParent(Transform parent, Vector3 offset)
    {
        var list = new List<GameObject>();
        var obj = Instantiate(prefab);
        var basicStructure = obj.GetComponent<BasicStructure>();
        
        obj.transform.SetParent(parent);
        // placePosition supplies x and z; the result goes through DivEveryAxis with the parent's
        // scale before offset is subtracted.
        obj.transform.localPosition = new Vector3(placePosition.x, 0f, placePosition.y).DivEveryAxis(parent.localScale) - offset;

        obj.transform.position -= basicStructure.GetGroundPositionDiff();
            
        // World rotation is reset, ignoring the parent's rotation.
        obj.transform.eulerAngles = Vector3.zero;
        obj.transform.localScale = Vector3.one.DivEveryAxis(parent.localScale);

        list.Add(obj);

        return  list;
    }
}
