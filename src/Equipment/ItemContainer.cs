using UnityEngine;

namespace Equipment
{
    /// <summary>
    /// All the items of the game, found by name.
    /// </summary>
    public class ItemContainer
    {
        public Item GetItem(string itemName)
        {
            throw new System.NotImplementedException();
        }

        public Sprite GetResourceSprite(string itemName)
        {
            throw new System.NotImplementedException();
        }
    }
}
