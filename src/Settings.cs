/*
 * Keeps the player's options in static properties and applies a window size that is a whole
 * multiple of a 320 by 180 picture. SetDefaults turns music and sound on, the other options off,
 * and asks for full screen. SetScreen derives the scales from the desktop resolution and, when the
 * fullscreen mode changes while a character exists, defers the resize through a coroutine on that
 * character.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Settings
{
    public enum ScreenSizes
    {
        Small,
        Medium,
        Full
    }

    public static bool Sound { get; set; }
    public static bool Music { get; set; }
    public static bool Clownshoes { get; set; }
    public static bool ShowHovers { get; set; }
    public static ScreenSizes ScreenSize = ScreenSizes.Full;

    public static void SetDefaults()
    {
        Music = true;
        Sound = true;
        Clownshoes = false;
        ShowHovers = false;
        SetScreen(ScreenSizes.Full);
    }

    public static void SetScreen(ScreenSizes size)
    {
        var res = Screen.currentResolution;
        int smallWidth = res.width / 3;
        int mediumWidth = smallWidth * 2;
        int smallScale = 1;
        int mediumScale = 1;
        // At 1920 wide, smallWidth 640 allows scale 2 and mediumWidth 1280 allows scale 4, so
        // Small is 640x360 and Medium 1280x720.
        for (int i = 1; i < 40; i++)
        {
            int width = i * 320;
            if (width <= smallWidth)
                smallScale = i;
            if (width <= mediumWidth)
                mediumScale = i;
        }
        // A 1280-wide desktop would get scales 1 and 2 from the loop; it is forced to 2 and 3
        // instead.
        if (res.width == 1280)
        {
            smallScale = 2;
            mediumScale = 3;
        }
        // Full ignores the scale and takes the desktop resolution. The mode check below compares
        // against the previous ScreenSize, which is updated only at the end.
        int scale = size == ScreenSizes.Medium ? mediumScale : smallScale;
        int w = size == ScreenSizes.Full ? res.width : 320 * scale;
        int h = size == ScreenSizes.Full ? res.height : 180 * scale;
        // Changing the size mode waits a couple of frames after the fullscreen switch, on
        // Player.Current; before any character exists it applies at once.
        if (size == ScreenSize)
            Screen.SetResolution(w, h, Screen.fullScreen);
        else if (Player.Current == null)
            Screen.SetResolution(w, h, size == ScreenSizes.Full);
        else
            Player.Current.StartCoroutine(ChangeResolution(w, h, size));
        ScreenSize = size;
    }

    static IEnumerator ChangeResolution(int w, int h, ScreenSizes size)
    {
        Screen.fullScreen = size == ScreenSizes.Full;
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        Screen.SetResolution(w, h, Screen.fullScreen);
    }
}
