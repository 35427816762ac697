// Stand-in for the Unity engine: UnityEngine.Time, advanced by the frame loop of EngineHost.
namespace UnityEngine
{
    public static class Time
    {
        internal static bool s_inFixedStep;
        static float s_deltaTime;
        internal static float s_fixedTime;

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float deltaTime
        {
            get { return s_inFixedStep ? fixedDeltaTime : s_deltaTime; }
        }

        public static float smoothDeltaTime { get { return s_deltaTime; } }

        // One frame of dt seconds; a negative dt puts the clock back to 0.
        internal static void Advance(float dt)
        {
            if (dt < 0)
            {
                time = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = s_fixedTime = s_deltaTime = 0;
                frameCount = 0;
                timeScale = 1f;
                return;
            }
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            // In this stub realtimeSinceStartup grows only by each frame's dt, unlike Unity, where
            // it follows wall-clock time.
            realtimeSinceStartup += dt;
            s_deltaTime = dt * timeScale;
            time += s_deltaTime;
        }
    }
}
