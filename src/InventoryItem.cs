/*
 * Makes an inventory icon clickable: clicking it with the plain cursor picks the item up as the
 * cursor action and sprite and opens its large view. The object named "Live Fish" also animates
 * itself, cycling four small and four large frames that it shares with the cursor through static
 * fields.
 */
using UnityEngine;

public class InventoryItem : MonoBehaviour, IClickable {
  public Sprite CursorSprite;
  public Sprite LargeSprite;

  /// <summary>
  /// False makes the cursor fire the click on button release rather than on press.
  /// </summary>
  public bool OnMouseDown {
    get {
      return false;
    }
  }

  public bool Disabled { get; set; }

  public CursorHovers CursorHoverAnimation {
    get {
      return CursorHovers.Hand;
    }
  }

  /// <summary>
  /// True keeps the cursor showing the Hand hover animation over this icon, even while an item is
  /// held.
  /// </summary>
  public bool OverrideCursorAnimation {
    get {
      return true;
    }
  }

  public bool HandleClick(string action) {
    if (action == "Click") {
      Cursor.CursorAction = gameObject.name;
      Cursor.CustomSprite = CursorSprite;
      LargeItemView.Open(this);
      InventoryWindow.Close();
    }

    // Returns false for every action; clicks made while holding something else do nothing here.
    return false;
  }

  void Awake() {
    if (name == "Live Fish") {
      smFish = new Sprite[4] {
        Resources.Load<Sprite>("Graphics/Interface/Inventory/Items/live fish sm 1"),
        Resources.Load<Sprite>("Graphics/Interface/Inventory/Items/live fish sm 2"),
        Resources.Load<Sprite>("Graphics/Interface/Inventory/Items/live fish sm 3"),
        Resources.Load<Sprite>("Graphics/Interface/Inventory/Items/live fish sm 4")
      };
      lgFish = new Sprite[4] {
        Resources.Load<Sprite>("Graphics/Interface/Inventory/Items/live fish lg 1"),
        Resources.Load<Sprite>("Graphics/Interface/Inventory/Items/live fish lg 2"),
        Resources.Load<Sprite>("Graphics/Interface/Inventory/Items/live fish lg 3"),
        Resources.Load<Sprite>("Graphics/Interface/Inventory/Items/live fish lg 4")
      };
      LiveFishSmall = smFish[0];
      LiveFishLarge = lgFish[0];
    }
  }

  static Sprite[] smFish;
  static Sprite[] lgFish;
  public static Sprite LiveFishSmall;
  public static Sprite LiveFishLarge;

  private int fishframe = 0;
  private float fishtime = 0;

  public void Update() {
    if (name != "Live Fish")
      return;
      
    if (Cursor.CursorAction == "Live Fish")
      Cursor.CustomSprite = LiveFishSmall;

    fishtime += Time.deltaTime;
    // At most one frame advances per update; from frame 3 the next step reaches 4 and wraps to 0.
    if (fishtime > 0.1f) {
      fishtime -= 0.1f;
      fishframe += 1;
    }

    if (fishframe >= 4)
      fishframe -= 4;

    LiveFishSmall = smFish[fishframe];
    LargeSprite = lgFish[fishframe];

    GetComponent<SpriteRenderer>().sprite = LiveFishSmall;
  }
}
