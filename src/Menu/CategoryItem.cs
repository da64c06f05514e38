/*
 * Category button that shows the category's sprite, or a debug colour when CatalogManager returns
 * none, and passes its CatalogTypes value to the click action.
 */
using UnityEngine;
using Common.Managers;
using UnityEngine.UI;

namespace Menu
{
	public class CategoryItem : MonoBehaviour
	{

		public Image image;
		public Button button;
		CatalogTypes type;

		public void Init(CatalogTypes type, System.Action<CatalogTypes> clickAction)
		{
			this.type = type;
			image.sprite = Manager.Get<CatalogManager>().GetSpriteForCategory(type);
			image.preserveAspect = true;
			image.type = Image.Type.Simple;

			// Colour is only set in this case, so an entry with a sprite keeps whatever colour the
			// Image already had.
			if (image.sprite == null)
				image.color = Manager.Get<CatalogManager>().GetDebugColor(type);

			button.onClick.AddListener(() =>
			{
				clickAction(type);
			});
		}
	}
}
