// Stands in for UnityEngine.Time: a simulated clock that steps 1/60 s of real time per frame.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameSeconds = 1f / 60f;
        static double s_time, s_levelTime, s_realtime;

        public static float timeScale = 1f;
        public static float maximumDeltaTime = 1f / 3f;
        public static float fixedDeltaTime = 0.02f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float time => (float)s_time;
        public static float timeSinceLevelLoad => (float)s_levelTime;
        public static float realtimeSinceStartup => (float)s_realtime;

        internal static void BeginFrame()
        {
            frameCount++;
            unscaledDeltaTime = FrameSeconds;
            // Each frame counts as exactly 1/60 s here, whatever real time passed; Unity measures
            // how long the previous frame actually took.
            deltaTime = Math.Min(FrameSeconds, maximumDeltaTime) * timeScale;
            s_realtime += FrameSeconds;
            s_time += deltaTime;
            s_levelTime += deltaTime;
        }

        internal static void OnLevelLoaded() { s_levelTime = 0; }
    }
}
