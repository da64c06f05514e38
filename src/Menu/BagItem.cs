/*
 * Fills an inventory slot's icon and name, and optionally a count, either from a sprite and
 * strings or from an ItemEntry.
 */
using UnityEngine;
using UnityEngine.UI;
using Equipment;

namespace Menu
{
	public class BagItem : MonoBehaviour
	{
		public Image icon;
		public Text itemName, count;



		public void Init(Sprite image, string text)
		{
			this.icon.sprite = image;
			this.icon.preserveAspect = true;
			this.itemName.text = text;
		}

		/// <summary>
		/// This overload writes count without a null check, unlike the ItemEntry one, so count must
		/// be assigned.
		/// </summary>
		public void Init(Sprite image, string nameText, string countText)
		{
			this.icon.sprite = image;
			this.icon.preserveAspect = true;
			this.itemName.text = nameText;
			this.count.text = countText;
		}

		public void Init(ItemEntry entry)
		{
			this.icon.sprite = entry.item.GetImageRep();
			this.itemName.text = entry.item.GetName();

			if (this.count != null)
			{
				this.count.text = entry.count.ToString();
			}

			icon.preserveAspect = true;
		}
	}
}
