/*
 * Runtime component for a generated structure. Init stores the instance data and its
 * StructureInfo, then calls LoadLod, which picks the mesh, material, visibility and colliders for
 * a level of detail. When the level exceeds the mesh array, it falls back to a billboard mesh if
 * one is assigned. Place positions, rotates and scales the object relative to an optional ground
 * marker, caches bounds, and registers resources with the sector keeper. Place depends on the
 * billboard flag set by LoadLod to choose the scale. Pickup tells the matching placing module,
 * reopens placement mode and removes the instance from its chunk's structure generator.
 */
using System;
using System.Linq;
using Structures;
using UnityEngine;

public class BasicStructure : MonoBehaviour
{
    private const string WorldAssetsMaterialName = "WorldAssets";
    private const string BillboardString = "billboard";

    #region Mesh
    public string meshName;
    public Mesh[] meshes;

    private MeshRenderer[] childMeshRenderers;
    public GameObject groundPosition;
    /// <summary>
    /// -1 means no level is loaded yet, so the first LoadLod call with any level other than -1 goes
    /// through.
    /// </summary>
    private int currentLod = -1;

    #endregion

    #region MeshRenderer

    private MeshFilter meshFilter;
    private MeshRenderer meshRenderer;

    #endregion

    [HideInInspector]
    public StructureInfo structureInfo;
    [HideInInspector]
    public StructureInstanceData runtimeData;

    private Plane? plane;

    private Collider[] colliders;
    public bool disableLodChange;
    public bool allowBiomRecolor = true;
    public Bounds bounds;
    public Material billboardMaterial;
    public Mesh billboardMesh;
    public Vector3 billboardSize;
    bool billboardIsActive = false;
    Vector3 scaleAtPlacing;

    #region  UnityCallbacks

    /// <summary>
    /// Caches the first MeshFilter and MeshRenderer on this object or its children. InitComponents
    /// later fills any that are still missing, using this object only.
    /// </summary>
    public void Awake()
    {
        meshFilter = GetComponentInChildren<MeshFilter>();
        meshRenderer = GetComponentInChildren<MeshRenderer>();
    }

    #endregion

    public virtual void Init(StructureInstanceData runtimeData, int lod)
    {
        this.runtimeData = runtimeData;
        structureInfo = runtimeData.ProvideInfo();
        // Without info, LoadLod is skipped and the object keeps the mesh it already has.
        if (structureInfo == null)
            return;

        LoadLod(lod);
    }

    public virtual void LoadLod(int lod)
    {
        // Asking again for the current level does nothing. An empty mesh array returns before
        // currentLod is updated, so a later call is not blocked.
        if (lod == currentLod)
            return;
        if (meshes.Length == 0)    
            return;
        currentLod = lod;

        // DecideMaterial reads currentLod to choose between billboard and regular material, so it
        // must run after currentLod is set.
        DecideMaterial();

        InitComponents();

        // A level counts as missing when no mesh exists for it. With three meshes, levels 3 and
        // above are missing.
        var lodDoesntExist = lod >= meshes.Length;
        // Without a billboard, structures flagged disableIfNoLod are hidden while their level is
        // missing and shown again once a real mesh exists.
        if (structureInfo.disableIfNoLod)
        {
            if (billboardMesh == null)
                gameObject.SetActive(!lodDoesntExist);
        }

        // The material and visibility above are already updated, but the mesh and colliders keep
        // their current state.
        if (disableLodChange)
            return;

        if (lodDoesntExist && billboardMesh != null)
        {
            meshFilter.mesh = billboardMesh;
            billboardIsActive = true;
        }
        else
        {
            // The index is clamped, so without a billboard a request for level 5 with three meshes
            // shows meshes[2].
            meshFilter.mesh = meshes[Mathf.Min(lod, meshes.Length - 1)];
            billboardIsActive = false;
        }
        // Colliders are enabled only at level 0 or below, so distant levels and billboards are not
        // collidable.
        EnableColliders(currentLod < 1);
    }

    protected void InitComponents()
    {
        if (meshFilter == null)
            meshFilter = GetComponent<MeshFilter>();
        if (meshRenderer == null)
            meshRenderer = GetComponent<MeshRenderer>();
    }

    protected virtual bool ShouldRecolor()
    {
        return allowBiomRecolor || WorldSupervisor.instance.ForceAssetsRecolor();
    }

    protected virtual void DecideMaterial()
    {
        if (!ShouldRecolor())
            return;
        // Uses the same billboard test as LoadLod. The billboard gets a structure-specific
        // material built from billboardMaterial, and other levels share the biome's structure
        // material.
        if (currentLod >= meshes.Length && billboardMesh != null)
        {
            meshRenderer.material = WorldSupervisor.instance.biomMaterials.GetSpecialMaterial(structureInfo.structName, billboardMaterial, runtimeData.biom);
        }
        else
        {
            meshRenderer.material = WorldSupervisor.instance.biomMaterials.GetStructureMaterial(runtimeData.biom);
        }
    }

    public Vector3 GetGroundPositionDiff()
    {
        if (groundPosition == null)
            return Vector3.zero;
        // Offset from the pivot to the ground marker in world space, or zero when no marker is
        // set.
        return groundPosition.transform.position - transform.position;
    }

    protected void EnableColliders(bool enable)
    {
        // The colliders are gathered once, on first use. Colliders added to the children
        // afterwards are not toggled.
        if (colliders == null)
            colliders = GetComponentsInChildren<Collider>();
        Array.ForEach(colliders, col => col.enabled = enable);
    }

    public virtual void Place(ChunkIndex index, Vector3 position, bool local, Plane plane, Vector3 scale)
    {
        this.plane = plane;
        scaleAtPlacing = scale;

        // The ground marker's local offset is subtracted in both branches, so the marker rather
        // than the pivot lands on the given position.
        if (groundPosition != null)
        {
            if (local)
                transform.localPosition = position - groundPosition.transform.localPosition;
            else
                transform.position = position - groundPosition.transform.localPosition;
        }
        else
        {
            if (local)
                transform.localPosition = position;
            else
                transform.position = position;
        }

        SetRotation(plane);

        if (billboardIsActive)
        {
            // A billboard uses its own base size multiplied axis by axis by the placement scale.
            // For example, billboardSize (2, 4, 1) with scale (1.5, 1.5, 1.5) gives (3, 6, 1.5).
            transform.localScale = billboardSize.MulEveryAxis(scale);
        }
        else
        {
            transform.localScale = scale;
        }

        // The center of the measured bounds is offset by the world position after rotation and
        // scale have been applied, so bounds reflects the final transform.
        bounds = Common.Utils.RenderersBounds.MaximumBounds(gameObject);
        bounds.center += transform.position;

        RegisterResource(index, position);
    }

    void RegisterResource(ChunkIndex index, Vector3 position)
    {
        // Resource structures must carry a CollectableInteractable. Its item name is registered as
        // the resource type, keyed by the position-based ID.
        if (!structureInfo.isResource)
            return;
        string type = GetComponent<CollectableInteractable>().collectable.itemName;
        WorldSupervisor.instance.sectorKeeper.RegisterResourceInDistrict(index, position, GetId(), type);
    }

    private void SetRotation(Plane plane)
    {
        // For AsPlaneNormal, the object is first tilted so that up points along the negated plane
        // normal, then turned by -yRot about the normal. Otherwise any earlier rotation is dropped
        // and the object is only turned by yRot about world up.
        var orientSpace = structureInfo.terrainEffect == TerrainEffect.AsPlaneNormal;
        if (orientSpace)
            transform.rotation = Quaternion.FromToRotation(Vector3.up, -plane.normal);
        
        Vector3 axis = orientSpace ? plane.normal : Vector3.up;
        float angle = orientSpace ? -runtimeData.yRot : runtimeData.yRot;
        transform.rotation = Quaternion.AngleAxis(angle, axis) * (orientSpace ? transform.rotation : Quaternion.identity);
    }

    public virtual string GetId()
    {
        var pos = transform.position;
        // The ID is the position rounded to four decimals, so (1.5, 2, -3) gives
        // "1.5000|2.0000|-3.0000". Two structures that round to the same spot share an ID.
        return $"{pos.x:0.0000}|{pos.y:0.0000}|{pos.z:0.0000}";
    }

    public void Pickup()
    {
        int chunkSize = WorldSupervisor.instance.worldConfig.sizeOfChunk;
        var worldPosition = transform.position;
        // The chunk is found from the current world position. The placing module is notified
        // first, placement mode is reopened next, and the instance is removed from the generator
        // last.
        ChunkIndex index = ChunkIndex.GetFromPosition(worldPosition, chunkSize);
        IngamePlaceable inGameObject = GetComponent<IngamePlaceable>();
        var module = runtimeData.ProvideInfo().GetPlacingModule();
        if (module is Menu.StructurePlacerModule) Menu.StructurePlacerModule.PickedUpStructure(runtimeData, index);
        if (module is Menu.FurniturePlacingModule) Menu.FurniturePlacingModule.PickedUpStructure(runtimeData, index);

        if (inGameObject)
        {
            // Placement is reopened as a pickup, with construction site off, keeping the placeable
            // and spawning flag of the in-game object.
            runtimeData.ProvideInfo().OnEnablePlacing(inGameObject.placeable, false, inGameObject.isSpawningObject, true);
            inGameObject.OnPickup();
        }
        else
        {
            runtimeData.ProvideInfo().OnEnablePlacing(null, false, false, true);
        }
        WorldSupervisor.instance.chunkCreator.chunkIndexToChunk[index].structureGenerator.RemoveStructure(runtimeData);
    }
}
