// Stand-in for Unity's Application: level loading, quitting and the frame rate setting.
namespace UnityEngine
{
    /// <summary>
    /// Level loading and the application's state.
    /// </summary>
    public static class Application
    {
        /// <summary>
        /// The name of the level last loaded with LoadLevel.
        /// </summary>
        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>
        /// True while a level load waits for the end of the frame.
        /// </summary>
        public static bool isLoadingLevel
        {
            get { return Host.LoadPending; }
        }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// At the end of the frame, destroys every root object not kept by DontDestroyOnLoad and builds the level.
        /// A level that was never registered is logged and changes nothing.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Host.QueueLoad(name, false);
        }

        /// <summary>
        /// At the end of the frame, builds the level and keeps everything else.
        /// </summary>
        public static void LoadLevelAdditive(string name)
        {
            Host.QueueLoad(name, true);
        }

        /// <summary>
        /// Asks the host to stop (Host.QuitRequested).
        /// </summary>
        public static void Quit()
        {
            Host.QuitRequested = true;
        }
    }
}
