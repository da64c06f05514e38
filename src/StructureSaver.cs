using System;
using Common.Managers;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// Script only for creating predefined structures (ex. groups of structures)
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class StructureSaver : MonoBehaviour
{
    public GameObject targetToSave;
    public StructureGroup toLoad; 
}
