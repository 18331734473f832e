/*
 * Full-screen fade overlay driven by static state. The fade calls only set the direction, and
 * Update moves alpha toward opaque or clear each frame and applies it to the sprite's color. The
 * script events wrap the same direction change for Director sequences.
 */
using UnityEngine;

public class ScreenFader : MonoBehaviour {
  public Sprite black;
  public Sprite white;
  public SpriteRenderer spriteRenderer;

  private static ScreenFader inst;

  private static bool fadingOut = false;
  private static Color32 color = Color.white;
  private static float alpha = 0.0f;

  public static ScriptEvent ScriptFadeOut () {
    return new ScriptEvent {
      StartAction = () => {
        fadingOut = true;
      }
    };
  }

  public static ScriptEvent ScriptFadeIn () {
    return new ScriptEvent {
      StartAction = () => {
        fadingOut = false;
      }
    };
  }

  void Awake () {
    inst = this;
    transform.localPosition = new Vector3(0, 0, -200);
  }

  // Update is called once per frame
  void Update () {
    // The step is 320 per second, so a full fade takes about 0.8 seconds; clamping keeps the byte
    // cast in range.
    alpha = Util.Clamp(Util.Step(alpha, fadingOut ? 255 : 0, Time.deltaTime * 320), 0.0f, 255.0f);
    color.a = (byte) alpha;
    // The renderer is turned off once the overlay is fully clear.
    spriteRenderer.enabled = (alpha > 0.0f);
    spriteRenderer.material.color = color;
  }

  public static bool FadesToWhite {
    set {
      inst.spriteRenderer.sprite = (value ? inst.white : inst.black);
    }
  }

  /// <summary>
  /// SetOn and SetOff jump straight to the end state with no fade.
  /// </summary>
  public static void SetOn () {
    fadingOut = true;
    alpha = 255.0f;
  }

  public static void SetOff () {
    fadingOut = false;
    alpha = 0.0f;
  }

  public static void FadeOut () {
    fadingOut = true;
  }

  public static void FadeIn () {
    fadingOut = false;
  }

  public static void Reset () {
    fadingOut = false;
    FadesToWhite = false;
    alpha = 0.0f;
  }
}
