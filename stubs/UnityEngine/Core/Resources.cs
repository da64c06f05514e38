// Stand-in for UnityEngine.Resources and TextAsset: assets loaded by path (without extension) from the
// Resources folder beside the program (src/Resources is copied there). Text files (.txt, .json, .bytes, .csv,
// .xml) load as TextAsset; .png/.jpg files as Texture2D, or as a Sprite covering the whole texture. A path
// loads once and is then served from a cache until unloaded; a missing asset gives null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] data;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            data = Encoding.UTF8.GetBytes(text);
        }

        internal TextAsset(byte[] bytes)
        {
            data = bytes;
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); }
        }

        public byte[] bytes
        {
            get { return data; }
        }

        public override string ToString()
        {
            return text;
        }
    }

    /// <summary>
    /// Unity also has LoadAll and LoadAsync, which this stub lacks.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Unity also imports .html, .htm and .yaml files as TextAsset; here such files load as
        /// nothing.
        /// </summary>
        private static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml" };
        private static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg" };
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + "|" + path;
            if (cache.TryGetValue(key, out Object cached) && cached)
            {
                return cached;
            }
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('\\', '/'));
            string directory = Path.GetDirectoryName(full);
            string fileName = Path.GetFileName(full);
            if (!Directory.Exists(directory))
            {
                return null;
            }
            string[] files = Directory.GetFiles(directory, fileName + ".*");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                if (Path.GetFileNameWithoutExtension(file) != fileName)
                {
                    continue;
                }
                Object asset = LoadFile(file, systemTypeInstance);
                if (asset != null)
                {
                    asset.name = fileName;
                    cache[key] = asset;
                    return asset;
                }
            }
            return null;
        }

        private static Object LoadFile(string file, Type type)
        {
            string extension = Path.GetExtension(file).ToLowerInvariant();
            if (Array.IndexOf(TextExtensions, extension) >= 0 && type.IsAssignableFrom(typeof(TextAsset)))
            {
                return new TextAsset(File.ReadAllBytes(file));
            }
            if (Array.IndexOf(ImageExtensions, extension) < 0)
            {
                return null;
            }
            // In Unity a Sprite loads only from an image imported as a sprite, so Load<Sprite> on
            // a plain texture gives null. Here any .png or .jpg file loads as either one.
            bool texture = type.IsAssignableFrom(typeof(Texture2D));
            if (!texture && !type.IsAssignableFrom(typeof(Sprite)))
            {
                return null;
            }
            Texture2D image = new Texture2D(2, 2);
            image.LoadImage(File.ReadAllBytes(file));
            image.name = Path.GetFileNameWithoutExtension(file);
            if (texture)
            {
                return image;
            }
            return Sprite.Create(image, new Rect(0f, 0f, image.width, image.height), new Vector2(0.5f, 0.5f));
        }

        /// <summary>Drops the asset from the cache; a later Load reads it again.</summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            List<string> keys = new List<string>();
            foreach (KeyValuePair<string, Object> pair in cache)
            {
                if (ReferenceEquals(pair.Value, assetToUnload))
                {
                    keys.Add(pair.Key);
                }
            }
            foreach (string key in keys)
            {
                cache.Remove(key);
            }
        }

        /// <summary>Nothing to free: loaded assets are ordinary managed objects.</summary>
        public static void UnloadUnusedAssets()
        {
        }

        internal static void ClearCache()
        {
            cache.Clear();
        }
    }
}
