// Stand-in for UnityEngine.Time: a simulated clock advanced by Engine.Step, never the wall clock.
namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;

        internal static double timeD;
        internal static double realtimeD;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get { return (float)timeD; } }
        public static float unscaledTime { get { return (float)realtimeD; } }
        public static float realtimeSinceStartup { get { return (float)realtimeD; } }
        /// <summary>
        /// Returns the total scaled time and is never reset on a scene load, unlike Unity, which
        /// restarts it from zero.
        /// </summary>
        public static float timeSinceLevelLoad { get { return (float)timeD; } }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float smoothDeltaTime { get { return deltaTime; } }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0 ? 0 : value; }
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * scale;
            realtimeD += dt;
            timeD += deltaTime;
        }

        internal static void Reset()
        {
            scale = 1f;
            timeD = 0;
            realtimeD = 0;
            deltaTime = 0;
            unscaledDeltaTime = 0;
            frameCount = 0;
        }
    }
}
