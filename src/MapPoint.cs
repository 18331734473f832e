/*
 * Draws one clickable world-map node for a scene and, when clicked, runs the clown-car trip to
 * that scene. Each frame Update works out the node's found, blocked and disabled state from the
 * loaded level name, global flags and the static CurrentNode (the node whose scene is loaded),
 * then picks the icon sprite. All nodes share sprites and sounds held in static fields.
 * HandleClick checks that state and starts DriveToScene, which queues fades on the Director, loads
 * the "Car Trip" scene, waits for a click, then loads the destination through LoadScene.
 */
using UnityEngine;
using System;

public class MapPoint : MonoBehaviour, IClickable {
  /// <summary>
  /// When true, HandleClick returns false at once and starts no trip.
  /// </summary>
  public static bool IgnoreNextClick;
  private bool hovered;

  #region Structure

  /// <summary>
  /// Entries use the "Map " + scene name form, the same key Update reads as a node's found flag.
  /// </summary>
  public static string[] All = new string[] {
    "Map Airport",
      "Map Ancient Forest Cavern Entrance",
      "Map Ancient Forest Cavern Passage",
      "Map Ancient Forest Main",
      "Map BigTop Bathroom",
      "Map BigTop Living Area",
      "Map BigTop Main Ring",
      "Map BigTop Outside",
      "Map BigTop Shed Interior",
      "Map City Alley",
      "Map City Church",
      "Map City Costume Shop",
      "Map City Main",
      "Map City Nightclub",
      "Map City Nightclub Rear",
      "Map City North",
      "Map City Playground",
      "Map City Record Store",
      "Map Desert Alien Ruins",
      "Map Desert Obelisks",
      "Map Desert Road",
      "Map Farm Ant Hideout",
      "Map Farm Main",
      "Map Forest Nest",
      "Map Forest Path",
      "Map Forest Sad Tree",
      "Map Graveyard",
      "Map Hospital Front",
      "Map Junkyard Entrance",
      "Map Junkyard Junk Piles",
      "Map Junkyard Tramway",
      "Map Mine Exterior",
      "Map Mine Interior",
      "Map Plains Obelisks",
      "Map Plains South",
      "Map Red Clay East",
      "Map Red Clay Island Cabin",
      "Map Red Clay Island East",
      "Map Red Clay Island West",
      "Map Red Clay North",
      "Map Red Clay South",
      "Map Red Clay Temple",
      "Map Road Farm East",
      "Map Road Farm West",
      "Map Road North Mine",
      "Map Road North Potty",
      "Map Road North Tollbooth",
      "Map Road West A",
      "Map Road West B",
      "Map Road West C",
      "Map Road West D",
      "Map Skyscraper Exterior",
      "Map Skyscraper Lab",
      "Map Skyscraper Penthouse",
      "Map Skyscraper Reception",
      "Map Snack Cake Complex Chaos Circus Ring",
      "Map Snack Cake Complex Main",
      "Map Snack Cake Complex Megacircus",
      "Map Snack Cake Factory Facade",
      "Map Snack Cake Factory",
      "Map Snack Cake Subway"
  };

  /// <summary>
  /// Every entry here also appears in All.
  /// </summary>
  public static string[] AchievementPoints = new string[] {
    "Map Airport",
      "Map Ancient Forest Cavern Entrance",
      "Map Ancient Forest Cavern Passage",
      "Map Ancient Forest Main",
      "Map BigTop Outside",
      "Map City Alley",
      "Map City Main",
      "Map City North",
      "Map City Playground",
      "Map Desert Alien Ruins",
      "Map Desert Obelisks",
      "Map Desert Road",
      "Map Farm Main",
      "Map Forest Nest",
      "Map Forest Path",
      "Map Forest Sad Tree",
      "Map Graveyard",
      "Map Hospital Front",
      "Map Junkyard Entrance",
      "Map Junkyard Junk Piles",
      "Map Junkyard Tramway",
      "Map Mine Exterior",
      "Map Plains Obelisks",
      "Map Plains South",
      "Map Red Clay East",
      "Map Red Clay Island East",
      "Map Red Clay Island West",
      "Map Red Clay North",
      "Map Red Clay South",
      "Map Road Farm East",
      "Map Road Farm West",
      "Map Road North Mine",
      "Map Road North Potty",
      "Map Road North Tollbooth",
      "Map Road West A",
      "Map Road West B",
      "Map Road West C",
      "Map Road West D",
      "Map Skyscraper Exterior",
      "Map Snack Cake Complex Main"
  };
  #endregion

  #region Instance fields

  public bool NodeIsCurrent {
    get {
      return Application.loadedLevelName == SceneName;
    }
  }

  // Name of scene
  public string SceneName;

  /// <summary>
  /// Nodes without this can't be driven to and are disabled unless current. They show the small
  /// icon unless they are current or hold the parked car.
  /// </summary>
  public bool CarTravel;

  public bool ShownOnMap;
  public bool NodeHasBeenFound;
  public bool NodeIsBlocked;

  private SpriteRenderer spriteRenderer;
  private static Sprite currentSprite;
  private static Sprite normalSprite;
  private static Sprite hoverSprite;
  private static Sprite disabledSprite;
  private static Sprite smallSprite;
  private static Sprite carSprite;
  #endregion

  #region Unity events

  void Awake () {
    spriteRenderer = gameObject.GetComponent<SpriteRenderer>();

    // These fields are static, so the first node to wake loads them and later nodes reuse them.
    if (currentSprite == null) {
      currentSprite = Resources.Load("Graphics/World Map/Icons/map-dropsy", typeof(Sprite)) as Sprite;
    }
    if (disabledSprite == null) {
      disabledSprite = Resources.Load("Graphics/World Map/Icons/map-disabled", typeof(Sprite)) as Sprite;
    }
    if (smallSprite == null) {
      smallSprite = Resources.Load("Graphics/World Map/Icons/map-small", typeof(Sprite)) as Sprite;
    }
    if (normalSprite == null) {
      normalSprite = Resources.Load("Graphics/World Map/Icons/map-available", typeof(Sprite)) as Sprite;
    }
    if (hoverSprite == null) {
      hoverSprite = Resources.Load("Graphics/World Map/Icons/map-hovered", typeof(Sprite)) as Sprite;
    }
    if (carSprite == null) {
      carSprite = Resources.Load("Graphics/World Map/Icons/map-car", typeof(Sprite)) as Sprite;
    }
    if (hoverSound == null) {
      hoverSound = Resources.Load("Audio/Sounds/UISounds/cursor-hover", typeof(AudioClip)) as AudioClip;
    }
    if (clickSound == null) {
      clickSound = Resources.Load("Audio/Sounds/UISounds/cursor-click", typeof(AudioClip)) as AudioClip;
    }
  }

  void Start () {
    if (NodeIsCurrent) {
      CurrentNode = this;
    }
  }

  // Update is called once per frame
  void Update () {
    if (NodeIsCurrent) {
      CurrentNode = this;
    }

    // A node counts as found when it is the loaded scene or its "Map " flag is set; the sprite
    // renderer stays hidden until then.
    NodeHasBeenFound = NodeIsCurrent || Flags.Get("Map " + SceneName);
    NodeIsBlocked = Flags.Get("Block Map " + SceneName);

    // The current node is never disabled. Any other node is disabled when the car can't be used
    // now, when the node is unfound or hidden, or when either end of the trip is not a car-travel
    // node. Blocking is not part of this, so a blocked node only changes its icon.
    Disabled = !NodeIsCurrent && (
                                  !ClownCar.IsAvailable ||
                                  Flags.PoliceChase ||
                                  Flags.OpeningNight ||
                                  !NodeHasBeenFound ||
                                  !ShownOnMap ||
                                  !CarTravel ||
                                  !CurrentNode.CarTravel
                                );

    if (!Disabled && !Director.BlockControl && Cursor.uiHover == transform && !NodeIsCurrent) {
      // The sound plays only on the first frame of a hover, because hovered is still false from
      // the previous frame.
      if (!hovered && hoverSound != null) {
        SoundPlayer.PlayClip(hoverSound);
      }
      hovered = true;
    } else {
      hovered = false;
    }

    spriteRenderer.enabled = NodeHasBeenFound;
    // The first match wins: the current node, then the scene where the car was left (while Dropsy
    // has the car), then non-car nodes, then disabled or blocked, then hovered. For example, a
    // found and enabled car node that is blocked shows disabledSprite.
    spriteRenderer.sprite = NodeIsCurrent ? currentSprite : Flags.DropsyHasClownCar && SceneName == Strings.ClownCarScene ? carSprite : !CarTravel ? smallSprite : Disabled || NodeIsBlocked ? disabledSprite : hovered ? hoverSprite : normalSprite;
  }
  #endregion

  #region Public methods

  public CursorHovers CursorHoverAnimation {
    get { return CursorHovers.Arrow; }
  }

  public bool OverrideCursorAnimation {
    get { return false; }
  }

  public bool Disabled {
    get;
    set;
  }

  public bool OnMouseDown {
    get { return false; }
  }

  /// <summary>
  /// Returns whether the node is enabled even when no trip starts, such as when the room forbids
  /// the car or the node is the loaded scene.
  /// </summary>
  public bool HandleClick (string action) {
    if (IgnoreNextClick) {
      return false;
    }

    if (Flags.DropsyHasClownCar && !Disabled) {
      if (!RoomProperties.inst.noUsingCar) {
        if (CarTravel && Application.loadedLevelName != SceneName) {
          DriveToScene(SceneName);
          WorldMap.Hide();
          Flags.DropsyHasUnwrappedCar = true;
        }
      }
    }
    return !Disabled;
  }
  #endregion

  /// <summary>
  /// Queues the trip as one Director sequence: fade out, load "Car Trip" with the "Car" bridge
  /// point, fade in with Dropsy disabled, wait for the left mouse button or 30 seconds, fade out,
  /// load the destination and fade back in.
  /// </summary>
  private void DriveToScene (string sceneName) {
    // The repeat step captures this and adds each frame's delta time, so the wait ends after 30
    // seconds even without a click.
    double time = 0.0d;
    Director.Enqueue(
                     ScreenFader.ScriptFadeOut(),
                     1, ScriptEvent.Do(() => {
      SceneBridge.BridgePointToUse = "Car";
      // Recorded before loading; Update reads it to draw the car icon on this destination's node.
      Strings.ClownCarScene = sceneName;
      LoadScene("Car Trip");
    }),
    0.5,
      ScreenFader.ScriptFadeIn(),
      ScriptEvent.Do(() => {
      // Make sure Dropsy can't move during the car trip
      Player.Dropsy.Enabled = false;
    }),
    // Wait until mouse button pressed, or safety timer hits
    ScriptEvent.Repeat(() => { time += Time.deltaTime; }).Until(() => (Input.GetMouseButton(0) || time >= 30.0d)),
      
      ScreenFader.ScriptFadeOut(),
      1, ScriptEvent.Do(() => {
      LoadScene(sceneName);
      Player.Dropsy.Enabled = true; // Turn Dropsy back on after loading next scene
    }),
    ScreenFader.ScriptFadeIn()
    );
  }

  private static AudioClip hoverSound = null, clickSound = null;

  /// <summary>
  /// The node for the loaded scene, which that node reassigns every frame; other nodes read its
  /// CarTravel when computing Disabled.
  /// </summary>
  private static MapPoint CurrentNode;

  /// <summary>
  /// Unloads unused assets and runs a garbage collection, then clears Player.Current before the new
  /// level is requested.
  /// </summary>
  private void LoadScene (string sceneName) {
    Resources.UnloadUnusedAssets();
    System.GC.Collect(1);
    Player.Current = null;
    Application.LoadLevel(sceneName);
  }
}
