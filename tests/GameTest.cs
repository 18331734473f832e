using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the test classes: each test starts with an empty world (Host.Reset), the game's statics
/// as at start-up with default settings, the example's scenes and prefabs registered, and a fresh
/// temporary working folder (saves go to Save/ under it), which Dispose removes.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string previousFolder;

    /// <summary>
    /// The test's working folder.
    /// </summary>
    protected readonly string Folder;

    protected GameTest()
    {
        Host.Reset();
        ResetStatics();
        Settings.SetDefaults();
        previousFolder = Directory.GetCurrentDirectory();
        Folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Folder);
        Directory.SetCurrentDirectory(Folder);
        Scenes.RegisterAll();
    }

    public void Dispose()
    {
        Host.Reset();
        Directory.SetCurrentDirectory(previousFolder);
        try
        {
            Directory.Delete(Folder, true);
        }
        catch (IOException)
        {
        }
    }

    /// <summary>
    /// The game's static fields and the values they held before the first test, collections copied.
    /// </summary>
    static List<KeyValuePair<FieldInfo, object>> startValues;

    /// <summary>
    /// Puts every static field of the game's classes back to the value it had before the first test
    /// (GameState, Inventory, Director, Player, Cursor, Clock, Achievements, the windows' instances,
    /// cached clips and sprites...); a collection gets a fresh copy of its first contents.
    /// </summary>
    static void ResetStatics()
    {
        if (startValues == null)
        {
            startValues = new List<KeyValuePair<FieldInfo, object>>();
            foreach (Type type in typeof(Player).Assembly.GetTypes())
            {
                if (type.IsDefined(typeof(CompilerGeneratedAttribute)) || type.ContainsGenericParameters) continue;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsLiteral || field.IsInitOnly) continue;
                    startValues.Add(new KeyValuePair<FieldInfo, object>(field, Copy(field.GetValue(null))));
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> start in startValues)
        {
            start.Key.SetValue(null, Copy(start.Value));
        }
    }

    static object Copy(object value)
    {
        if (value is Array) return ((Array)value).Clone();
        if (value is ICollection && value.GetType().IsGenericType) return Activator.CreateInstance(value.GetType(), value);
        return value;
    }

    /// <summary>
    /// Clicks the left button at screen pixels (origin bottom left, 1920x1080): moves there and runs
    /// a frame, presses and runs a frame, releases and runs a frame.
    /// </summary>
    protected static void Click(float x, float y)
    {
        Input.SetMousePosition(x, y);
        Host.Frame();
        Input.SetMouseButton(0, true);
        Host.Frame();
        Input.SetMouseButton(0, false);
        Host.Frame();
    }

    /// <summary>
    /// Clicks the screen pixel that the cursor maps to the world point (Scenes.ToScreen).
    /// </summary>
    protected static void ClickWorld(Vector3 world)
    {
        Vector2 screen = Scenes.ToScreen(world);
        Click(screen.x, screen.y);
    }

    /// <summary>
    /// Runs a frame, then frames until no scripted sequence holds control, no level load is pending
    /// and the current player's walker has stopped, for at most maxSeconds; returns whether that
    /// happened.
    /// </summary>
    protected static bool RunUntilIdle(float maxSeconds = 30)
    {
        Host.Frame();
        return Host.RunUntil(() => !Director.BlockControl && !Application.isLoadingLevel &&
            (Player.Current == null || Player.Current.walker.IsStopped()), maxSeconds);
    }

    /// <summary>
    /// Runs one frame and returns what it wrote to standard output (Debug.Log, exceptions).
    /// </summary>
    protected static string FrameLog()
    {
        var log = new StringWriter();
        TextWriter previous = Console.Out;
        Console.SetOut(log);
        try
        {
            Host.Frame();
        }
        finally
        {
            Console.SetOut(previous);
        }
        return log.ToString();
    }

    /// <summary>
    /// Loads a registered scene at once and runs one frame (its Start).
    /// </summary>
    protected static void Load(string scene)
    {
        Host.LoadScene(scene);
        Host.Frame();
    }
}
