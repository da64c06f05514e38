/*
 * Asset holding the distance thresholds that BasicStructureLod scans in order to pick a detail
 * index.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LodLevels", menuName = "World/Lods", order = 1)]
public class LodLevels : ScriptableObject
{
    public float[] lodDistances;

}
