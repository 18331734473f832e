/*
 * Runs the game headless from a script: registers the built scenes, loads Splash, then turns each
 * input line into input state and frames, echoing it and reporting scene changes.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads the splash, as the game starts, and plays input commands, one a line, from the file named on the
/// command line or from standard input, at 60 frames a second.
/// </summary>
public static class Program
{
    static string scene;

    public static void Main(string[] args)
    {
        Scenes.RegisterAll();
        Host.LoadScene("Splash");
        ReportScene();
        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        string line;
        // Ends at end of input or once the game asks to quit; a quit command returns at once.
        while (!Host.QuitRequested && (line = input.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // Lines starting with # are echoed as they are, as comments; commands are echoed after
            // "> ".
            Console.WriteLine(words[0].StartsWith("#") ? line.Trim() : "> " + line.Trim());
            switch (words[0])
            {
                case "move":
                    Input.SetMousePosition(Number(words[1]), Number(words[2]));
                    Frame();
                    break;
                case "click":
                    Input.SetMousePosition(Number(words[1]), Number(words[2]));
                    Press(0);
                    break;
                case "rclick":
                    Press(1);
                    break;
                case "key":
                    // Key names ignore case; an unknown name throws.
                    var key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
                    Input.SetKey(key, true);
                    Frame();
                    Input.SetKey(key, false);
                    Frame();
                    break;
                case "wait":
                    // Seconds become frames rounded up, less a margin so float error adds no
                    // frame: wait 0.5 gives 30, wait 0.51 gives 31.
                    for (int i = (int)Math.Ceiling(Number(words[1]) * 60 - 0.001); i > 0; i--) Frame();
                    break;
                case "state":
                    Console.WriteLine(Scenes.State());
                    break;
                case "quit":
                    return;
                default:
                    if (!words[0].StartsWith("#")) Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
    }

    static void Press(int button)
    {
        // Down for one frame, up on the next: two frames per click.
        Input.SetMouseButton(button, true);
        Frame();
        Input.SetMouseButton(button, false);
        Frame();
    }

    /// <summary>
    /// Runs one frame of 1/60 second and tells of a newly loaded scene.
    /// </summary>
    static void Frame()
    {
        Host.Frame();
        ReportScene();
    }

    static void ReportScene()
    {
        // The field starts null, so the first call reports Splash; later calls print only when the
        // name changes.
        if (Application.loadedLevelName == scene) return;
        scene = Application.loadedLevelName;
        Console.WriteLine("(scene " + scene + " loaded)");
    }

    static float Number(string text)
    {
        // Invariant culture so "0.5" parses the same under any locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
