/*
 * Defines item-and-count entries and an ItemPack asset that holds them. ItemEntry refers to an
 * Item asset directly, and SimpleEntry names the item only by a string.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Equipment
{
	[System.Serializable]
	public class ItemEntry
	{
		public Item item;
		public int count;

		public ItemEntry(Item item, int count)
		{
			this.item = item;
			this.count = count;
		}
	}

	[System.Serializable]
	public class SimpleEntry
	{
		/// <summary>
		/// Only a string is stored here, with no link to an Item asset.
		/// </summary>
		public string item;
		public int count;

		public SimpleEntry(string item, int count)
		{
			this.item = item;
			this.count = count;
		}
	}
	
	[CreateAssetMenu(fileName = "ItemGroup", menuName = "Items/ItemPack", order = 2)]
	public class ItemPack : ScriptableObject
	{
		/// <summary>
		/// The pack keeps both forms side by side, and nothing here links the two lists.
		/// </summary>
		public List<ItemEntry> entries;
		public List<SimpleEntry> simpleEntries;
	}
}
