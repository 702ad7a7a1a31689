// Stand-in for the Unity engine: Time, read from the simulated clock the host advances.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time;
        internal static double s_unscaledTime;
        internal static double s_fixedTime;
        internal static float s_deltaTime;
        internal static float s_unscaledDeltaTime;
        internal static float s_timeScale = 1f;
        internal static float s_fixedDeltaTime = 0.02f;
        internal static int s_frameCount;
        internal static bool s_inFixedStep;

        public static float time
        {
            get { return (float)(s_inFixedStep ? s_fixedTime : s_time); }
        }

        public static float deltaTime
        {
            get { return s_inFixedStep ? s_fixedDeltaTime : s_deltaTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return s_unscaledDeltaTime; }
        }

        public static float realtimeSinceStartup
        {
            // Reads the simulated unscaled clock, so it moves only when the host advances it;
            // Unity's value is real time elapsed since startup.
            get { return (float)s_unscaledTime; }
        }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value < 0f ? 0f : value; }
        }

        internal static void ResetState()
        {
            s_time = 0;
            s_unscaledTime = 0;
            s_fixedTime = 0;
            s_deltaTime = 0f;
            s_unscaledDeltaTime = 0f;
            s_timeScale = 1f;
            s_fixedDeltaTime = 0.02f;
            s_frameCount = 0;
            s_inFixedStep = false;
        }
    }
}
