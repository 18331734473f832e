/*
 * Sleep clock panel that remembers the bed it was opened for. On a Sleep event it has that bed
 * sleep until the chosen time of day, then closes. It opens by moving on screen, closes by moving
 * to y -1000, and opening it closes the other windows.
 */
using UnityEngine;

public class SleepClockWindow : MonoBehaviour, IHandleEvents {
  private static SleepClockWindow inst;

  public static bool IsOpen = false;

  private Bed bed;

  // Use this for initialization
  void Awake () {
    inst = this;
  }

  public EventResponse HandleEvent (string type, string action) {
    if (type == "Sleep") {
      if (action == "Dawn") {
        bed.Sleep(TimeOfDay.Dawn);
      } else if (action == "Day") {
        bed.Sleep(TimeOfDay.Day);
      } else if (action == "Dusk") {
        bed.Sleep(TimeOfDay.Dusk);
      } else if (action == "Night") {
        bed.Sleep(TimeOfDay.Night);
      }
      // An unknown Sleep action still closes the window and counts as handled.
      Close();
      return EventResponse.Handled;
    }
    return EventResponse.Unhandled;
  }

  /// <summary>
  /// Without an instance only the open state is set.
  /// </summary>
  public static void Show (Bed bed) {
    if (inst != null) inst.bed = bed;
    FileWindow.Close();
    InventoryWindow.Close();
    OptionsWindow.Close();
    CloseupWindow.Close();

    IsOpen = true;
    if (inst != null) {
      inst.transform.localPosition = new Vector3(0, 0, 0);
    }
  }

  public static void Close () {
    IsOpen = false;
    if (inst != null) {
      inst.transform.localPosition = new Vector3(0, -1000, 0);
    }
  }

  public static void CloseCheck () {
    if (IsOpen && Cursor.Hover != inst.transform && !inst.transform.IsAncestorOf(Cursor.Hover)) {
      Close();
    }
  }
}
