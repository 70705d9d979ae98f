// Stand-in for Unity's Time: a clock driven by the host's frame steps, never by the wall clock.
namespace UnityEngine
{
    public static partial class Time
    {
        private static float s_FrameTime, s_FrameDelta;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        /// <summary>
        /// Stored but not used by BeginFrame, which advances by the host's dt, unlike Unity, where
        /// a non-zero value makes each frame advance time by 1/captureFramerate.
        /// </summary>
        public static int captureFramerate { get; set; }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = fixedTime = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
            captureFramerate = 0;
        }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
            time += deltaTime;
        }

        /// <summary>Inside FixedUpdate, time and deltaTime read the fixed step, as in Unity.</summary>
        internal static void BeginFixedStep()
        {
            s_FrameTime = time;
            s_FrameDelta = deltaTime;
            fixedTime += fixedDeltaTime;
            time = fixedTime;
            deltaTime = fixedDeltaTime;
        }

        internal static void EndFixedStep()
        {
            time = s_FrameTime;
            deltaTime = s_FrameDelta;
        }
    }
}
