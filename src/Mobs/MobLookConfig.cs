/*
 * Serializable inspector settings for looking at the player: a head transform, a speed and a
 * minimum dot product.
 */
using UnityEngine;

namespace Mobs
{
    [System.Serializable]
    public class MobLookConfig
    {
        public bool looksAtPlayer;
        public Transform headTransform;
        public bool hasHead = true;
        public float lookingSpeed = 5;
        public float minDotToLook = 0.1f;
    }
}
