/*
 * The base item asset. Identity comes from itemName and the runtime type, and the display name is
 * looked up in the translations by a key built from the type and the name.
 */
using Common.Managers;
using UnityEngine;

namespace Equipment
{
	[CreateAssetMenu(fileName = "Item", menuName = "Items/GenericItem", order = 1)]
	public class Item : ScriptableObject
	{
		public string itemName;
		public string translationKey;
		public ItemTypes type;
		public CatalogTypes connectedCategory;

		public void Init(string itemName, ItemTypes type)
		{
			this.itemName = itemName;
			this.type = type;
		}

		public virtual Sprite GetImageRep()
		{
			return null;
		}

		public string GetName()
		{
			return Manager.Get<TranslationsManager>().GetText(ConstructTranslationKey(), itemName);
		}

		/// <summary>
		/// Lowercases both parts. A name "Stone" with a type whose ToString is "Resource" gives
		/// "resource.stone".
		/// </summary>
		private string ConstructTranslationKey()
		{
			return string.Format("{0}.{1}", type.ToString().ToLower(), itemName.ToLower());
		}

		/// <summary>
		/// Only the name is compared, and only between objects of the same runtime type.
		/// Translation key, category and subclass fields are ignored.
		/// </summary>
		public override bool Equals(object other)
		{
			if (other == null || GetType() != other.GetType())
			{
				return false;
			}

			return (itemName).Equals((other as Item).itemName);
		}

		/// <summary>
		/// A non-empty name gives the name's hash, so items that Equals matches hash alike in
		/// dictionaries and sets.
		/// </summary>
		public override int GetHashCode()
		{
			if (!string.IsNullOrEmpty(itemName))
			{
				return itemName.GetHashCode();
			}

			return base.GetHashCode();
		}
	}
}
