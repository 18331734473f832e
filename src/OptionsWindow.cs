/*
 * Options panel that shows and hides itself by moving on screen, toggles settings and saves them
 * after every event, and confirms quitting or restarting through a shared confirm window. The
 * static Show, Close and CloseCheck act through the instance stored in Update. IsOpen is the state
 * that decides where the panel sits.
 */
using UnityEngine;
using System;

public class OptionsWindow : MonoBehaviour, IHandleEvents {
  private static OptionsWindow inst;

  public static bool IsOpen = false;

  public GameObject confirmWindow;
  public GameObject quitIcon;
  public GameObject restartIcon;
  private bool confirmingRestart = false;

  // Use this for initialization
  void Awake () {
    confirmWindow.SetActive(false);
  }

  void Start () {
    transform.FindChild("Hovers").gameObject.SetActive(false);
  }

  // Update is called once per frame
  void Update () {
    // Stored each frame; Show and Close skip moving the window while this is still null.
    inst = this;

    transform.localPosition = new Vector3(0, (IsOpen ? 0 : -1000), 100);

    // Settings are copied into flags every frame so anything reading these flags sees the current
    // values.
    Flags.Set("Sound", Settings.Sound);
    Flags.Set("Music", Settings.Music);
    Flags.Set("Clownshoes", Settings.Clownshoes);
    Flags.Set("Hovers", Settings.ShowHovers);
    Flags.Set("Smallscreen", Settings.ScreenSize == Settings.ScreenSizes.Small);
    Flags.Set("Medscreen", Settings.ScreenSize == Settings.ScreenSizes.Medium);
    Flags.Set("Fullscreen", Settings.ScreenSize == Settings.ScreenSizes.Full);
  }

  public EventResponse HandleEvent (string type, string action) {
    if (type == "File") {
      FileWindow.Open();
      Close();
    } else if (type == "Quit Game") {
      ShowConfirm(false);
    } else if (type == "Restart Game") {
      ShowConfirm(true);
    } else if (type == "Confirm") {
      Confirm();
    } else if (type == "Cancel") {
      confirmWindow.SetActive(false);
    } else if (type == "Toggle Sound") {
      Settings.Sound = !Settings.Sound;
    } else if (type == "Toggle Music") {
      Settings.Music = !Settings.Music;
    } else if (type == "Toggle Clownshoes") {
      Settings.Clownshoes = !Settings.Clownshoes;
    } else if (type == "Toggle Hovers") {
      Settings.ShowHovers = !Settings.ShowHovers;
    } else if (type == "Smallscreen") {
      Settings.SetScreen(Settings.ScreenSizes.Small);
    } else if (type == "Medscreen") {
      Settings.SetScreen(Settings.ScreenSizes.Medium);
    } else if (type == "Fullscreen") {
      Settings.SetScreen(Settings.ScreenSizes.Full);
    }
    // This runs after every event, known or not, and every event reports Handled.
    Storage.SaveSettings();
    return EventResponse.Handled;
  }

  public static void Show () {
    FileWindow.Close();
    InventoryWindow.Close();
    SleepClockWindow.Close();
    CloseupWindow.Close();

    IsOpen = true;
    if (inst != null) {
      inst.transform.localPosition = new Vector3(0, 0, 100);
    }
  }

  public static void Close () {
    IsOpen = false;
    if (inst != null) {
      inst.transform.localPosition = new Vector3(0, -1000, 100);
    }
  }

  public static void CloseCheck () {
    // Closes when the hovered object is neither the window nor inside it; inst must already be set
    // by this point.
    if (IsOpen && Cursor.Hover != inst.transform && !inst.transform.IsAncestorOf(Cursor.Hover)) {
      Close();
    }
  }

  private void ShowConfirm (bool forRestart) {
    // One confirm window serves both actions; the flag picks what Confirm does and the icons show
    // which action it is.
    confirmingRestart = forRestart;
    restartIcon.SetActive(forRestart);
    quitIcon.SetActive(!forRestart);
    confirmWindow.SetActive(true);
  }

  private void Confirm () {
    if (confirmingRestart) {
      RestartGame();
    } else {
      Application.Quit();
    }
  }

  /// <summary>
  /// Clears game state and inventory and destroys the named objects. It then resets the fader so
  /// the Splash scene starts unfaded, and cancels queued Director steps.
  /// </summary>
  public static void RestartGame () {
    GameState.Clear();
    Inventory.Clear();
    Destroy(GameObject.Find("UI Camera"));
    Destroy(GameObject.Find("Game Camera"));
    Destroy(GameObject.Find("Composite Camera"));
    Destroy(GameObject.Find("Music"));
    Destroy(GameObject.Find("Stage"));
    Destroy(GameObject.Find("Audio"));
    FileWindow.Close();
    Close();
    MusicPlayer.FadeOut = false;
    ScreenFader.Reset();
    Application.LoadLevel("Splash");
    Director.Cancel();
  }
}
