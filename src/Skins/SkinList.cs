/*
 * Holds the available skins and picks one at random, from all of them or from those tagged for a
 * biome. Start builds a lookup from each biome value to the skins whose flags share a bit with it,
 * and each pick makes sure the skin has materials and records its position in possibleSkins.
 */
using System.Collections.Generic;
using Common.Managers;
using UnityEngine;
using WorldGenerator;

namespace Skins
{
    public class SkinList : MonoBehaviour
    {
        [SerializeField]
        public List<Skin> possibleSkins;

        private Dictionary<PixelColorsProvider.PixelType, List<Skin>> _skinsForBioms =
            new Dictionary<PixelColorsProvider.PixelType, List<Skin>>();

        private void Start()
        {
            PrepareDictionaries();
        }

        private void PrepareDictionaries()
        {
            foreach (PixelColorsProvider.PixelType biom in System.Enum.GetValues(typeof(PixelColorsProvider.PixelType)))
            {
                // Every enum value gets a list; an enum value of zero never matches a skin because
                // the bitwise and is then always zero.
                _skinsForBioms.Add(biom, new List<Skin>());
            }

            for (int i = 0; i < possibleSkins.Count; i++)
            {
                foreach (PixelColorsProvider.PixelType biom in System.Enum.GetValues(typeof(PixelColorsProvider.PixelType)))
                {
                    if (ShouldAddToBiom(possibleSkins[i].biomFlags, biom))
                    {
                        _skinsForBioms[biom].Add(possibleSkins[i]);
                    }
                }
            }
        }

        private bool ShouldAddToBiom(PixelColorsProvider.PixelType flagsValue, PixelColorsProvider.PixelType enumTest)
        {
            return (flagsValue & enumTest) != 0;
        }


        public Skin GetRandomSkin()
        {
            Skin result = possibleSkins.GetRandomItem();
            // Reading opaqueMaterial already builds the material on first access, so this branch
            // runs only if that build gives null.
            if (result.opaqueMaterial == null)
            {
                result.CreateNewMaterials(result.texture, Manager.Get<SkinManager>().brdfTexture);
            }

            // The index is written into the shared Skin object itself, so every holder of that
            // skin sees it.
            result.index = possibleSkins.IndexOf(result);
            return result;
        }
        
        public Skin GetRandomSkin(PixelColorsProvider.PixelType biom)
        {
            Skin result = GetSkinsForBiom(biom).GetRandomItem();
            if (result == null)
            {
                // Falls back to any skin when the biome pick gives null; before Start has run,
                // every biome lookup returns an empty list.
                result = GetRandomSkin();
            }
            if (result.opaqueMaterial == null)
            {
                result.CreateNewMaterials(result.texture, Manager.Get<SkinManager>().brdfTexture);
            }
            result.index = possibleSkins.IndexOf(result);
            return result;
        }

        private List<Skin> GetSkinsForBiom(PixelColorsProvider.PixelType biom)
        {
            if (_skinsForBioms.ContainsKey(biom))
            {
                return _skinsForBioms[biom];
            }

            return new List<Skin>();
        }
    }
}
