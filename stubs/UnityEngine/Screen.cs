// Stand-in for Unity's UnityEngine.Screen and UnityEngine.Resolution.
namespace UnityEngine
{
    /// <summary>
    /// A display size in pixels.
    /// </summary>
    public struct Resolution
    {
        public int width;
        public int height;
    }

    /// <summary>
    /// The game window's size and the display's. The host may set the size directly.
    /// </summary>
    public static class Screen
    {
        /// <summary>
        /// Window width in pixels.
        /// </summary>
        public static int width { get; set; } = 1920;

        /// <summary>
        /// Window height in pixels.
        /// </summary>
        public static int height { get; set; } = 1080;

        public static bool fullScreen { get; set; }

        /// <summary>
        /// The display's size; stays 1920x1080.
        /// </summary>
        public static Resolution currentResolution
        {
            get { return new Resolution { width = 1920, height = 1080 }; }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void Reset()
        {
            width = 1920;
            height = 1080;
            fullScreen = false;
        }
    }
}
