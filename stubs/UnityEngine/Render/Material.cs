// Stand-in for UnityEngine.Material, Shader and RenderSettings: materials store the properties set on them
// by name; Shader.Find gives one Shader object per name; global shader values are stored (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        // A colour never set reads as white, the usual shader default.
        public Color GetColor(string name)
        {
            Color value;
            return colors.TryGetValue(name, out value) ? value : Color.white;
        }

        public void SetTexture(string name, Texture value)
        {
            textures[name] = value;
        }

        public Texture GetTexture(string name)
        {
            Texture value;
            return textures.TryGetValue(name, out value) ? value : null;
        }
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        private static readonly Dictionary<string, float> globalFloats = new Dictionary<string, float>();
        private static readonly Dictionary<string, Vector4> globalVectors = new Dictionary<string, Vector4>();

        private Shader()
        {
        }

        // Every shader name is known here: there are no shader assets to miss.
        public static Shader Find(string name)
        {
            Shader shader;
            if (!shaders.TryGetValue(name, out shader) || shader == null)
            {
                shader = new Shader { name = name };
                shaders[name] = shader;
            }
            return shader;
        }

        public static void SetGlobalFloat(string name, float value)
        {
            globalFloats[name] = value;
        }

        public static float GetGlobalFloat(string name)
        {
            float value;
            return globalFloats.TryGetValue(name, out value) ? value : 0f;
        }

        public static void SetGlobalVector(string name, Vector4 value)
        {
            globalVectors[name] = value;
        }

        public static Vector4 GetGlobalVector(string name)
        {
            Vector4 value;
            return globalVectors.TryGetValue(name, out value) ? value : Vector4.zero;
        }
    }

    public static class RenderSettings
    {
        // A new Unity scene uses the built-in procedural skybox material.
        private static Material skyboxMaterial;
        private static bool assigned;

        public static Material skybox
        {
            get
            {
                if (!assigned && skyboxMaterial == null)
                {
                    skyboxMaterial = new Material(Shader.Find("Skybox/Procedural")) { name = "Default-Skybox" };
                }
                return skyboxMaterial;
            }
            set { skyboxMaterial = value; assigned = true; }
        }
    }
}
