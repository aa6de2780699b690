// Stand-in for UnityEngine.Screen (engine): the display the game draws to. There is no window: the
// size is whatever SetResolution last set (1920 x 1080 at the start), and the values are held only.
namespace UnityEngine
{
    public sealed class Screen
    {
        private static int s_Width = 1920;
        private static int s_Height = 1080;
        private static int s_RefreshRate = 60;

        public static int width => s_Width;

        public static int height => s_Height;

        public static float dpi { get; set; } = 96f;

        public static bool fullScreen { get; set; } = true;

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static Resolution currentResolution => new Resolution { width = s_Width, height = s_Height, refreshRate = s_RefreshRate };

        /// <summary>The one resolution this display has: the current one.</summary>
        public static Resolution[] resolutions => new[] { currentResolution };

        public static void SetResolution(int width, int height, bool fullscreen)
            => SetResolution(width, height, fullscreen, 0);

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            s_Width = width;
            s_Height = height;
            if (preferredRefreshRate > 0) s_RefreshRate = preferredRefreshRate;
            fullScreen = fullscreen;
        }
    }
}
