/*
 * Builds one hidden template water object on first use and hands out active clones of it. Init
 * must run before the first clone, since the template is built from the mesh creator and chunk
 * settings it stores.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;

public class WaterSolution : MonoBehaviour
{
    private GameObject _waterFragment;
    public GameObject waterFragment
    {
        get
        {
            if (_waterFragment == null)
            {
                // All-zero heights give a flat resolution-by-resolution grid.
                var heights = new float[resolution, resolution];
                var colors = new Color[resolution, resolution];
                var meshInfo = meshCreator.GetStandardClassicalGridMesh(dto.sizeOfChunk, heights, colors);

               _waterFragment = new GameObject($"waterPrefab", typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider));
               _waterFragment.layer = LayerConst.GetWaterLayer();
                _waterFragment.GetComponent<MeshFilter>().mesh = meshInfo.CreateMesh();
                _waterFragment.GetComponent<MeshRenderer>().material = waterMaterial;
                // The collider spans a whole chunk in x and z and is one unit tall.
                _waterFragment.GetComponent<BoxCollider>().size = new Vector3(dto.sizeOfChunk, 1 , dto.sizeOfChunk);
                _waterFragment.transform.SetParent(transform);
                // The template stays inactive, so only clones are visible.
                _waterFragment.SetActive(false);
            }

            return _waterFragment;
        }
    }

    public int resolution;
    public Material waterMaterial;
    
    private MeshCreator meshCreator;
    private ChunkInitDTO dto;

    public void Init(MeshCreator meshCreator, ChunkInitDTO dto)
    {
        this.meshCreator = meshCreator;
        this.dto = dto;
    }

    public GameObject GetWaterFragment()
    {
        var obj = GameObject.Instantiate(waterFragment);
        obj.SetActive(true);
        return obj;
    }
}
