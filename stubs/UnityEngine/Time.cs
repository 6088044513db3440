// Stand-in for UnityEngine.Time: the clock that EngineLoop advances.
namespace UnityEngine
{
    public static class Time
    {
        internal static float frameDeltaTime = EngineLoop.FrameTime;
        internal static bool inFixedStep;

        /// <summary>The frame's scaled time step; inside FixedUpdate it is fixedDeltaTime, as in Unity.</summary>
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDeltaTime;

        public static float fixedDeltaTime => EngineLoop.FixedStep;

        public static float time => (float)EngineLoop.time;

        public static int frameCount { get; internal set; }

        public static float timeScale { get; set; } = 1f;
    }
}
