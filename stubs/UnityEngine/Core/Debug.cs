// Stand-in for UnityEngine.Debug: Log, LogWarning, LogError and LogException print to standard output (warnings
// and errors with a prefix); the Draw* calls only show lines in the editor's scene view and do nothing here.
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class Debug
    {
        private static string Text(object message)
        {
            if (message == null)
            {
                return "Null";
            }
            return Convert.ToString(message, CultureInfo.InvariantCulture);
        }

        public static void Log(object message)
        {
            Console.WriteLine(Text(message));
        }

        public static void LogFormat(string format, params object[] args)
        {
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, format, args));
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + Text(message));
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f)
        {
        }
    }
}
