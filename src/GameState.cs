/*
 * Holds game progress in static key-value tables of booleans, strings and integers, plus a scene
 * name and position for each of the four characters, so any code can read or write them without an
 * instance. The getters return false, an empty string or zero for unknown keys, so callers need
 * the Exists methods to tell a missing key from a stored default. Clear empties only the three
 * keyed tables; Scenes and Positions keep their entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameState
{
    public static Dictionary<string, bool> Flags = new Dictionary<string, bool>();
    public static Dictionary<string, string> Strings = new Dictionary<string, string>();
    public static Dictionary<string, int> Numbers = new Dictionary<string, int>();
    public static Dictionary<Players, string> Scenes = new Dictionary<Players, string> 
    { 
        { Players.Dropsy, string.Empty },
        { Players.Eughh, string.Empty },
        { Players.Birdy, string.Empty },
        { Players.Mousy, string.Empty }
    };
    public static Dictionary<Players, Vector3> Positions = new Dictionary<Players, Vector3>
    {
        { Players.Dropsy, Vector3.zero },
        { Players.Eughh, Vector3.zero },
        { Players.Birdy, Vector3.zero },
        { Players.Mousy, Vector3.zero }
    };

    /// <summary>
    /// Raised by Storage.LoadState while a save is loading and lowered again by the last step it
    /// queues on Director.
    /// </summary>
    public static bool IsLoading;

    public static void Clear()
    {
        Flags.Clear();
        Strings.Clear();
        Numbers.Clear();
    }

    protected static void SetFlag(string name, bool value)
    {
        // Indexer assignment adds a new key or overwrites the old value, so setting the same name
        // twice is harmless.
        Flags[name] = value;
    }

    protected static bool GetFlag(string name)
    {
        return Flags.ContainsKey(name) && Flags[name];
    }

    public static bool FlagExists(string name)
    {
        return Flags.ContainsKey(name);
    }

    public static void SetString(string name, string value)
    {
        Strings[name] = value;
    }

    public static string GetString(string name)
    {
        return Strings.ContainsKey(name) ? Strings[name] : string.Empty;
    }

    public static bool StringExists(string name)
    {
        return Strings.ContainsKey(name);
    }

    public static void SetNumber(string name, int value)
    {
        Numbers[name] = value;
    }

    public static int GetNumber(string name)
    {
        return Numbers.ContainsKey(name) ? Numbers[name] : 0;
    }

    public static bool NumberExists(string name)
    {
        return Numbers.ContainsKey(name);
    }
}
