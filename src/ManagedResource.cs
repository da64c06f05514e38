/*
 * Asset naming a resource with its icon and a multiplier applied to its earnings.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ManagedResource", menuName = "World/Building/ManagedResource", order = 1)]
public class ManagedResource : ScriptableObject
{
    public string resourceName;
    public Sprite resourceIcon;
    public float earningPowerMultiplier = 1;
}
