using System.Collections.Generic;

namespace Common.Managers
{
    /// <summary>
    /// Keeps the structures the building catalog offers, by category.
    /// </summary>
    public class CatalogManager : Manager
    {
        private Dictionary<CatalogTypes, List<BaseStructure>> categories = new Dictionary<CatalogTypes, List<BaseStructure>>();

        /// <summary>
        /// Adds the structures to the category, after those it already holds.
        /// </summary>
        public void AddListToCategory(CatalogTypes type, List<BaseStructure> structures)
        {
            List<BaseStructure> category;
            if (!categories.TryGetValue(type, out category))
            {
                category = new List<BaseStructure>();
                categories[type] = category;
            }
            category.AddRange(structures);
        }

        /// <summary>
        /// The tint shown for the category when it has no sprite.
        /// </summary>
        public UnityEngine.Color GetDebugColor(CatalogTypes type)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// The category's icon.
        /// </summary>
        public UnityEngine.Sprite GetSpriteForCategory(CatalogTypes type)
        {
            throw new System.NotImplementedException();
        }
    }
}
