// Stand-in for UnityEngine.Application, Screen and SystemInfo: what the start program decides (editor or
// player, the data folder) and fixed device values (a 1920x1080 screen, 4096 MB of memory).
namespace UnityEngine
{
    public static class Application
    {
        /// <summary>True when the start program plays the editor; it sets this (default false, a player).</summary>
        public static bool isEditor { get; set; }

        /// <summary>Set through EngineLoop.Init.</summary>
        public static string persistentDataPath { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;

        public static int height { get; set; } = 1080;
    }

    public static class SystemInfo
    {
        public static int systemMemorySize
        {
            get { return 4096; }
        }
    }
}
