// Stand-in for Unity's UnityEngine.Time: simulated clocks advanced by EngineLoop.Frame (headless engine for .NET; not Unity's code).
using System;

namespace UnityEngine
{
    public static class Time
    {
        private static float s_TimeScale = 1f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Fixed at one third of a second and private here, unlike Unity, where
        /// Time.maximumDeltaTime is a settable property.
        /// </summary>
        private const float maximumDeltaTime = 1f / 3f;

        public static float timeScale
        {
            get { return s_TimeScale; }
            set
            {
                if (value < 0f)
                {
                    throw new ArgumentException("Time.timeScale is out of range. Needs to be between 0 and 100.");
                }
                s_TimeScale = value;
            }
        }

        internal static void BeginFrame(float dt)
        {
            dt = Math.Max(0f, dt);
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = Math.Min(dt, maximumDeltaTime) * s_TimeScale;
        }

        internal static void EndFrame()
        {
            unscaledTime += unscaledDeltaTime;
            time += deltaTime;
        }
    }
}
