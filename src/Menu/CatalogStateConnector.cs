/*
 * Builds the catalog screen in two levels. Init rebuilds the category buttons, empties the item
 * list and sets the close callback; ShowItems refills the item list with one CatalogItem per
 * structure, each calling back with its structure. Both clear their parent first, so calling
 * either again replaces the earlier entries.
 */
namespace Menu
{
    using System;
    using System.Collections.Generic;
    using Common.Managers;
    using Common.Managers.States.UI;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// The UI of the catalog: a CategoryItem per category and a CatalogItem per structure of the
    /// chosen one.
    /// </summary>
    public class CatalogStateConnector : UIConnector
    {
        public RectTransform categoriesParent;
        public RectTransform itemsParent;
        public Button closeButton;
        public CategoryItem categoryPrefab;
        public CatalogItem catalogItemPrefab;

        public void Init(IEnumerable<CatalogTypes> types, Action<CatalogTypes> onCategory, Action onClose)
        {
            Clear(categoriesParent);
            // Items of an earlier category are removed too, so the list stays empty until
            // ShowItems runs.
            Clear(itemsParent);
            foreach (CatalogTypes type in types)
            {
                CategoryItem category = Instantiate(categoryPrefab, categoriesParent);
                category.name = type.ToString();
                category.Init(type, onCategory);
            }

            // Removing listeners first keeps a repeated Init from also firing the old close
            // callback.
            closeButton.onClick.RemoveAllListeners();
            closeButton.onClick.AddListener(() => onClose());
        }

        public void ShowItems(List<BaseStructure> structures, Action<BaseStructure> onChosen)
        {
            Clear(itemsParent);
            foreach (BaseStructure structure in structures)
            {
                CatalogItem item = Instantiate(catalogItemPrefab, itemsParent);
                item.name = structure.structName;
                item.Init(structure, onChosen);
            }
        }

        private static void Clear(Transform parent)
        {
            // Destroy only takes effect at the end of the frame, so iterating the children while
            // destroying them does not disturb the loop.
            foreach (Transform child in parent)
            {
                Destroy(child.gameObject);
            }
        }
    }
}
