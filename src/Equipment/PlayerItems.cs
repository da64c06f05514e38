/*
 * Keeps item counts keyed by item name in a serializable dictionary and stores it as JSON in
 * PlayerPrefs under one fixed key. Init loads the saved dictionary or, when nothing is saved,
 * starts from a given pack. Adding, decreasing and buying change counts and save at once, lookups
 * treat a missing id as zero, and GetItemEntries resolves names back to Item objects through the
 * ItemManager.
 */
using System.Collections.Generic;
using UnityEngine;
using Common.Managers;
using System;

namespace Equipment
{
    [Serializable]
    public class PlayerItems
    {
        public SerializableDictionary<string, int> storage;

        public PlayerItems()
        {
            storage = new SerializableDictionary<string, int>();
        }

        /// <summary>
        /// A saved dictionary wins over startingPack, and the pack is added only when the prefs
        /// string is missing or empty. Adding the pack also saves, so the next Init loads it
        /// instead.
        /// </summary>
        public static PlayerItems Init(ItemPack startingPack)
        {
            PlayerItems result = new PlayerItems();
            var storage = Load(GetPrefsKey());

            if (storage == null)
            {
                result = new PlayerItems();
                result.AddItemPack(startingPack);
            }
            else
            {
                result.storage = storage;
            }

            return result;
        }

        public static string GetPrefsKey()
        {
            return "equipment.playerItems";
        }

        /// <summary>
        /// A missing id counts as zero instead of throwing on the indexer.
        /// </summary>
        public int ItemCount(string itemId)
        {
            if (storage.Contains(itemId))
            {
                return storage[itemId];
            }

            return 0;
        }

        public int ItemCount(Item item)
        {
            if(item == null)
            {
                return 0;
            }

            return ItemCount(item.itemName);
        }

        public void AddItemPack(ItemPack itemPack)
        {
            AddItem(itemPack.entries.ToArray());
            AddItem(itemPack.simpleEntries.ToArray());
        }

        public bool CanAffordStructure(BaseStructure structure, int count)
        {
            // The cost scales with count: a structure costing 3 of an item, built 4 times, needs
            // at least 12 in storage.
            return ItemCount(structure.structureCost.item) >= structure.structureCost.count * count;
        }

        public bool ItemExist(Item item)
        {
            return storage.Contains(item.itemName);
        }

        public void AddItem(string itemId, int count)
        {
            // Each call saves the whole dictionary, so adding a pack of n entries writes
            // PlayerPrefs n times.
            storage.GetDict().AddToValueOrCreate(itemId, count);
            Save();
        }

        public void DecreaseItem(string itemId, int howMuch)
        {
            if (storage.Contains(itemId))
            {
                var currentCount = storage[itemId];
                // Clamped at zero: holding 2 and decreasing by 5 leaves 0. An unknown id stays
                // absent, but Save still runs.
                storage[itemId] = Mathf.Max(0, currentCount - howMuch);
            }
            Save();
        }

        public void AddItem(params SimpleEntry[] entries)
        {
            foreach (var entry in entries)
            {
                AddItem(entry.item, entry.count);
            }
        }

        public void AddItem(params ItemEntry[] entries)
        {
            foreach (var entry in entries)
            {
                AddItem(entry.item.itemName, entry.count);
            }
        }

        public void BuyItem(string itemId, ItemEntry entry, int count, Action onSuccess)
        {
            // The price scales with count: an entry of 10 coins bought 3 times needs 30 coins. If
            // that is not held, nothing changes and onSuccess is not called.
            ItemEntry cost = new ItemEntry(entry.item, entry.count * count);
            if (HaveItemCount(cost))
            {
                DecreaseItem(cost);
                AddItem(itemId, count);
                if (onSuccess != null)
                {
                    onSuccess();
                }
            }
        }

        public void DecreaseItem(params ItemEntry[] entries)
        {
            foreach (var entry in entries)
            {
                // Entries without an item are skipped. Each inner DecreaseItem saves, and the loop
                // saves once more at the end.
                if(entry.item == null)
                {
                    continue;
                }
                DecreaseItem(entry.item.itemName, entry.count);
            }
            Save();
        }

        /// <summary>
        /// Returns true only when every entry with an item is present with at least entry.count. An
        /// empty array returns true.
        /// </summary>
        public bool HaveItemCount(params ItemEntry[] entries)
        {
            foreach (var entry in entries)
            {
                if (entry.item == null) continue;
                if (storage.Contains(entry.item.itemName))
                {
                    if (storage[entry.item.itemName] < entry.count)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        public List<ItemEntry> GetItemEntries()
        {
            var res = new List<ItemEntry>();
            ItemManager itemManager = Manager.Get<ItemManager>();
            foreach (var pair in storage.GetDict())
            {
                // Names the item container cannot resolve are left out of the list but stay in
                // storage.
                Item it = itemManager.itemContrainer.GetItem(pair.Key);
                if (it != null)
                {
                    res.Add(new ItemEntry(it, pair.Value));
                }
            }
            return res;
        }

        public virtual void Save()
        {
            string json = JsonUtility.ToJson(storage);
            PlayerPrefs.SetString(GetPrefsKey(), json);
        }

        public static SerializableDictionary<string, int> Load(string key)
        {
            string json = PlayerPrefs.GetString(key, string.Empty);
            // A null result here is what Init treats as a first run.
            if(string.IsNullOrEmpty(json)) return null;
            return JsonUtility.FromJson<SerializableDictionary<string, int>>(json);
        }
    }
}
