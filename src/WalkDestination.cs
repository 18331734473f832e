using UnityEngine;

public class WalkDestination : MonoBehaviour {
  public static bool Enabled = false;

  // Use this for initialization
  void Start () {
    GameObject stage = GameObject.Find("Stage");
    if (stage != null) {
      gameObject.transform.parent = stage.transform;
    }
    // Parked far off-screen while not in use.
    transform.position = Vector3.one * -9999;
    name = "Walk Destination";
  }

  // Update is called once per frame
  void Update () {
    // Player.Current is cleared during scene loads; the marker is parked while there is no current
    // player.
    if (Enabled && Player.Current != null && Player.Current.walker.State == Walker.States.Walking) {
      transform.position = new Vector3(
                                       Player.Current.walker.ActualDestination.x, Player.Current.walker.ActualDestination.y, transform.position.z);
    } else {
      transform.position = Vector3.one * -9999;
    }
  }
}
