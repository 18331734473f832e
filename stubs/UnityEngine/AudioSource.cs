// Stand-in for Unity's UnityEngine.AudioSource (keeps time, makes no sound).
namespace UnityEngine
{
    /// <summary>
    /// Plays audio clips. Reports playing from Play or PlayOneShot until Stop or until the clip's
    /// length has passed by Time.time; a looping clip plays until stopped.
    /// </summary>
    public class AudioSource : Behaviour
    {
        private bool playing;
        private float playEnd;
        private float oneShotEnd = float.NegativeInfinity;

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public float volume { get; set; } = 1f;

        public bool isPlaying
        {
            get
            {
                if (Time.time < oneShotEnd)
                {
                    return true;
                }
                if (!playing || clip == null)
                {
                    return false;
                }
                return loop || Time.time < playEnd;
            }
        }

        /// <summary>
        /// Plays clip from its start.
        /// </summary>
        public void Play()
        {
            playing = true;
            playEnd = Time.time + (clip == null ? 0f : clip.length);
        }

        /// <summary>
        /// Plays a clip once alongside whatever is playing.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null)
            {
                oneShotEnd = System.Math.Max(oneShotEnd, Time.time + clip.length);
            }
        }

        /// <summary>
        /// Stops the clip and any one-shots.
        /// </summary>
        public void Stop()
        {
            playing = false;
            oneShotEnd = float.NegativeInfinity;
        }
    }
}
