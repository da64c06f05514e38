/*
 * Structure that passes biome recolouring and level-of-detail changes on to child components,
 * which hold the meshes and materials. Both child arrays are fetched lazily and cached. LoadLod
 * first changes the mesh on each LodMeshChanger, then DecideMaterial, if ShouldRecolor allows it,
 * sends the biome's structure material to each BiomMaterialReceiver at the end of the frame.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ComplexStructure : BasicStructure
{
    BiomMaterialReceiver[] _slaveArrayMaterial;
    LodMeshChanger[] _slaveArrayLod;
    public BiomMaterialReceiver[] slaveArrayMaterial
    {
        get
        {
            // An empty result is not kept as final: while no receiver exists the children are
            // searched again on every access, so children added later are picked up.
            if (_slaveArrayMaterial == null || _slaveArrayMaterial.Length == 0)
            {
                _slaveArrayMaterial = GetComponentsInChildren<BiomMaterialReceiver>();
            }
            return _slaveArrayMaterial;
        }
    }
    public LodMeshChanger[] slaveArrayLod
    {
        get
        {
            if (_slaveArrayLod == null || _slaveArrayLod.Length == 0)
            {
                _slaveArrayLod = GetComponentsInChildren<LodMeshChanger>();
            }
            return _slaveArrayLod;
        }
    }

    protected override void DecideMaterial()
    {
        if (!ShouldRecolor()) return;
        Material mat = WorldSupervisor.instance.biomMaterials.GetStructureMaterial(runtimeData.biom);
        StartCoroutine(ChangeMaterial(mat));
    }

    IEnumerator ChangeMaterial(Material mat)
    {
        yield return new WaitForEndOfFrame();
        Array.ForEach(slaveArrayMaterial, (BiomMaterialReceiver slaveMat) => {
            slaveMat.ReceiveMaterial(mat);
        });
    }

    public override void LoadLod(int lod)
    {
        Array.ForEach(slaveArrayLod, (LodMeshChanger lodChange) => {
            lodChange.ChangeLod(lod);
        });
        DecideMaterial();
    }
}
