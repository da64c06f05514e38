// Stand-in for UnityEngine.Time: simulated time. Each EngineLoop.Frame advances it by a fixed step; timeScale
// scales deltaTime and time, not the unscaled values or realtimeSinceStartup (which follows the frames too).
namespace UnityEngine
{
    public static class Time
    {
        private static double elapsed;
        private static double elapsedUnscaled;

        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float time
        {
            get { return (float)elapsed; }
        }

        public static double timeAsDouble
        {
            get { return elapsed; }
        }

        public static float unscaledTime
        {
            get { return (float)elapsedUnscaled; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)elapsedUnscaled; }
        }

        public static float timeScale { get; set; } = 1f;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            // The step is never capped here, unlike Unity, which limits deltaTime to
            // Time.maximumDeltaTime.
            deltaTime = step * timeScale;
            elapsed += deltaTime;
            elapsedUnscaled += step;
        }

        internal static void Reset()
        {
            elapsed = 0;
            elapsedUnscaled = 0;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
