/*
 * Drives the six-slot save and load window: file buttons pick a slot, Save or Load arms a confirm
 * window, and Confirm writes or reads the chosen slot through Storage. A static instance lets
 * Open, Close and CloseCheck work without a reference. Each frame, Update repositions the window
 * from IsOpen and redraws the button sprites, confirm icons and save button. Opening refreshes
 * every slot's timestamp and the selected slot's screenshot.
 */
using System;
using UnityEngine;

public class FileWindow : MonoBehaviour, IHandleEvents {
  public SpriteRenderer[] fileButtons;

  public Sprite[] fileSprites;
  public Sprite[] filePushedSprites;

  private int fileIndex = 1;

  public SpriteRenderer screenshot;
  private GameObject load;

  private GameObject confirmWindow;
  private SpriteRenderer confirmSaveIcon;
  private SpriteRenderer confirmLoadIcon;

  public static int FartCount;

  private bool isSaving;
  private bool isLoading;

  static FileWindow inst;
  public static bool IsOpen = false;

  private static Timestamp[] timestamps;

  private GameObject saveButton;

  public void Awake() {
    inst = this;

    screenshot = GameObject.Find("Screenshot").GetComponent<SpriteRenderer>();
    load = this.gameObject.transform.FindChild("Load").gameObject;

    confirmWindow = GameObject.Find("Confirm Window");
    confirmSaveIcon = confirmWindow.transform.FindChild("Save Icon").GetComponent<SpriteRenderer>();
    confirmLoadIcon = confirmWindow.transform.FindChild("Load Icon").GetComponent<SpriteRenderer>();

    confirmWindow.SetActive(false);

    // Starts on the sixth slot: fileIndex becomes 5, which Filename maps to "auto".
    SetFile(6);

    timestamps = new Timestamp[] {
      GameObject.Find("Timestamp0").GetComponent<Timestamp>(),
      GameObject.Find("Timestamp1").GetComponent<Timestamp>(),
      GameObject.Find("Timestamp2").GetComponent<Timestamp>(),
      GameObject.Find("Timestamp3").GetComponent<Timestamp>(),
      GameObject.Find("Timestamp4").GetComponent<Timestamp>(),
      GameObject.Find("Timestamp5").GetComponent<Timestamp>()
    };

    saveButton = GameObject.Find("File Window").transform.FindChild("Save").gameObject;
  }

  void Update() {
    // A closed window is parked 1000 units below rather than deactivated, so its Update keeps
    // running.
    transform.localPosition = new Vector3(0, IsOpen ? 0 : -1000, 100);
    for (int i = 0; i < 6; i++) {
      // fileIndex is zero-based, while the File1..File6 events are one-based.
      fileButtons[i].sprite = fileIndex == i ? filePushedSprites[i] : fileSprites[i];
    }

    // Save or Load leaves a mode set, which shows the confirm window with the matching icon until
    // Confirm or Cancel clears it.
    confirmWindow.SetActive(isSaving || isLoading);
    confirmSaveIcon.enabled = isSaving;
    confirmLoadIcon.enabled = isLoading;
    
    // Saving is unavailable while Flags.PoliceChase is set; loading stays possible.
    saveButton.SetActive(Flags.PoliceChase == false);
  }

  public EventResponse HandleEvent(string type, string action) {
    if (type == "Save") {
      isSaving = true;
    }
    else if (type == "Load") {
      isLoading = true;
    }
    else if (type == "Cancel") {
      isSaving = isLoading = false;
    }
    else if (type == "Confirm") {
      // Save is checked first, so if both modes were set, Confirm saves.
      if (isSaving) {
        Save();
      }
      else if (isLoading) {
        Load();
      }

      isSaving = isLoading = false;
    }
    else if (type == "File1") {
      SetFile(1);
    }
    else if (type == "File2") {
      SetFile(2);
    }
    else if (type == "File3") {
      SetFile(3);
    }
    else if (type == "File4") {
      SetFile(4);
    }
    else if (type == "File5") {
      SetFile(5);
    }
    else if (type == "File6") {
      SetFile(6);
    } else if (type == "Fart") {
      FartCount++;
      Achievements.CheckJohnWayneGassy();
    }
    else
      return EventResponse.Unhandled;

    return EventResponse.Handled;
  }

  public static void Open() {
    InventoryWindow.Close();
    OptionsWindow.Close();
    CloseupWindow.Close();
    SleepClockWindow.Close();

    ReadDates();

    IsOpen = true;

    if (inst != null)
      inst.LoadScreenshot();
  }

  public static void Close() {
    IsOpen = false;
  }

  public static void CloseCheck() {
    // Closes only when the cursor is over something outside this window, so clicks on the window's
    // own controls leave it open.
    if (IsOpen && inst != null && Cursor.Hover != inst.transform && !inst.transform.IsAncestorOf(Cursor.Hover))
      Close();
  }

  static void ReadDates() {
    var atoms = new Atom[6];
    for (int i = 0; i < 6; i++) atoms[i] = Storage.ReadAtom(Filename(i) + ".sav");

    foreach (var timestamp in timestamps) {
      timestamp.Clear();
    }
    // A null atom or an unparseable "Date" leaves that slot's timestamp cleared.
    for (int i = 0; i < 6; i++) {
      if (atoms[i] != null) {
        var date = DateTime.MinValue;
        if(DateTime.TryParse((string)atoms[i]["Date"], out date)) {
          timestamps[i].SetDate(date);
        }
      }
    }
  }

  static string Filename(int number){
    // Slots 0 to 4 map to "game1" to "game5" and slot 5 to "auto"; for example, Filename(2) is
    // "game3".
    return number == 5 ? "auto" : "game" + (number + 1);
  }

  void SetFile(int slot) {
    fileIndex = slot - 1;
    LoadScreenshot();
  }

  void Save() {
    Storage.SaveState(Filename(fileIndex));
    // Refreshes the preview and dates so the window shows the save just written.
    inst.LoadScreenshot();
    ReadDates();
  }

  void Load() {
    Storage.LoadState(Filename(fileIndex));
  }

  void LoadScreenshot() {
    screenshot.sprite = Storage.LoadScreenshot(Filename(fileIndex) + ".png");
    // The Load button appears only when the selected slot has a screenshot.
    load.SetActive(screenshot.sprite != null);
  }
}
