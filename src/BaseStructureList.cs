using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The structures (single structures and groups) the world can place.
/// </summary>
[CreateAssetMenu(fileName = "StructureList", menuName = "World/StructureList", order = 1)]
public class BaseStructureList : ScriptableObject
{
    public List<BaseStructure> items = new List<BaseStructure>();
}
