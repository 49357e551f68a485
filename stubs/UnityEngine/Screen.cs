// Stands in for UnityEngine's Screen, Resolution and SleepTimeout: a fixed-size virtual screen.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }

    public static class Screen
    {
        private static int s_width = 1280, s_height = 720;

        public static int width => s_width;
        public static int height => s_height;
        public static float dpi => 96f;
        public static bool fullScreen { get; set; }
        public static bool showCursor { get; set; } = true;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 640, height = 360, refreshRate = 60 },
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };

        /// <summary>Changes the virtual screen size at once (never to zero).</summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The size changes at once in this stub; Unity switches resolution only after the
            // current frame has finished.
            s_width = Mathf.Max(1, width);
            s_height = Mathf.Max(1, height);
            fullScreen = fullscreen;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
