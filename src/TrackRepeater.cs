/*
 * Drives one AudioSource through a list of clips, moving to the next clip each time the source
 * stops and wrapping to the first after the last. Volume rises by one per second to full and, once
 * a fade is triggered, falls four times as fast to zero, where the source is stopped. Play and
 * Loop put one clip on the source directly; SetTracks swaps the list and fades out the current
 * clip when the new list lacks it.
 */
using System;
using System.Linq;
using UnityEngine;

public class TrackRepeater
{
    public AudioClip[] tracks;
    public AudioSource source;
    public float pad;

    private float padtime;
    /// <summary>
    /// Starts at -1 so the first advance selects clip 0.
    /// </summary>
    int index = -1;
    public bool FadeOut;
    bool fade;
    float vol;

    public TrackRepeater(AudioSource source)
    {
        this.source = source;
    }

    public AudioClip Current
    {
        get { return source == null ? null : source.clip; }
    }

    public void Update()
    {
        // While FadeOut is held, fade is re-armed every frame and no new clip starts, so the
        // channel stays silent.
        if (FadeOut)
            fade = true;

        if (fade)
        {
            vol -= Time.deltaTime * 4f;
            if (vol <= 0f)
            {
                vol = 0f;
                fade = false;
                source.Stop();
            }
        }
        else if (vol < 1f)
            vol += Time.deltaTime;
        else
            vol = 1f;
        source.volume = vol;

        if (!FadeOut && !source.isPlaying && tracks != null && tracks.Length > 0)
        {
            index++;
            if (index >= tracks.Length)
                index = 0;
            if (tracks.Length > index)
                source.clip = tracks[index];
            else if (tracks.Length == 0)
                source.clip = null;
            if (source.clip != null)
                source.Play();
            fade = false;
            padtime = 0f;
        }
    }

    public void Play(AudioClip clip)
    {
        source.clip = clip;
        source.loop = false;
        source.Play();
        fade = false;
    }

    public void Loop(AudioClip clip)
    {
        source.clip = clip;
        source.loop = true;
        source.Play();
        fade = false;
    }

    public void Stop()
    {
        source.clip = null;
        source.loop = false;
        source.Stop();
    }

    public void Resume()
    {
        if (source.loop)
        {
            source.Stop();
            source.loop = false;
        }
        fade = false;
    }

    public void SetTracks(AudioClip[] set)
    {
        if (set == null)
            return;

        // A set counts as the same when every clip name is in the current list and the current
        // clip is in the set; then nothing changes.
        var different = tracks == null || set.Length == 0
            || set.Any(a => !tracks.Any(b => b.name == a.name)) || !set.Contains(source.clip);
        if (!different)
            return;
        // Find current track in new set if present
        index = -1;
        // Matching by name leaves index on the current clip, so the next advance in Update plays
        // the clip after it in the new set.
        if (source.clip != null)
        {
            for (int i = 0; i < set.Length; i++)
            {
                if (set[i].name == source.clip.name)
                    index = i;
            }
        }
        // If new set is progressive, leave current track playing. Otherwise start fading out and find new track.
        if (index < 0 || set.Length == 0 || !set.Contains(source.clip))
            fade = true;
        // New set replaces old.
        tracks = set;
    }
}
