/*
 * Shows held items in pages of 24, laid out six across and four down, with cassettes sorted after
 * everything else. Open resets to the first page, restores missing tome pages and arranges the
 * icons, then queues a scripted turn and reach-in-pants animation before sliding the window in;
 * Close slides it out of view. Next and Prev wrap around the page count, and all layout state is
 * static.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InventoryWindow : MonoBehaviour, IHandleEvents {
  public static bool IsOpen = false;

  static int page;

  static Transform window, container, suspenders;
  static GameObject prevButton, nextButton;

  void Awake() {
    window = transform;

    container  = window.FindChild("Item Container");
    suspenders = window.FindChild("Suspenders Overlay");

    prevButton = window.FindChild("Prev Page Button").gameObject;
    nextButton = window.FindChild("Next Page Button").gameObject;
  }

  public EventResponse HandleEvent(string type, string action) {
    if (type == "Close") {
      Close();
    }
    else if (type == "Next") {
      Next();
    }
    else if (type == "Prev") {
      Prev();
    }
    else
      return EventResponse.Unhandled;

    return EventResponse.Handled;
  }

  void Next() {
    // Integer division gives the last page index: 24 items give 0, 25 give 1, and an empty
    // inventory also gives 0.
    var maxPage = (Inventory.Contents.Count - 1) / 24;

    page += 1;

    if (page > maxPage)
      page = 0;

    Arrange();
  }

  void Prev() {
    var maxPage = (Inventory.Contents.Count - 1) / 24;

    page -= 1;

    if (page < 0)
      page = maxPage;

    Arrange();
  }

  static void Arrange() {
    foreach (Transform child in container) {
      // Every icon is parked off-screen first, so only the ones placed below stay visible.
      child.localPosition = new Vector3(-1000, -1000, -100);
    }

    var items = Inventory.Contents.Where(n => !n.Contains("Cassette")).ToList();
    items.AddRange(Inventory.Contents.Where(n => n.Contains("Cassette")));

    prevButton.SetActive(items.Count > 24);
    nextButton.SetActive(items.Count > 24);

    int currentX = 0;
    int currentY = 0;
    for (int i = page * 24; i < items.Count; i++) {
      var name = items[i];

      if (string.IsNullOrEmpty(name) || !Inventory.Has(name))
        continue;

      var item = container.FindChild(name);

      if (item == null)
        throw new Exception("Inventory Container doesn't contain an object named " + name);

      // Column and row step 32 units from (-80, 56); the eighth item on a page sits at column 1,
      // row 1, giving (-48, 24).
      item.localPosition = new Vector3(-80 + (currentX * 32), 56 - (currentY * 32), -1);

      currentX += 1;

      if (currentX >= 6) {
        currentX = 0;
        currentY += 1;

        // Stops once 24 icons, four full rows, are placed.
        if (currentY >= 4)
          break;
      }
    }
  }

  static void AddMissingPages() {
    // Each tome page the player owns but hasn't placed is put back, without the collect animation,
    // if it's missing from the inventory.
    if (Flags.DropsyHasTomePage1 && !Flags.TomePage1Placed && !Inventory.Contents.Contains("Tome Page 1"))
      Inventory.Add("Tome Page 1", false);
    if (Flags.DropsyHasTomePage2 && !Flags.TomePage2Placed && !Inventory.Contents.Contains("Tome Page 2"))
      Inventory.Add("Tome Page 2", false);
    if (Flags.DropsyHasTomePage3 && !Flags.TomePage3Placed && !Inventory.Contents.Contains("Tome Page 3"))
      Inventory.Add("Tome Page 3", false);
    if (Flags.DropsyHasTomePage4 && !Flags.TomePage4Placed && !Inventory.Contents.Contains("Tome Page 4"))
      Inventory.Add("Tome Page 4", false);
    if (Flags.DropsyHasTomePage5 && !Flags.TomePage5Placed && !Inventory.Contents.Contains("Tome Page 5"))
      Inventory.Add("Tome Page 5", false);
    if (Flags.DropsyHasTomePage6 && !Flags.TomePage6Placed && !Inventory.Contents.Contains("Tome Page 6"))
      Inventory.Add("Tome Page 6", false);
  }

  public static void Close() {
    IsOpen = false;
    window.localPosition = new Vector3(-640, 0, window.localPosition.z);
  }

  public static void Open() {
    page = 0;
    AddMissingPages();
    Arrange();
    Player.Dropsy.walker.Stop();
    Director.Enqueue(
      Player.Dropsy.walker.ScriptTurnTo(Directions.Down),
      Player.Dropsy.IsWearingBirdMask ? null :
      Player.Dropsy.manager.ScriptedPlayCustom("ReachInPants"),
      ScriptEvent.Do(() => {
        FileWindow.Close();
        OptionsWindow.Close();
        SleepClockWindow.Close();

        IsOpen = true;
        suspenders.GetComponent<AnimationController>().Restart();
        window.localPosition = new Vector3(0, 0, window.localPosition.z);
      }),
      0.01f
    );
  }
}
