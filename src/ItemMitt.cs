/*
 * Slides a mitt up at the clock's x position, playing the held item's animation while the cursor
 * holds an item, and slides it back down otherwise.
 */
using UnityEngine;

public class ItemMitt : MonoBehaviour {
  public AnimationController ItemController;

  private float step;

  void Update() {
    bool usingItem = Cursor.UsingAction
      && Cursor.CursorAction != "Hug"
      && Cursor.CursorAction != "Eughh"
      && Cursor.CursorAction != "Birdy"
      && Cursor.CursorAction != "Mousy";
    if (usingItem)
      ItemController.Play(Cursor.CursorAction);
    // Lerp moves step a fraction toward its target each frame, so the slide eases in.
    step = Mathf.Lerp(step, usingItem ? 1 : 0, Time.deltaTime * 4);

    transform.localPosition = new Vector3(Clock.X + 8, -104 + Util.EaseEnds(step, 32), 0);
  }
}
