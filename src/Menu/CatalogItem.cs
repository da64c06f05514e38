/*
 * Catalog entry for a BaseStructure: shows its graphic, or a debug colour from CatalogManager when
 * it has none, shows how many the player owns, and passes the structure to the click action.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Managers;
using Equipment;

namespace Menu
{
	public class CatalogItem : MonoBehaviour
	{
		public Image image;
		public Button button;
		public Text numberOfItems;

		BaseStructure baseStructure;

		public void Init(BaseStructure baseStructure, System.Action<BaseStructure> clickAction)
		{
			this.baseStructure = baseStructure;
			image.sprite = baseStructure.graphic;

			// Without a sprite, the debug colour marks the entry; otherwise white resets any
			// earlier tint so the sprite shows unaltered.
			if (image.sprite == null)
				image.color = Manager.Get<CatalogManager>().GetDebugColor(baseStructure.catalogType);
			else
				image.color = Color.white;

			image.type = Image.Type.Simple;
			image.preserveAspect = true;

			button.onClick.AddListener(() =>
			{
				clickAction(baseStructure);
			});

			numberOfItems.text = Manager.Get<ItemManager>().playerItems.ItemCount(baseStructure.structName).ToString();
		}

		public void Refresh()
		{
			// Relies on Init having stored baseStructure first.
			numberOfItems.text = Manager.Get<ItemManager>().playerItems.ItemCount(baseStructure.structName).ToString();
		}

		int GetItemCount()
		{
			// Counts using a newly created Item named after the structure with type Object,
			// whereas Init and Refresh count by name.
			Item structItem = ScriptableObject.CreateInstance<Item>();
			structItem.Init(baseStructure.structName, ItemTypes.Object);


			return Manager.Get<ItemManager>().playerItems.ItemCount(structItem);
		}
	}
}
