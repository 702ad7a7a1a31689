// Stand-in for the Unity engine: Screen, the window size and full-screen mode.
namespace UnityEngine
{
    /// <summary>
    /// Only two modes exist here; Unity's FullScreenMode also has ExclusiveFullScreen and
    /// MaximizedWindow.
    /// </summary>
    public enum FullScreenMode
    {
        FullScreenWindow,
        Windowed
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        private static int s_width = 1024;
        private static int s_height = 768;
        private static FullScreenMode s_mode = FullScreenMode.Windowed;
        internal static Resolution s_display = new Resolution { width = 1920, height = 1080 };

        public static int width
        {
            get { return s_width; }
        }

        public static int height
        {
            get { return s_height; }
        }

        /// <summary>The display: 1920x1080 unless the host sets another.</summary>
        public static Resolution currentResolution
        {
            get { return s_display; }
        }

        public static bool fullScreen
        {
            get { return s_mode != FullScreenMode.Windowed; }
            set { s_mode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed; }
        }

        public static FullScreenMode fullScreenMode
        {
            get { return s_mode; }
            set { s_mode = value; }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            SetResolution(width, height, fullscreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed);
        }

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            // The new size takes effect at once here; Unity applies a resolution change only when
            // the current frame ends.
            s_width = width;
            s_height = height;
            s_mode = fullscreenMode;
        }

        internal static void ResetState()
        {
            s_width = 1024;
            s_height = 768;
            s_mode = FullScreenMode.Windowed;
            s_display = new Resolution { width = 1920, height = 1080 };
        }
    }
}
