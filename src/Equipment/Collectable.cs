/*
 * An item asset that can be gathered in the world. It adds a display sprite, the tool needed to
 * gather it and the biome it belongs to, and can be turned into a plain Item.
 */
using UnityEngine;
using WorldGenerator;

namespace Equipment
{
	[CreateAssetMenu(fileName = "Item", menuName = "Items/Collectable", order = 1)]
	public class Collectable : Item
	{
		public Sprite graphic;
		public PlayerTool toolToGather;
		public PixelColorsProvider.PixelType biom;
		/// <summary>
		/// Seconds the player gathers it, and seconds until it grows back once gathered.
		/// </summary>
		public float gatherTime = 1f;
		public float growTime = 60f;
		
		public void Init(string itemName, ItemTypes type, PixelColorsProvider.PixelType biom)
		{
			this.itemName = itemName;
			this.type = type;
			this.biom = biom;
		}

		/// <summary>
		/// Keeps only the name and type. Because Item.Equals compares runtime types, the result
		/// never equals the source collectable.
		/// </summary>
		public static Item ToItem(Collectable collectable)
		{
			var item = ScriptableObject.CreateInstance<Item>();
			item.Init(collectable.itemName, collectable.type);
			return item;
		}
		
		public override Sprite GetImageRep()
		{
			return graphic;
		}

		public Sprite GetToolSprite()
		{
			// Looks up the tool sprite from the live player, so it only works while
			// WorldSupervisor has an instance and a player.
			return WorldSupervisor.instance.GetPlayerScript().toolCollection.GetSpriteByType(toolToGather);
		}
	}
}
