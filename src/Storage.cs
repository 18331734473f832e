/*
 * Reads and writes save data in a Save folder under the working directory: PlatformIO wraps file
 * access, and Storage turns settings and game progress into Atom trees and back. Saving copies
 * each enabled character's scene and position into GameState, packs the GameState tables,
 * inventory, clock and current player into one Atom, writes a 320 by 180 PNG screenshot, then
 * writes the .sav text. Loading replaces the GameState tables, changes scene, and queues Director
 * steps that follow the current player before clearing GameState.IsLoading. Missing files read
 * back as null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class PlatformIO
{
    /// <summary>
    /// Rebuilt from the current directory on every access, with a trailing slash so file names
    /// append directly.
    /// </summary>
    static string FileRoot
    {
        get { return Directory.GetCurrentDirectory() + "/Save/"; }
    }

    /// <summary>
    /// The relative name Save resolves against the same current directory as FileRoot, so the
    /// folder exists before any read or write below.
    /// </summary>
    public static void AssertSaveFolder()
    {
        if (!Directory.Exists("Save"))
            Directory.CreateDirectory("Save");
    }

    public static bool CheckFileExists(string name)
    {
        return File.Exists(FileRoot + name);
    }

    /// <summary>
    /// Returns null rather than an empty array when the file is absent; LoadScreenshot checks for
    /// that null.
    /// </summary>
    public static byte[] ReadBinary(string filename)
    {
        AssertSaveFolder();
        return CheckFileExists(filename)
            ? File.ReadAllBytes(FileRoot + filename)
            : null;
    }

    public static void WriteBinary(string filename, byte[] bytes)
    {
        AssertSaveFolder();
        File.WriteAllBytes(FileRoot + filename, bytes);
    }

    /// <summary>
    /// Same null-for-missing rule; ReadAtom turns that null into a null Atom instead of parsing.
    /// </summary>
    public static string ReadText(string filename)
    {
        AssertSaveFolder();
        return CheckFileExists(filename)
            ? File.ReadAllText(FileRoot + filename, System.Text.Encoding.UTF8)
            : null;
    }

    public static void WriteText(string filename, string text)
    {
        AssertSaveFolder();
        File.WriteAllText(FileRoot + filename, text, System.Text.Encoding.UTF8);
    }
}

public class Storage
{
    public static bool AutosaveExists { get { return PlatformIO.CheckFileExists("auto.sav"); } }

    public static Atom ReadAtom(string filename)
    {
        string contents = PlatformIO.ReadText(filename);
        return (contents == null) ? null : Atom.Parse(contents);
    }

    static void WriteAtom(Atom atom, string filename)
    {
        PlatformIO.WriteText(filename, atom.AsString());
    }

    /// <summary>
    /// With no settings.cfg, defaults are applied and written at once, so the next start takes the
    /// file branch.
    /// </summary>
    public static void LoadSettings()
    {
        if (!PlatformIO.CheckFileExists("settings.cfg"))
        {
            Settings.SetDefaults();
            SaveSettings();
            return;
        }
        Atom a = ReadAtom("settings.cfg");
        Settings.Music = (bool)a["Music"];
        Settings.Sound = (bool)a["Sound"];
        Settings.Clownshoes = (bool)a["Clownshoes"];
        // Falls back to an older Fullscreen key when Screensize is absent; any text other than
        // Small or Medium selects Full.
        Atom screensize = a["Screensize"] ?? a["Fullscreen"];
        Settings.SetScreen((string)screensize == "Small" ? Settings.ScreenSizes.Small : (string)screensize == "Medium" ? Settings.ScreenSizes.Medium : Settings.ScreenSizes.Full);
    }

    public static void SaveSettings()
    {
        // The screen size is stored as the enum name, which is the text LoadSettings compares
        // against.
        Atom a = new Atom(new List<Atom>()
        {
            new Atom("Music", Settings.Music),
            new Atom("Sound", Settings.Sound),
            new Atom("Clownshoes", Settings.Clownshoes),
            new Atom("Screensize", Settings.ScreenSize.ToString())
        });
        WriteAtom(a, "settings.cfg");
    }

    /// <summary>
    /// Takes the name without extension and appends .sav.
    /// </summary>
    public static void LoadState(string filename)
    {
        // IsLoading stays raised until the second queued Director step runs, after the scene
        // change and the camera follow.
        GameState.IsLoading = true;
        Hugger.Clear();
        EughhMark.Clear();
        Atom a = ReadAtom(filename + ".sav");
        // The casts assign whole new tables to GameState rather than merging into the current
        // ones.
        GameState.Flags = (Dictionary<string, bool>)a["Flags"];
        GameState.Strings = (Dictionary<string, string>)a["Strings"];
        GameState.Numbers = (Dictionary<string, int>)a["Numbers"];
        Inventory.Contents = (List<string>)a["Inventory"];
        Clock.TotalHours = (int)a["Time"];
        string newScene = (string)a["CurrentScene"];
        string bridgeToUse = (string)a["BridgePointToUse"];       
        GameState.Scenes[Players.Dropsy] = (string)a["DropsyScene"];
        GameState.Scenes[Players.Eughh] = (string)a["EughhScene"];
        GameState.Scenes[Players.Mousy] = (string)a["MousyScene"];
        GameState.Scenes[Players.Birdy] = (string)a["BirdyScene"];
        GameState.Positions[Players.Dropsy] = Util.Vector3FromString((string)a["DropsyPosition"]);
        GameState.Positions[Players.Eughh] = Util.Vector3FromString((string)a["EughhPosition"]);
        GameState.Positions[Players.Mousy] = Util.Vector3FromString((string)a["MousyPosition"]);
        GameState.Positions[Players.Birdy] = Util.Vector3FromString((string)a["BirdyPosition"]);
        // Read through Get and checked for null so saves without ClownSteps still load, leaving
        // Dropsy.ClownSteps unchanged.
        var clownSteps = a.Get("ClownSteps");
        if (clownSteps != null)
            Dropsy.ClownSteps = (int)clownSteps;
        // Placement stays blocked from before the scene change until the final queued step lowers
        // it.
        SceneBridge.BlockPlacement = true;
        SceneBridge.ChangeToScene(newScene, bridgeToUse);
        RoomProperties.DesiredPlayer = (string)(a["Current Player"]);
        Director.Enqueue(ScriptEvent.Do(
            () => CameraSystem.Follow(Player.Current.transform, true)),
            ScriptEvent.Do(() => {
                SceneBridge.BlockPlacement = false;
                GameState.IsLoading = false;
            }));
    }

    public static void Autosave()
    {
        SaveState("auto");
    }

    public static void ContinueGame()
    {
        LoadState("auto");
    }

    /// <summary>
    /// Any exception inside is logged and swallowed; the options window closes only when the
    /// screenshot and the .sav write both succeed.
    /// </summary>
    public static void SaveState(string filename)
    {
        Debug.Log("-SaveState on " + Application.loadedLevelName);
        try
        {
            Debug.Log("--Setting player states");
            // Only enabled characters are refreshed; the others keep the scene and position last
            // stored in GameState.
            if (Player.Dropsy.Enabled)
            {
                GameState.Scenes[Players.Dropsy] = Application.loadedLevelName;
                GameState.Positions[Players.Dropsy] = Player.Dropsy.transform.position;
            }
            if (Player.Eughh.Enabled)
            {
                GameState.Scenes[Players.Eughh] = Application.loadedLevelName;
                GameState.Positions[Players.Eughh] = Player.Eughh.transform.position;
            }
            if (Player.Mousy.Enabled)
            {
                GameState.Scenes[Players.Mousy] = Application.loadedLevelName;
                GameState.Positions[Players.Mousy] = Player.Mousy.transform.position;
            }
            if (Player.Birdy.Enabled)
            {
                GameState.Scenes[Players.Birdy] = Application.loadedLevelName;
                GameState.Positions[Players.Birdy] = Player.Birdy.transform.position;
            }
            Debug.Log("--Creating atom");
            // Keys must match the names LoadState reads; Date and PreviousSceneName are written
            // but not read by LoadState.
            Atom a = new Atom(new List<Atom>()
            {
                new Atom("Date", DateTime.Now.ToString()),
                new Atom("Flags", GameState.Flags),
                new Atom("Strings", GameState.Strings),
                new Atom("Numbers", GameState.Numbers),
                new Atom("Inventory", Inventory.Contents),
                new Atom("Time", Clock.TotalHours),
                new Atom("Current Player", Player.Current.name),
                new Atom("PreviousSceneName", RoomProperties.PreviousSceneName),
                new Atom("CurrentScene", Application.loadedLevelName),
                new Atom("BridgePointToUse", SceneBridge.BridgePointToUse),
                new Atom("DropsyScene", GameState.Scenes[Players.Dropsy]),
                new Atom("EughhScene", GameState.Scenes[Players.Eughh]),
                new Atom("MousyScene", GameState.Scenes[Players.Mousy]),
                new Atom("BirdyScene", GameState.Scenes[Players.Birdy]),
                new Atom("DropsyPosition", Util.StringFromVector3(GameState.Positions[Players.Dropsy])),
                new Atom("EughhPosition", Util.StringFromVector3(GameState.Positions[Players.Eughh])),
                new Atom("MousyPosition", Util.StringFromVector3(GameState.Positions[Players.Mousy])),
                new Atom("BirdyPosition", Util.StringFromVector3(GameState.Positions[Players.Birdy])),
                new Atom("ClownSteps", Dropsy.ClownSteps)
            });
            Debug.Log("--Saving screenshot");
            // The screenshot is written first, so an exception there skips the .sav write
            // entirely.
            SaveScreenshot(filename + ".png");
            Debug.Log("--Writing atom");
            WriteAtom(a, filename + ".sav");
            OptionsWindow.Close();
        }
        catch (Exception e)
        {
            Debug.Log("-Exception while saving on " + Application.loadedLevelName);
            Debug.Log(e.Source);
            Debug.Log(e.Message);
        }
        Debug.Log("-Done SaveState on " + Application.loadedLevelName);
    }

    /// <summary>
    /// Returns null when the file is missing. The sprite uses a bottom-centre pivot at one pixel
    /// per unit, so it spans 320 by 180 units.
    /// </summary>
    public static Sprite LoadScreenshot(string filename)
    {

        byte[] bytes = PlatformIO.ReadBinary(filename);
        if (bytes == null)
            return null;

        // Create a texture with the supplied bytes
        Texture2D tex = new Texture2D(320, 180, TextureFormat.RGB24, false);
        tex.filterMode = FilterMode.Trilinear;
        tex.LoadImage(bytes);

        // Add a sprite with this texture
        return Sprite.Create(tex, new Rect(0f, 0f, 320f, 180f), new Vector2(0.5f, 0f), 1f);
    }

    private static void SaveScreenshot(string filename)
    {
        // Setting view
        CameraSystem.ScreenshotClamp();
        // The game camera renders once into this offscreen target, and its own target is restored
        // right after.
        RenderTexture rt = new RenderTexture(320, 180, 24);
        Camera cam = GameObject.Find("Game Camera").GetComponent<Camera>();
        RenderTexture oldRT = cam.targetTexture;
        cam.targetTexture = rt;
        cam.Render();
        cam.targetTexture = oldRT;
        // ReadPixels copies from the active RenderTexture, so the offscreen target is made active
        // only for the read and the previous one is put back after.
        RenderTexture activeState = RenderTexture.active;
        RenderTexture.active = rt;
        Texture2D shot = new Texture2D(rt.width, rt.height);
        shot.ReadPixels(new Rect(0, 0, shot.width, shot.height), 0, 0);
        byte[] imageData = shot.EncodeToPNG();
        PlatformIO.WriteBinary(filename, imageData);
        // Both temporary textures are destroyed once the PNG bytes are written; the camera clamp
        // is undone last.
        UnityEngine.Object.Destroy(shot);
        RenderTexture.active = activeState;
        UnityEngine.Object.Destroy(rt);
        // Resetting view
        CameraSystem.ScreenshotUnclamp();
    }
}
