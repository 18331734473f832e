/*
 * Moves the Game Camera by keeping a shared static position, pos, that eases toward a target,
 * panTo, each frame. The eased position is then clamped inside the bounds of the Collider2D on the
 * object named CameraBinder, with Aperture as the margin. The target comes from a followed
 * transform plus a lift for Dropsy and a lead in the walker's facing direction, or from PanTo and
 * SnapTo, which drop the follow. Instance looks up the Game Camera object on every use.
 * ScreenshotClamp saves pos and ScreenshotUnclamp restores it, so they are called in that order.
 */
using System;
using UnityEngine;

public class CameraSystem : MonoBehaviour {
  public const float DefaultPanSpeed = 3;

  public static bool ActiveInCutscene = false;

  public static Camera gameCamera;
  public static Camera uiCamera;
  public static Camera compositeCamera;

  public static bool Instant = false;

  private Vector3 DropsyOffset = new Vector3(0, 48, 0);
  private Vector2 MovementOffset = new Vector2(40, 24);

  private static Transform follow;
  public static float panSpeed = DefaultPanSpeed;
  private static Vector3 panTo;

  public static Vector2 pos;

  public static Vector2 Aperture = new Vector2(160, 90);
  private static Vector3 shotspot = Vector3.zero;

  private Collider2D binder;

  private static CameraSystem Instance {
    get {
      var cameraObject = GameObject.Find("Game Camera");
      return cameraObject == null ? null : 
          cameraObject.GetComponent<CameraSystem>();
    }
  }

  private void Start() {
    uiCamera = GameObject.Find("UI Camera").GetComponent<Camera>();
    gameCamera = GameObject.Find("Game Camera").GetComponent<Camera>();
    compositeCamera = GameObject.Find("Composite Camera").GetComponent<Camera>();

    DontDestroyOnLoad(this);
  }

  private void Update() {
    binder = GameObject.Find("CameraBinder").GetComponent<Collider2D>();

    // Height margin is fixed at 90 and width scales with the aspect ratio: 1920x1080 gives 90 *
    // 1.777... = 160, so (160, 90).
    Aperture = new Vector2((int)Math.Round(90 * ((float)Screen.width / 
        (float)Screen.height), MidpointRounding.AwayFromZero), 90);

    // A deactivated follow target is dropped, so the current player can be picked up below unless
    // Director blocks control.
    if (follow != null && !(follow.gameObject.activeInHierarchy)) {
      follow = null;
    }
    if (follow == null && Player.Current != null && !Director.BlockControl) {
      follow = Player.Current.transform;
    }

    MoveCamera();
    ClampAndSetPosition();
  }

  private void LateUpdate() {
    // Instant copies the target straight into pos, skipping the easing, then clamps again.
    if (Instant) {
      pos.x = panTo.x;
      pos.y = panTo.y;
      ClampAndSetPosition();
    }
  }

  private void ClampAndSetPosition() {
    var minX = binder.bounds.min.x + Aperture.x;
    var maxX = binder.bounds.max.x - Aperture.x;
    var minY = binder.bounds.min.y + Aperture.y;
    var maxY = binder.bounds.max.y - Aperture.y;
    // A binder narrower than twice the aperture width gives minX >= maxX, and x is then set to 0
    // instead of clamped.
    if (minX >= maxX) { 
      pos.x = 0;
    } else {
      pos.x = Mathf.Clamp(pos.x, minX, maxX);
    }
    pos.y = Mathf.Clamp(pos.y, minY, maxY);

    transform.position = new Vector3((int)pos.x, (int)pos.y, -500);
  }

  public static void ScreenshotClamp() {
    shotspot = pos;
    var binder = GameObject.Find("CameraBinder").GetComponent<Collider2D>();
    pos.x = Mathf.Clamp(pos.x, binder.bounds.min.x + 160, binder.bounds.max.x - 160);
    pos.y = Mathf.Clamp(pos.y, binder.bounds.min.y + 90, binder.bounds.max.y - 90);
    Instance.transform.position = new Vector3((int)pos.x, (int)pos.y, -500);
  }

  public static void ScreenshotUnclamp() {
    pos = shotspot;
    Instance.transform.position = new Vector3((int)pos.x, (int)pos.y, -500);
  }

  private void MoveCamera() {
    panTo = FollowedOffset();
    panTo.x = (int)panTo.x;
    panTo.y = (int)panTo.y;
    // The fraction is deltaTime * panSpeed: at 60 fps with speed 3 it is 0.05, so pos covers 5% of
    // the remaining distance each frame.
    if (!Director.BlockControl || ActiveInCutscene) {
      var deltaSpeed = Time.deltaTime * panSpeed;
      pos.x = Mathf.Lerp(pos.x, panTo.x, deltaSpeed);
      pos.y = Mathf.Lerp(pos.y, panTo.y, deltaSpeed);
    }
  }

  private Vector2 FollowedOffset() {
    // With no follow target the current panTo is kept, so a PanTo target persists across frames.
    if (follow == null) { return panTo; }

    var newpan = follow.position + (Player.Current == Player.Dropsy ? DropsyOffset : Vector3.zero);
    var walker = follow.GetComponent<Walker>();
    if (walker != null) {
      // Facing UpRight shifts the target 40 units right and 24 up; facing Left shifts it 40 units
      // left only.
      newpan.x += (walker.direction == Directions.UpRight ||
          walker.direction == Directions.Right ||
          walker.direction == Directions.DownRight ?
          MovementOffset.x : 
              (walker.direction == Directions.UpLeft ||
              walker.direction == Directions.Left ||
              walker.direction == Directions.DownLeft ?  
          -MovementOffset.x : 0.0f));
      newpan.y += (walker.direction == Directions.UpLeft ||
          walker.direction == Directions.Up ||
          walker.direction == Directions.UpRight ?
          MovementOffset.y : 
              (walker.direction == Directions.DownLeft ||
              walker.direction == Directions.Down ||
              walker.direction == Directions.DownRight ?  
          -MovementOffset.y : 0.0f));
    }

    return newpan;
  }

  public static void Unfollow() {
    follow = null;
  }

  public static void Follow(Transform transform, bool instantSnap = false) {
    follow = transform;
    if (instantSnap) {
      // Setting pos as well as panTo leaves nothing to ease, so the camera jumps at once.
      pos = panTo = Instance.FollowedOffset();
    }
  }

  public static void PanTo(string name) {
    PanTo(GameObject.Find(name).transform.position);
  }

  public static void PanTo(Vector3 position) {
    follow = null;
    panTo = position;
  }

  public static void SnapTo(GameObject go) {
    SnapTo(go.transform.position);
  }

  public static void SnapTo(Vector3 position) {
    SnapTo(position.x, position.y);
  }

  public static void SnapTo(float x, float y) {
    follow = null;
    pos.x = panTo.x = x;
    pos.y = panTo.y = y;
  }
}
