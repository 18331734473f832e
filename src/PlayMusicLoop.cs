/*
 * Starts looping its song on the first frame only, then does nothing more.
 */
using UnityEngine;

public class PlayMusicLoop : MonoBehaviour
{
    public AudioClip song;
    bool played;

    void Update()
    {
        if (played)
            return;
        played = true;
        MusicPlayer.LoopMusic(song);
    }
}
