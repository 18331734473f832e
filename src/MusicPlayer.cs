using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    private static MusicPlayer inst;
    public AudioSource musicSource;
    public AudioSource ambience1Source;
    public AudioSource ambience2Source;
    TrackRepeater music;
    TrackRepeater ambience1;
    TrackRepeater ambience2;

    public static bool FadeOut;

    /// <summary>
    /// A copy may be placed in several scenes; because of DontDestroyOnLoad, any later copy finds
    /// the first one and destroys itself.
    /// </summary>
    void Awake()
    {
        // Check to see if there is an instance of the audio player already active
        if (FindObjectsOfType<MusicPlayer>().Length > 1)
        {
            // If there is, destroy this one
            Destroy(gameObject);
            return;
        }

        // Set this instance as the only one
        inst = this;
        // Don't destroy it as we move between scenes
        DontDestroyOnLoad(gameObject);

        // Init
        music = new TrackRepeater(musicSource) { pad = 10f };
        ambience1 = new TrackRepeater(ambience1Source);
        ambience2 = new TrackRepeater(ambience2Source);
    }

	void Update ()
    {
        // Re-asserted every frame so the static methods always reach the surviving instance.
        inst = this;

        // Kills the music if there's no music enabled
        if (!Settings.Music)
        {
            if (musicSource.isPlaying)
                musicSource.Stop();
            if (ambience1Source.isPlaying)
                ambience1Source.Stop();
            if (ambience2Source.isPlaying)
                ambience2Source.Stop();
            // Returning early skips the repeaters, so they do not restart tracks while music is
            // off.
            return;
        }

        // Set all track repeaters to FadeOut if the static variable FadeOut is set
        music.FadeOut = ambience1.FadeOut = ambience2.FadeOut = FadeOut;

        // Basic track repeaters
        music.Update();
        ambience1.Update();
        ambience2.Update();
	}

    // Plays as clip on the music channel, overriding previous clips
    public static void PlayMusic(AudioClip clip)
    {
        inst.music.Play(clip);
    }

    // Stops music
    public static void StopMusic()
    {
        inst.music.Stop();
        // Emptying the track list stops the repeater from picking the next clip on its following
        // update.
        inst.music.tracks = new AudioClip[0];
    }

    // Loops given clip continuously
    public static void LoopMusic(AudioClip clip)
    {
        inst.music.Loop(clip);
    }

    // Plays multiple tracks to respective channels, switching between each clip
    public static void PlayTracks(AudioClip[] music, AudioClip[] ambience1, AudioClip[] ambience2)
    {
        inst.music.SetTracks(music);
        inst.ambience1.SetTracks(ambience1);
        inst.ambience2.SetTracks(ambience2);
    }

    // Plays the tracks setup to all mixers by the loaded scene Tracks object
    public static void PlayRoomTracks()
    {
        // Calls a very large list by TimeOfDay to initialize the track audio mixer according to the current time.
        // Doesn't matter if Ambience and Ambience2 are null, in that case it just won't use that channel
        if (Tracks.current == null)
            return;
        inst.music.SetTracks(Tracks.current.Music);
        // Ambience follows the clock's time of day; any other value passes null, which keeps the
        // current ambience.
        inst.ambience1.SetTracks(
            Clock.CurrentTime == TimeOfDay.Dawn ? Tracks.current.Ambience1Dawn :
            Clock.CurrentTime == TimeOfDay.Day ? Tracks.current.Ambience1Day :
            Clock.CurrentTime == TimeOfDay.Dusk ? Tracks.current.Ambience1Dusk :
            Clock.CurrentTime == TimeOfDay.Night ? Tracks.current.Ambience1Night :
            null);
        inst.ambience2.SetTracks(
            Clock.CurrentTime == TimeOfDay.Dawn ? Tracks.current.Ambience2Dawn :
            Clock.CurrentTime == TimeOfDay.Day ? Tracks.current.Ambience2Day :
            Clock.CurrentTime == TimeOfDay.Dusk ? Tracks.current.Ambience2Dusk :
            Clock.CurrentTime == TimeOfDay.Night ? Tracks.current.Ambience2Night :
            null);
    }
}
