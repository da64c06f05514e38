/*
 * Asset holding the list of MobInfo kinds available to the world.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Mobs
{
    [CreateAssetMenuAttribute(fileName = "MobList", menuName = "World/MobList", order = 3)]
    public class MobInfoList : ScriptableObject
    {
        public List<MobInfo> possibleMobs;
    }
}
