// Stand-in for UnityEngine.Screen (engine not available here): size and full-screen flag as plain state set by the host.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static bool fullScreen { get; set; }

        internal static void Reset() { width = 1280; height = 720; fullScreen = false; }
    }
}
