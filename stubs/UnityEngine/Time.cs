// Stand-in for UnityEngine.Time (engine): frame clock, advanced by EngineLoop.Step.
namespace UnityEngine
{
    public static class Time
    {
        internal static float s_Time;
        internal static float s_DeltaTime;
        internal static float s_UnscaledTime;
        internal static float s_UnscaledDeltaTime;
        internal static float s_FixedTime;
        internal static float s_FixedDeltaTime = 0.02f;
        internal static float s_TimeScale = 1f;
        internal static int s_FrameCount;
        internal static bool s_InFixedStep;

        /// <summary>Seconds of the last frame, scaled (the fixed step inside FixedUpdate).</summary>
        public static float deltaTime => s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime;

        public static float unscaledDeltaTime => s_UnscaledDeltaTime;

        /// <summary>Scaled seconds since start (the fixed time inside FixedUpdate).</summary>
        public static float time => s_InFixedStep ? s_FixedTime : s_Time;

        public static float unscaledTime => s_UnscaledTime;

        /// <summary>Unscaled seconds the frame loop has run (the loop's clock, so runs repeat exactly).</summary>
        public static float realtimeSinceStartup => s_UnscaledTime;

        public static float fixedTime => s_FixedTime;

        public static float fixedDeltaTime
        {
            get => s_FixedDeltaTime;
            set => s_FixedDeltaTime = value > 0.0001f ? value : 0.0001f;
        }

        public static float timeScale
        {
            get => s_TimeScale;
            set => s_TimeScale = value < 0f ? 0f : value;
        }

        public static int frameCount => s_FrameCount;

        internal static void ResetClock()
        {
            s_Time = s_DeltaTime = s_UnscaledTime = s_UnscaledDeltaTime = s_FixedTime = 0f;
            s_FixedDeltaTime = 0.02f;
            s_TimeScale = 1f;
            s_FrameCount = 0;
            s_InFixedStep = false;
        }
    }
}
