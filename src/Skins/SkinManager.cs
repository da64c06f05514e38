using Common.Managers;
using UnityEngine;

namespace Skins
{
    /// <summary>
    /// Keeps the player's skins and the lighting texture their materials share.
    /// </summary>
    public class SkinManager : Manager
    {
        /// <summary>
        /// The lighting ramp every skin material uses as _BRDF.
        /// </summary>
        public Texture brdfTexture;

        /// <summary>
        /// The skins to choose from.
        /// </summary>
        public SkinList skinList;

        /// <summary>
        /// The skin at the index, the index first wrapped into the skin count.
        /// </summary>
        public Skin GetSkinByIndex(ref int index)
        {
            int count = skinList.possibleSkins.Count;
            index = (index % count + count) % count;
            Skin skin = skinList.possibleSkins[index];
            skin.index = index;
            return skin;
        }
    }
}
