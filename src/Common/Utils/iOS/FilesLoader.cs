using System.IO;
using System.Threading.Tasks;

namespace Common.Utils.iOS
{
    /// <summary>
    /// Reads and writes the game's local JSON files; WorldPlayerPrefs.json lies in the world's
    /// folder under the data folder (WorldSupervisor.directory).
    /// </summary>
    public class FilesLoader
    {
        private static string WorldPlayerPrefsPath
        {
            get { return Path.Combine(WorldSupervisor.directory, "WorldPlayerPrefs.json"); }
        }

        /// <summary>
        /// Writes the text, at once or, with inBackground, on a worker thread.
        /// </summary>
        public void SaveWorldPlayerPrefsJSONText(string json, bool inBackground)
        {
            string path = WorldPlayerPrefsPath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            if (inBackground)
            {
                Task.Run(() => File.WriteAllText(path, json));
            }
            else
            {
                File.WriteAllText(path, json);
            }
        }

        /// <summary>
        /// The saved text, or null when nothing was saved.
        /// </summary>
        public string LoadWorldPlayerPrefsJSONText()
        {
            string path = WorldPlayerPrefsPath;
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }
    }
}
