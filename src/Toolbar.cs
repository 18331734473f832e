/*
 * Bottom toolbar that each frame enables and highlights its buttons from room rules, buddy
 * availability and the current player, then slides toward an open, closed or hidden height. Button
 * events switch the controlled character, toggle hugging, or open the inventory, map and options.
 * FlashIcon can hold the bar open for a while through openTime, using the static inst set in
 * Start.
 */
using UnityEngine;

public class Toolbar : MonoBehaviour, IClickable, IHandleEvents {
  private const float OPEN_Y = 90f;
  private const float CLOSED_Y = 104f;
  private const float HIDDEN_Y = 120f;
  public static bool open = false;

  #region Structure
  private Button btnDropsy, btnEugh, btnBirdy, btnMousy, btnHug, btnInventory, btnMap, btnOptions;
  private GameObject clock;
  private GameObject closeMap;
  public static float yTarget = 0;
  public static bool triggerHotspot;
  public static bool ForceOpen;
  public static bool ForceHide;

  // Use this for initialization
  void Start () {
    inst = this;

    Transform t = gameObject.transform;
    btnDropsy = t.FindChild("BtnDropsy").GetComponent<Button>();
    btnEugh = t.FindChild("BtnEughh").GetComponent<Button>();
    btnBirdy = t.FindChild("BtnBirdy").GetComponent<Button>();
    btnMousy = t.FindChild("BtnMousy").GetComponent<Button>();
    btnHug = t.FindChild("BtnHug").GetComponent<Button>();
    btnInventory = t.FindChild("BtnInventory").GetComponent<Button>();
    btnMap = t.FindChild("BtnMap").GetComponent<Button>();
    btnOptions = t.FindChild("BtnSettings").GetComponent<Button>();
    clock = GameObject.Find("Clock");
    closeMap = GameObject.Find("Close Map");

    WorldMap.Hide();
    gameObject.transform.localPosition = new Vector3(t.localPosition.x, CLOSED_Y, t.localPosition.z);
  }

  GameObject interfaceRender;

  // Update is called once per frame
  void Update () {
    btnInventory.Disabled = RoomProperties.inst.noInventory || Player.Current != Player.Dropsy;
    btnMap.Disabled = RoomProperties.inst.noMap;
    btnHug.Disabled = RoomProperties.inst.noHug || Player.Current != Player.Dropsy;
    btnEugh.Disabled = RoomProperties.inst.noSwitchingBuddies || !Eughh.IsAvailable || Player.Eughh == null || !Player.Eughh.Enabled;
    btnMousy.Disabled = RoomProperties.inst.noSwitchingBuddies || !Mousy.IsAvailable || Player.Mousy == null || !Player.Mousy.Enabled;
    btnBirdy.Disabled = RoomProperties.inst.noSwitchingBuddies || !Birdy.IsAvailable || Player.Birdy == null || !Player.Birdy.Enabled;
    // Dropsy's button is also disabled when all three buddy buttons are, since there is no one
    // else to switch to.
    btnDropsy.Disabled = RoomProperties.inst.noSwitchingBuddies || !Player.Dropsy.Enabled || (btnBirdy.Disabled && btnEugh.Disabled && btnMousy.Disabled);

    if (interfaceRender == null) {
      interfaceRender = GameObject.Find("InterfaceRender");
    }
    if (interfaceRender != null) {
      // Holding Q hides the InterfaceRender mesh.
      interfaceRender.GetComponent<MeshRenderer>().enabled = !Input.GetKey(KeyCode.Q);
    }

    clock.SetActive(!RoomProperties.inst.noClock);

    btnHug.Highlit = Cursor.CursorAction == "Hug";
    btnDropsy.Highlit = Player.Current == Player.Dropsy;
    btnEugh.Highlit = Player.Current == Player.Eughh;
    btnBirdy.Highlit = Player.Current == Player.Birdy;
    btnMousy.Highlit = Player.Current == Player.Mousy;
    btnInventory.Highlit = InventoryWindow.IsOpen;
    UpdatePosition();

    closeMap.SetActive(WorldMap.IsOpen && !Director.BlockControl);
  }

  private void UpdatePosition () {
    Transform t = gameObject.transform;
    if (openTime > 0) {
      openTime -= Time.deltaTime;
    }

    bool hovered = !Cursor.MousedOut && Cursor.uiPosition.y > 5076;
    open = hovered && !Director.BlockControl && !WorldMap.IsOpen;
    // Priority: an open inventory or options window hides the bar, a forced open or a running
    // flash opens it, blocked control hides it, and otherwise hover decides between open and
    // closed.
    float destY = (InventoryWindow.IsOpen || OptionsWindow.IsOpen ? HIDDEN_Y : (ForceOpen || openTime > 0 ? OPEN_Y : (Director.BlockControl ? HIDDEN_Y : (!open ? CLOSED_Y : OPEN_Y))));

    int camX = (int) CameraSystem.Aperture.x;
    // Horizontal offset for known aperture widths: 135 gives -16, 120 gives -26, 112 gives -21,
    // and anything else gives 0. The int cast drops any fraction before matching.
    int offX = (camX == 160 ? 0 : (camX == 144 ? 0 : (camX == 135 ? -16 : (camX == 120 ? -26 : (camX == 112 ? -21 : 0)))));

    // These overrides run last and beat the choice above; ForceHide and the credits scene win over
    // touch mode.
    if (Cursor.TouchMode && !Director.BlockControl) {
      destY = (Application.loadedLevelName == "Dream 1" ? HIDDEN_Y : OPEN_Y);
    }
    if (ForceHide || Application.loadedLevelName.ToLower() == "credits") {
      destY = HIDDEN_Y;
    }

    // Each frame the bar moves 10 × deltaTime of the remaining distance, about a sixth at 60
    // frames per second, so it eases in.
    t.localPosition = new Vector3
      (
       offX,
         Mathf.Lerp(t.localPosition.y, destY, 10 * Time.deltaTime),
       t.localPosition.z
    );
  }

  public static float openTime = 0;

  public static void FlashIcon (string name) {
    // For 3.2 seconds UpdatePosition keeps the bar open unless a window or an override hides it.
    // The button is found as "Btn" plus the name, so "Map" flashes BtnMap.
    openTime = 3.2f;
    inst.transform.FindChild("Btn" + name).GetComponent<Button>().Flash();
  }

  public bool HandleClick (string action) {
    return true;
  }

  public static Toolbar inst = null;

  public EventResponse HandleEvent (string type, string action) {
    // Dispatches on action, not type; switching character also closes all windows.
    if (action == "Dropsy") {
      Player.Current = Player.Dropsy;
      CloseWindows();
    } else if (action == "Eughh") {
      Player.Current = Player.Eughh;
      CloseWindows();
    } else if (action == "Birdy") {
      Player.Current = Player.Birdy;
      CloseWindows();
    } else if (action == "Mousy") {
      Player.Current = Player.Mousy;
      CloseWindows();
    } else if (action == "Hug") {
      Cursor.CursorAction = Cursor.CursorAction == "Hug" ? "Click" : "Hug";
    } else if (action == "Inventory") {
      InventoryWindow.Open();
    } else if (action == "Map") {
      WorldMap.Show(string.Empty);
    } else if (action == "Settings") {
      OptionsWindow.Show();
    } else if (action == "Close Map") {
      WorldMap.Hide();
    } else {
      return EventResponse.Unhandled;
    }

    // Hug is skipped because it has just set Cursor.CursorAction itself.
    if (action != "Hug") {
      Cursor.ClearAction();
    }
    return EventResponse.Handled;
  }

  private static void CloseWindows () {
    CloseupWindow.Close();
    FileWindow.Close();
    OptionsWindow.Close();
    SleepClockWindow.Close();
    InventoryWindow.Close();
  }

  public bool Disabled {
    get { return true; }
  }

  public CursorHovers CursorHoverAnimation {
    get { return CursorHovers.Arrow; }
  }

  public bool OverrideCursorAnimation {
    get { return false; }
  }

  public bool OnMouseDown {
    get { return false; }
  }
  #endregion
}
