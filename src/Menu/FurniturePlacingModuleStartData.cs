/*
 * Plain data holder for a placeable object plus three independent boolean flags.
 */
using Common.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Menu
{
    public class FurniturePlacingModuleStartData
    {
        public PlaceableObject placeable;
        public bool constructionSite;
        public bool isSpawningObject;
        public bool pickedUp;
    }
}
