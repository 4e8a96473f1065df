// Stand-in for UnityEngine.Time (engine not available here): game time advanced by EngineLoop.Step, scaled by timeScale; fixed steps for FixedUpdate.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time, s_fixedTime, s_levelLoad;
        static float s_deltaTime, s_unscaledDeltaTime, s_timeScale = 1f;
        static int s_frameCount;
        static bool s_inFixed;

        // Inside FixedUpdate, time and deltaTime are the fixed step's, as in Unity.
        public static float time { get { return (float)(s_inFixed ? s_fixedTime : s_time); } }
        public static float deltaTime { get { return s_inFixed ? fixedDeltaTime : s_deltaTime; } }
        public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
        public static float timeSinceLevelLoad { get { return (float)((s_inFixed ? s_fixedTime : s_time) - s_levelLoad); } }
        public static float timeScale { get { return s_timeScale; } set { s_timeScale = Math.Max(0f, value); } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get { return s_frameCount; } }

        internal static void BeginFrame(float dt)
        {
            s_frameCount++;
            s_unscaledDeltaTime = dt;
            s_deltaTime = dt * s_timeScale;
            s_time += s_deltaTime;
        }

        // True (and inside the step) while a fixed step of game time is due.
        internal static bool NextFixedStep()
        {
            double f = fixedDeltaTime;
            if (f <= 0 || s_fixedTime + f > s_time + 1e-7) return false;
            s_fixedTime += f;
            s_inFixed = true;
            return true;
        }

        internal static void EndFixedStep() { s_inFixed = false; }

        internal static void MarkLevelLoad() { s_levelLoad = s_time; }

        internal static void Reset()
        {
            s_time = s_fixedTime = s_levelLoad = 0;
            s_deltaTime = s_unscaledDeltaTime = 0f;
            s_timeScale = 1f;
            s_frameCount = 0;
            s_inFixed = false;
            fixedDeltaTime = 0.02f;
        }
    }
}
