/*
 * Exposes inspector lists of single structures and structure groups.
 */
using System.Collections.Generic;
using UnityEngine;

public class StructureListHolder : MonoBehaviour
{
    public List<StructureInfo> structures;
    public List<StructureGroup> structuresGroup;
}
