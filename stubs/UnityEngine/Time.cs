// Stand-in for Unity's UnityEngine.Time (engine not available here).
namespace UnityEngine
{
    /// <summary>
    /// One clock that the host advances by 1/60 s a frame (EngineHost.Step). Time is never scaled
    /// here, so the scaled, unscaled and real-time values agree.
    /// </summary>
    public static class Time
    {
        internal static double s_Time;

        public static float time
        {
            get { return (float)s_Time; }
        }

        public static float deltaTime
        {
            get { return EngineCore.FrameTime; }
        }

        public static float unscaledTime
        {
            get { return (float)s_Time; }
        }

        public static float unscaledDeltaTime
        {
            get { return EngineCore.FrameTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)s_Time; }
        }

        // Not called by the game; the DOTween stand-in uses it.
        public static int frameCount
        {
            get { return EngineCore.frame; }
        }
    }
}
