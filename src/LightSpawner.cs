/*
 * On Awake, spawns lightPrefab as a child at lightLocalPosition and gives every renderer in it the
 * assigned material, or the world config's light material when none is set.
 */
using UnityEngine;

public class LightSpawner : MonoBehaviour
{
    public GameObject lightPrefab;
    public Vector3 lightLocalPosition;
    public Material material;

    void Awake()
    {
        var spawned = Instantiate(lightPrefab);
        var meshes = spawned.GetComponentsInChildren<Renderer>();

        foreach (var renderer in meshes)
        {
            // With no WorldSupervisor present, the renderers keep their prefab materials, even
            // when material is assigned.
            if (WorldSupervisor.instance != null)
            {
                renderer.material = material == null ? WorldSupervisor.instance.worldConfig.lightMaterial : material;
            }
        }


        spawned.transform.SetParent(transform);
        spawned.transform.localPosition = lightLocalPosition;
    }
}
