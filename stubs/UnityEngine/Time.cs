// Stand-in for Unity's UnityEngine.Time.
namespace UnityEngine
{
    /// <summary>
    /// Frame timing. The host advances it at the start of each frame.
    /// </summary>
    public static class Time
    {
        /// <summary>
        /// Scale applied to deltaTime and time; 0 pauses.
        /// </summary>
        public static float timeScale { get; set; } = 1f;

        /// <summary>
        /// The frame's step in seconds, unscaled.
        /// </summary>
        public static float unscaledDeltaTime { get; private set; }

        /// <summary>
        /// The frame's step in seconds, times timeScale.
        /// </summary>
        public static float deltaTime { get { return unscaledDeltaTime * timeScale; } }

        /// <summary>
        /// Scaled seconds since the world was reset.
        /// </summary>
        public static float time { get; private set; }

        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            time += step * timeScale;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            unscaledDeltaTime = 0f;
            time = 0f;
        }
    }
}
