/*
 * Holds one sprite animation as serializable data: its frames, a playback rate and loop settings.
 */
using UnityEngine;

[System.Serializable]
public class AnimationStrip
{
    public string Name = "anim";
    public int FramesPerSecond = 6;
    public int LoopToFrame;
    public int MaxLoops;

    public Sprite[] Cels;



    public float FrameDuration
    {
        get
        {
            // At the default 6 frames per second this is about 0.167 seconds.
            return 1.0f / FramesPerSecond;
        }
    }
}
