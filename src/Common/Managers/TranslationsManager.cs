using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Common.Managers
{
    /// <summary>
    /// Texts by key. The "download" of the translations reads a JSON object of key to text from
    /// the resource named by <see cref="translationsResource"/>; a key it lacks gives the fallback.
    /// </summary>
    public class TranslationsManager : Manager
    {
        /// <summary>
        /// The resource (under Resources/, without extension) that holds the texts.
        /// </summary>
        public string translationsResource = "Translations/en";

        /// <summary>
        /// The texts read by the last download.
        /// </summary>
        private Dictionary<string, string> texts = new Dictionary<string, string>();

        public override void Init()
        {
            StopCoroutinesAndDownload();
        }

        /// <summary>
        /// Returns the text for the key, or the fallback when there is none.
        /// </summary>
        public string GetText(string key, string fallback)
        {
            string text;
            return texts.TryGetValue(key, out text) ? text : fallback;
        }

        /// <summary>
        /// Returns the text shown when the game cannot reach its server.
        /// </summary>
        public string GetConnectionErrorText()
        {
            return GetText("error.connection", "Cannot connect to the server. Check your connection and try again.");
        }

        /// <summary>
        /// Downloads the texts again. The stand-in reads the resource at once, so there is no
        /// running download to stop.
        /// </summary>
        public void StopCoroutinesAndDownload()
        {
            TextAsset file = Resources.Load<TextAsset>(translationsResource);
            if (file == null)
            {
                Debug.Log("Translations not found: " + translationsResource);
                texts = new Dictionary<string, string>();
                return;
            }

            texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(file.text);
        }
    }
}
