/*
 * Keeps the player's items as a static map from name to held. Add and Remove flip an entry's flag,
 * and Contents lists only held names, so a removed item keeps a false entry rather than being
 * deleted.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Inventory {
  public static List<string> Contents {
    get {
      return contents.Keys.Where(k => contents[k]).ToList();
    }
    set {
      // Assigning replaces the whole map, and every listed name becomes held.
      contents.Clear();

      foreach (var key in value) {
        contents[key] = true;
      }
    }
  }

  static Dictionary<string, bool> contents = new Dictionary<string, bool>();
  static List<string> grants = new List<string>();

  public static bool Has(string name) {
    // Querying an unknown name inserts it as not held and returns false.
    if (!contents.ContainsKey(name))
      contents[name] = false;

    return contents[name];
  }

  public static void Add(string itemName, bool animated = true, Transform origin = null) {
    contents[itemName] = true;

    if (animated) {
      CollectItemAnimation.AddItem(itemName, origin);
    }

    Achievements.CheckTapeworm();
    Achievements.CheckTightPants();
  }

  public static void Remove(string name) {
    contents[name] = false;
  }

  public static void Clear() {
    contents.Clear();
  }

  public static void DebugGrant(string name) {}

  public static void DebugKeep(string name) {}

  public static void DebugRemove(string name) {}
}
