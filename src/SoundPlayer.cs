using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    public static SoundPlayer inst;
    public AudioSource source;
    private static Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// Follows the camera horizontally so that sounds stay centred on the view.
    /// </summary>
    void Update()
    {
        inst = this;
        transform.position = new Vector3(CameraSystem.pos.x, 0, 0);
    }

    /// <summary>
    /// A null clip is ignored quietly, unlike Play, which throws on an unknown name.
    /// </summary>
    public static void PlayClip(AudioClip clip)
    {
        float volume = 1f;

        // Quits this method if sound is currently disabled
        if (!Settings.Sound)
            return;

        if (clip != null)
            inst.source.PlayOneShot(clip, volume);
    }

    /// <summary>
    /// A disabled sound setting returns before loading, so missing names go unnoticed while sound
    /// is off.
    /// </summary>
    public static void Play(string name)
    {
        float volume = 1f;

        // Quits this method if sound is currently disabled
        if (!Settings.Sound)
            return;

        // Plays the sound by folder cache
        AudioClip clip = GetClipNamed(name);        
        if (clip != null)
            inst.source.PlayOneShot(clip, volume);
        else
            throw new Exception("Sound clip named " + name + " was not found.");
    }

    public static ScriptEvent ScriptPlay(string name)
    {
        return ScriptEvent.Do(() => Play(name));
    }

    /// <summary>
    /// Caches clips by their Resources path. Failed loads are not cached, so a missing name is
    /// retried on every call.
    /// </summary>
    public static AudioClip GetClipNamed(string name)
    {
        /* This method loads a AudioClip via a dictionary cache. As soon as the
         * key "folder/file" is requested, the file is stored in the dictionary.
         * When more than one file of the same name is called, it checks 
         * for the filename being in the cache first. */
        if (clips.ContainsKey(name))
            return clips[name];
        else
        {
            AudioClip ret = Resources.Load(name, typeof(AudioClip)) as AudioClip;
            if (ret != null)
                clips[name] = ret;
            return ret;
        }
    }

}
