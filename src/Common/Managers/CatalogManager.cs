using System.Collections.Generic;

namespace Common.Managers
{
    /// <summary>
    /// Keeps the structures the building catalog offers, by category, and the categories' looks.
    /// </summary>
    public class CatalogManager : Manager
    {
        /// <summary>
        /// Per category, in the order of CatalogTypes.
        /// </summary>
        public UnityEngine.Color[] debugColors;
        public UnityEngine.Sprite[] categorySprites;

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
        /// The categories that hold structures.
        /// </summary>
        public IEnumerable<CatalogTypes> GetCategories()
        {
            return categories.Keys;
        }

        public List<BaseStructure> GetCategory(CatalogTypes type)
        {
            return categories[type];
        }

        /// <summary>
        /// The tint shown for the category when it has no sprite.
        /// </summary>
        public UnityEngine.Color GetDebugColor(CatalogTypes type)
        {
            return debugColors[(int)type];
        }

        /// <summary>
        /// The category's icon.
        /// </summary>
        public UnityEngine.Sprite GetSpriteForCategory(CatalogTypes type)
        {
            return categorySprites[(int)type];
        }
    }
}
