/*
 * Sets a progress bar's width from a percentage clamped to 0–100, keeping the bar's left edge in
 * place.
 */
using UnityEngine;

public class PlayDownloadBar : MonoBehaviour {

  public float PercentCompleted {
    set {
      BarWidth = Mathf.Clamp(value, 0, 100) * 0.01f * maxwidth;
    }
  }

  private float BarWidth {
    set {
      Bar.localScale = new Vector3(value, Bar.localScale.y, Bar.localScale.z);
      // Shifts the bar by half its width so the left edge stays at -105; at 50% the width is 107
      // and x is -51.5.
      Bar.localPosition = new Vector3(-107f + (value / 2) + offsetX, Bar.localPosition.y, Bar.localPosition.z);
    }
  }

  private const float maxwidth = 214f;
  private const float offsetX = 2f;
  public Transform Bar;
}
