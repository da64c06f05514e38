/*
 * Looks items up by name across the item groups and gives an item's sprite, or null when no group
 * holds that name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Equipment
{
    /// <summary>
    /// All the items of the game, found by name.
    /// </summary>
    [System.Serializable]
    public class ItemContainer
    {
        public List<ItemGroup> groups = new List<ItemGroup>();

        public Item GetItem(string itemName)
        {
            // Groups are searched in list order, so when two groups share a name, the item in the
            // earlier group wins.
            foreach (ItemGroup group in groups)
            {
                Item item = group.items.Find(i => i.itemName == itemName);
                if (item != null)
                {
                    return item;
                }
            }

            return null;
        }

        public Sprite GetResourceSprite(string itemName)
        {
            Item item = GetItem(itemName);
            return item == null ? null : item.GetImageRep();
        }
    }
}
