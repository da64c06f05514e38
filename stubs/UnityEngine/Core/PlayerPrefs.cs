// Stand-in for UnityEngine.PlayerPrefs: int, float and string values by key, kept in the JSON file
// PlayerPrefs.json under Application.persistentDataPath. The file is read on first use and written by Save
// (EngineLoop.Quit saves too, as Unity does on quitting). A value read with the wrong type gives the default.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity also offers HasKey, DeleteKey and DeleteAll, which this stub lacks.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly object sync = new object();
        private static Dictionary<string, object> values;

        private static string FilePath
        {
            // Unity keeps these values in a platform store, such as the registry on Windows or a
            // plist on macOS, rather than in a file under persistentDataPath.
            get { return Path.Combine(Application.persistentDataPath ?? "", "PlayerPrefs.json"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (KeyValuePair<string, JToken> pair in JObject.Parse(File.ReadAllText(FilePath)))
                        {
                            switch (pair.Value.Type)
                            {
                                case JTokenType.Integer:
                                    values[pair.Key] = pair.Value.Value<int>();
                                    break;
                                case JTokenType.Float:
                                    values[pair.Key] = pair.Value.Value<float>();
                                    break;
                                default:
                                    values[pair.Key] = pair.Value.Value<string>();
                                    break;
                            }
                        }
                    }
                }
                return values;
            }
        }

        private static T Get<T>(string key, T defaultValue)
        {
            // Unity allows PlayerPrefs calls only on the main thread and throws elsewhere; this
            // stub takes a lock and accepts calls from any thread.
            lock (sync)
            {
                return Values.TryGetValue(key, out object value) && value is T typed ? typed : defaultValue;
            }
        }

        private static void Set(string key, object value)
        {
            lock (sync)
            {
                Values[key] = value;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Get(key, defaultValue);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Get(key, defaultValue);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        /// <summary>Writes every value to the file.</summary>
        public static void Save()
        {
            lock (sync)
            {
                if (values == null)
                {
                    return;
                }
                JObject json = new JObject();
                foreach (KeyValuePair<string, object> pair in values)
                {
                    json[pair.Key] = JToken.FromObject(pair.Value);
                }
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
                File.WriteAllText(FilePath, json.ToString(Formatting.Indented));
            }
        }

        /// <summary>Forgets the values read or set (unsaved ones are lost); the next use reads the file again.</summary>
        internal static void ResetCache()
        {
            lock (sync)
            {
                values = null;
            }
        }
    }
}
