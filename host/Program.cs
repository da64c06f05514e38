// The start program: plays the part of the engine and its editor. It builds what the game's scenes would
// hold, then reads commands from standard input, one per line (see README.md).
using System;
using System.IO;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = "save";
            bool editor = false;
            bool inEditor = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length)
                {
                    data = args[++i];
                }
                else if (args[i] == "--editor")
                {
                    editor = true;
                }
                else if (args[i] == "--in-editor")
                {
                    inEditor = true;
                }
            }

            GameHost host = new GameHost(data, editor, Console.Out);
            // The game's scene played in the Unity editor: the game reads keys and the mouse instead of the stick and
            // touches, and the catalog has its Editor category.
            UnityEngine.Application.isEditor |= inEditor;
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!host.Run(line))
                {
                    break;
                }
            }
            host.Quit();
            return 0;
        }
    }
}
