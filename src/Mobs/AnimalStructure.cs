using UnityEngine;

namespace Mobs
{
    /// <summary>
    /// The structure that stands for a mob in the Mobs catalog: an invisible cube that carries
    /// the mob's prefab.
    /// </summary>
    public class AnimalStructure : BasicStructure
    {
        public GameObject mobPrefab;
    }
}
