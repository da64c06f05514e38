/*
 * An asset from the Items/ItemGroup menu that groups Item references into one list.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Equipment
{
	[CreateAssetMenu(fileName = "ItemGroup", menuName = "Items/ItemGroup", order = 2)]
	public class ItemGroup : ScriptableObject
	{
		public List<Item> items;
	}
}
