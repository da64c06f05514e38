/*
 * Applies a material it is given to the MeshRenderer on the same object, looking the renderer up
 * lazily and doing nothing if there is none.
 */
using UnityEngine;

public class BiomMaterialReceiver : MonoBehaviour
{
    MeshRenderer _meshRenderer;
    public MeshRenderer meshRenderer
    {
        get
        {
            if (_meshRenderer == null)
                _meshRenderer = GetComponent<MeshRenderer>();
            return _meshRenderer;
        }
    }

    public void ReceiveMaterial(Material mat)
    {
        if (meshRenderer != null)
            meshRenderer.material = mat;
    }
}
