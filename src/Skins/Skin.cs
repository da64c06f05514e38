/*
 * Describes one character skin: its texture, gender, biome flags and list index, plus an opaque
 * and an alpha-blended material built from the texture. Materials are made lazily on first read
 * using the shared BRDF texture from SkinManager, or replaced together by CreateNewMaterials.
 */
using System;
using Common.Managers;
using UnityEngine;
using WorldGenerator;

namespace Skins
{
    [Serializable]
    public class Skin
    {
        public int index;
        public Texture2D texture;
        public Gender gender;

        private Material _opaqueMaterial;
        private Material _alphaMaterial;
        public PixelColorsProvider.PixelType biomFlags;


        public Skin(Texture2D texture, Gender gender = Gender.MALE)
        {
            this.texture = texture;
            this.gender = gender;
        }

        public Skin(Skin other)
        {
            texture = other.texture;
            gender = other.gender;
            // Reading the other skin's properties creates its materials if it has none yet, and
            // both skins then share the same Material objects; index and biomFlags are left at
            // their defaults.
            _opaqueMaterial = other.opaqueMaterial;
            _alphaMaterial = other.alphaMaterial;
        }

        public Material opaqueMaterial => _opaqueMaterial == null ? GetOpaqueMaterial() : _opaqueMaterial;

        public Material alphaMaterial => _alphaMaterial == null ? GetAlphaMaterial() : _alphaMaterial;

        /// <summary>
        /// The texture argument is used in place of the skin's own texture field, which is left
        /// unchanged.
        /// </summary>
        public void CreateNewMaterials(Texture texture, Texture brdf)
        {
            _opaqueMaterial = new Material(Shader.Find("Lowpoly/BRDFDiffuse"));
            _opaqueMaterial.SetTexture("_MainTex", texture);
            _opaqueMaterial.SetTexture("_BRDF", brdf);

            _alphaMaterial = new Material(Shader.Find("Lowpoly/BRDFDiffuseAlphaBlended"));
            _alphaMaterial.SetTexture("_MainTex", texture);
            _alphaMaterial.SetTexture("_BRDF", brdf);
        }

        private Material GetAlphaMaterial()
        {
            _alphaMaterial = new Material(Shader.Find("Lowpoly/BRDFDiffuseAlphaBlended"));
            _alphaMaterial.SetTexture("_MainTex", texture);
            _alphaMaterial.SetTexture("_BRDF", Manager.Get<SkinManager>().brdfTexture);
            // Returns through the property, which now finds the field set and hands it back
            // instead of building again.
            return alphaMaterial;
        }

        private Material GetOpaqueMaterial()
        {
            _opaqueMaterial = new Material(Shader.Find("Lowpoly/BRDFDiffuse"));
            _opaqueMaterial.SetTexture("_MainTex", texture);
            _opaqueMaterial.SetTexture("_BRDF", Manager.Get<SkinManager>().brdfTexture);
            return opaqueMaterial;
        }

        public enum Gender
        {
            MALE,
            FEMALE,
            TRANS
        }
    }
}
