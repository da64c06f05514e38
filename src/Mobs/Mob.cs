/*
 * MobInfo is an asset describing one kind of mob: its prefab, the biome flags it fits, a per-chunk
 * limit, spawn and grouping probabilities and movement settings, with a constructor that copies
 * every field from another info. GetRandomMobByProbability rolls one value and returns the first
 * listed mob whose spawnProbability exceeds it.
 */
using System.Collections.Generic;
using UnityEngine;
using Mobs;
using Random = UnityEngine.Random;

namespace Mobs
{
    [CreateAssetMenuAttribute(fileName = "Mob", menuName = "World/Mob", order = 2)]
    public class MobInfo : ScriptableObject
    {
        [HideInInspector] public string mobName;

        public Vector2 placePosition;

        public GameObject prefab;
        public WorldGenerator.PixelColorsProvider.PixelType biomFlags;
        public int limitPerChunk;
        [Range(0, 1.0f)] public float spawnProbability;
        [Range(0, 1.0f)] public float groupingProbability;

        public MobLogic movementLogic;
        public float moveSpeed;
        public int minimalGroupSize = 3;

        public MobInfo(MobInfo info)
        {
            this.mobName = info.mobName;
            this.placePosition = info.placePosition;
            this.prefab = info.prefab;
            this.biomFlags = info.biomFlags;
            this.limitPerChunk = info.limitPerChunk;
            this.spawnProbability = info.spawnProbability;
            this.groupingProbability = info.groupingProbability;
            this.movementLogic = info.movementLogic;
            this.moveSpeed = info.moveSpeed;
            this.minimalGroupSize = info.minimalGroupSize;
        }
    }

    public static class MobInfoExtension
    {
        public static MobInfo GetRandomMobByProbability(this List<MobInfo> list)
        {
            // The roll lies between 0 and 1, and list order decides which mob wins. With A at 0.3
            // then B at 0.8, a roll of 0.5 returns B, a roll of 0.2 returns A, and a roll of 0.9
            // returns null.
            var ranVal = 1 - Random.Range(0.0f, 1.0f);
            foreach (var info in list)
            {
                if (info.spawnProbability > ranVal)
                    return info;
            }

            return null;
        }
    }
}
