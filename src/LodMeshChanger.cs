/*
 * Swaps this object's mesh among lodMeshes by LOD index. Indices past the end of the array either
 * hide the object, when hideIfNoLod is set, or reuse the last mesh. Children tagged Interior are
 * active only at LOD 0.
 */
using UnityEngine;

public class LodMeshChanger : MonoBehaviour
{
    MeshFilter _meshFilter;

    public MeshFilter meshFilter
    {
        get
        {
            if (_meshFilter == null)
            {
                _meshFilter = GetComponent<MeshFilter>();
            }
            return _meshFilter;
        }
    }

    public Mesh[] lodMeshes;

    public bool hideIfNoLod;

    public int currentLod = 0;

    public void ChangeLod(int lod)
    {
        // An object that this script hid is inactive, so the active check below is skipped for it;
        // otherwise a hidden object could never be shown again.
        bool hiddenHere = hideIfNoLod && currentLod >= lodMeshes.Length;
        if (meshFilter == null || lodMeshes.Length == 0 || (!isActiveAndEnabled && !hiddenHere)) return;
        if (currentLod == lod) return;
        EnableTaggedChildren(lod == 0);
        ChangeMeshLod(lod);
    }

    void ChangeMeshLod(int lod)
    {
        currentLod = lod;
        if (lod >= lodMeshes.Length && hideIfNoLod)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            // E.g. with three meshes, LOD 5 uses lodMeshes[2].
            meshFilter.mesh = lodMeshes[(lod >= lodMeshes.Length ? lodMeshes.Length - 1 : lod)];
        }

    }

    void EnableTaggedChildren(bool enabled)
    {
        foreach (Transform t in transform)
        {
            if (t.gameObject.CompareTag("Interior"))
            {
                t.gameObject.SetActive(enabled);
            }
        }
    }
}
