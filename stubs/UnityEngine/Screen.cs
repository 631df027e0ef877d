// Stand-in for Unity's UnityEngine.Screen (engine not available here).
namespace UnityEngine
{
    /// <summary>A fixed portrait phone screen, 1080 x 1920 pixels.</summary>
    public static class Screen
    {
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }
}
