/*
 * Shrinks the logo on tall screens: 1280x1024 gives a height-to-width ratio of 0.8, above 0.65, so
 * it uses smallScale.
 */
using UnityEngine;

public class LogoScaler : MonoBehaviour {
  public float normalScale = 0.9f;
  public float smallScale = 0.75f;

  void Update() {
    float heightToWidth = (float)Screen.height / Screen.width;
    bool tooSmall = heightToWidth > 0.65f;

    transform.localScale = new Vector3(
      tooSmall ? smallScale : normalScale,
      tooSmall ? smallScale : normalScale,
      1);
  }
}
