using System;
using UnityEngine;

public class Cursor : MonoBehaviour {
  public static Cursor inst;
  static SpriteRenderer spriteRenderer;
  static Transform spriteTransform;
  static AnimationController anim;

  public static string CursorAction = "Click"; // Can't turn Enum into string implicitly

  public static Sprite CustomSprite = null;
  public static bool UsingAction;

  public string currentTargetItemTransformName = string.Empty;
  public string currentTargetItemMyName = string.Empty;

  public static Vector3 worldPosition;
  public static Vector3 uiPosition;

  public static Transform worldHover;
  public static Transform uiHover;

  // True if the cursor JUST clicked (at 60FPS)
  public static bool JustClicked = false;

  // True if the cursor is currently clicking
  public static bool ButtonDown = false;

  // True if the cursor JUST released (at 60FPS)
  public static bool JustReleased = false;

  private float throb = 1f;
  private bool throbUp = false;

  public static Clickable clickedHotspotHandler = null;

  // Record of what transform the Player passes through on the way to
  // clickedHotspotHandler.
  public static Transform reachedHotspotTransform = null;

  // Where did we intentionally stop on the way to clickedHotspotHandler?
  public static Clickable reachedHotspot = null;

  public static string reachedItemTransformName = string.Empty;
  public static string reachedItemMyName = string.Empty;


  public static bool TouchMode {
    get {
      return false;
    }
  }

  public static Transform UIHover{
    get {return uiHover;}
  }

  public static Transform WorldHover{
    get {return worldHover;}
  }

  public static Transform Hover {
    get {return uiHover ?? worldHover;}
  }

  void Start(){
    inst = this;

    spriteTransform = transform.GetChild(0);
    anim = spriteTransform.GetComponent<AnimationController>();
    spriteRenderer = spriteTransform.GetComponent<SpriteRenderer>();
  }


  // Called every frame regardless of whether the game is progressing or not.
  public static bool MousedOut = false;
  public Vector2 transpose;
  public Vector2 mousePos;
  void Update() {

    if (Input.mousePosition.x < 0 || Input.mousePosition.y < 0 || Input.mousePosition.x > Screen.width || Input.mousePosition.y > Screen.height) {
      MousedOut = true;
    }
    else {
      MousedOut = false;
    }

    // With the pointer outside the window, both hovers are cleared so nothing stays highlighted,
    // and input is skipped for this frame.
    if (MousedOut) {
      uiHover = null;
      worldHover = null;
      return;
    }


    if (Application.loadedLevelName == "Credits") {
      spriteRenderer.enabled = false;
    }

    // Screen pixels are scaled to a fixed 180-unit-high view. At a 1080-pixel-high screen,
    // inputRatio is 1/6 and pixelsPerUnit is 6.
    var inputRatio = 180f/Screen.height;
    var pixelsPerUnit = Screen.height/180f;


    mousePos = Input.mousePosition*inputRatio;

    // Replacement for Mathf.Round.. penny counted.
    float x1 = (int)mousePos.x;
    float y1 = (int)mousePos.y;

    // Moves the origin from the screen's bottom-left to its centre. On a 1920x1080 screen that
    // subtracts 160 from x and 90 from y.
    x1 -= Screen.width/pixelsPerUnit/2;
    y1 -= Screen.height/pixelsPerUnit/2;


    mousePos = new Vector2(x1, y1);

    transpose = new Vector2();

    transform.position = new Vector3(mousePos.x,mousePos.y, 0);

    worldPosition = CameraSystem.gameCamera.transform.position + new Vector3(mousePos.x, mousePos.y, 0);
    // UI colliders sit 5000 units above the world, so the same cursor offset is probed once in
    // each space.
    uiPosition = new Vector3(mousePos.x, mousePos.y + 5000, 0);


    // Determine mouse hovering variables.
    var col = Physics2D.OverlapPoint(new Vector2(uiPosition.x, uiPosition.y));
    uiHover = col != null ? col.transform : null;

    col = Physics2D.OverlapPoint(new Vector2(worldPosition.x, worldPosition.y));
    worldHover = col != null ? col.transform : null;

    // Only the UI layer can contain non-clickables.
    if (worldHover != null && worldHover.GetComponent(typeof(IClickable)) == null)
      worldHover = null;

    // Interactables on World Layer are overlayed by UI.
    if (uiHover != null)
      worldHover = null;

    // LOCKED CLOSEUP WINDOW: Nothing behind clickable is considered.
    if (CloseupWindow.IsOpen && worldHover != null)
      worldHover = null;

    UpdateInput();
    UpdateAnimation();
    UpdateWobble();
  }


  private void LateUpdate()
  {
    this.transform.localPosition = new Vector3(this.transform.localPosition.x,
                                               this.transform.localPosition.y, 5);

    // The final position snaps to whole units in UI space for pixel-exact drawing.
    transform.position = new Vector3(
      Mathf.Round(uiPosition.x),
      Mathf.Round(uiPosition.y),
      Mathf.Round(uiPosition.z)
    );

    if (Director.BlockControl)
    {
      // While control is blocked, the cursor is parked far off screen rather than disabled.
      transform.position = new Vector3(-10000, -100000, 0);
    }
  }


  ///handles clicking
  private void UpdateInput() {
    JustClicked = Input.GetMouseButtonDown(0);
    ButtonDown = Input.GetMouseButton(0);
    JustReleased = Input.GetMouseButtonUp(0);

    // Touch input hotfix
    if (TouchMode)
      JustReleased = JustClicked;

    IClickable clickable = (Hover == null) ? null : Hover.GetComponent(typeof(IClickable)) as IClickable;
    // Targets that ask for OnMouseDown fire on press. Everything else fires on release, and so
    // does empty space.
    if ((clickable != null && clickable.OnMouseDown) ? JustClicked : JustReleased)
      Click();

    //Right click to cancel action
    if (Input.GetMouseButtonDown(1)) {
      ClearAction();

      // Consummate Assumptions
      WorldMap.Hide();
    }
  }

  public static void ClearAction() {
    // The default action follows the current player character, and falls back to "Click".
    CursorAction = (Player.Current == Player.Eughh) ? "Eughh" :
                   (Player.Current == Player.Birdy) ? "Birdy" :
                   (Player.Current == Player.Mousy) ? "Mousy" : "Click";

    CustomSprite = null;
  }


  private void Click() {
    if (Director.BlockControl)
      return;

    if (Hover != null) {
      // The following "Check" functions avoid closing the curren window if
      // the user has clicked its trigger.
      CloseupWindow.CloseCheck();
      OptionsWindow.CloseCheck();
      FileWindow.CloseCheck();
      SleepClockWindow.CloseCheck();

      // Pops at cursor and then clears action.
      IClickable target = Hover.GetComponent(typeof(IClickable)) as IClickable;
      if (Hover == UIHover) {
        BurstAtCursor(Hover, target);
      } else if (Hover == worldHover) {
        // Scene Location (click opacity effectively fake)
        if (worldHover.GetComponent<SceneBridge>() != null) {
          PuffAtCursor();
        } else {
          PopAtCursor(Hover, target);
        }
      }

      // The action is captured before ClearAction resets it, so HandleClick still receives the
      // item that was in use.
      string action = CursorAction;
      // An Exit hover keeps the current action, so an item held by the cursor survives a scene
      // exit.
      if (target == null || target.CursorHoverAnimation != CursorHovers.Exit)
        ClearAction();

      // Handles the answering of messageboxes or activate things, etc.
      if (
        target != null
        && !target.Disabled
        && target.HandleClick(action)
      )
        return;
    } else if (!CloseupWindow.IsOpen && !OptionsWindow.IsOpen && !FileWindow.IsOpen && !SleepClockWindow.IsOpen) {
      PuffAtCursor();
      WalkToCursor();
    } else {
      CloseupWindow.Close();
      OptionsWindow.Close();
      FileWindow.Close();
      SleepClockWindow.Close();
    }
  }


  void UpdateAnimation() {
    CursorHovers hover = CursorHovers.Cross;
    bool overrideCursor = false;

    Transform hoveredObject = uiHover ?? worldHover;
    IClickable clickable = null;

    if (hoveredObject != null) {
      clickable = hoveredObject.GetComponent(typeof(IClickable)) as IClickable;

      // Confirms the function of hotspots (which do nothing to disabled).
      if (clickable != null && clickable.Disabled) {
        clickable = null;
        hoveredObject = null;
      }

      if (clickable != null && !clickable.Disabled) {
        hover = clickable.CursorHoverAnimation;
        overrideCursor = clickable.OverrideCursorAnimation;
      }
    }

    // The character names count as plain clicks. Any other action means an item or a hug is held.
    UsingAction = CursorAction != "Click"
          && CursorAction != "Eughh"
          && CursorAction != "Birdy"
          && CursorAction != "Mousy";

    if (UsingAction && !overrideCursor) {
      if (CursorAction == "Hug")
        anim.Play("Hug");
      else {
        anim.Stop();
        anim.SetSprite(CustomSprite);
      }
    }
    else
      anim.Play(hover.ToString());

    if (TouchMode)
      spriteRenderer.enabled = false;
  }


  private void WalkToCursor()
  {
    clickedHotspotHandler = null;
    UseWalkToPoint.lastUsed = null;
    Player.Current.walker.WalkTo(worldPosition, Directions.None, null);
  }

  const string PopupPrefab = "Prefabs/System/Action Icon Popup";

  // The icon the cursor shows over the clicked thing: "Hug" while hugging, else its hover animation.
  static string ClickIcon(IClickable clickable) {
    return CursorAction == "Hug" ? "Hug" :
      (clickable != null && !clickable.Disabled ? clickable.CursorHoverAnimation : CursorHovers.Cross).ToString();
  }

  void PopAtCursor(Transform hover, IClickable clickable) {
    ActionIconPopup.Create(worldPosition, ClickIcon(clickable), PopupPrefab);
  }
  void BurstAtCursor(Transform hover, IClickable clickable) {
    ActionIconPopup.Create(uiPosition, ClickIcon(clickable), PopupPrefab);
  }

  // A scene exit puffs "Exit", bare ground "Cross".
  void PuffAtCursor() {
    ActionIconPopup.Create(worldPosition, worldHover != null ? "Exit" : "Cross", PopupPrefab);
  }

  void UpdateWobble() {
    // UI hovers pulse only when they are inside the closeup window.
    bool hovering = worldHover != null
        || (uiHover != null && CloseupWindow.IsShowingDescendant(uiHover.transform));

    #region Update Wobble GFX Value (For Targetted Item Scaling)
    // Scale oscillates between about 0.8 and 1.2 at 2.4 per second. One half swing takes roughly
    // 0.17 s.
    if (throbUp)
      throb -= 2.4f*Time.deltaTime;
    else
      throb += 2.4f*Time.deltaTime;

    if (throb > 1.2f) {
      throbUp = true;
    }
    else if (throb < 0.8f) {
      throbUp = false;
    }
    #endregion

    if (hovering && (CursorAction == "Hug" || UsingAction))
      spriteTransform.localScale = new Vector3(throb, throb, spriteTransform.localScale.z);
    else
      spriteTransform.localScale = new Vector3(1, 1, spriteTransform.localScale.z);
  }
}
