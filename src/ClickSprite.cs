/*
 * Swaps a sprite each frame between normal, hovered and pressed images, playing a sound on the
 * frame hover or press begins. Clicks go to the object's event handlers through FireEventOn.
 */
using UnityEngine;

public class ClickSprite : MonoBehaviour {
	public SpriteRenderer renderer;
	public Sprite normal;
	public Sprite hovered;
	public Sprite pressed;
	public AudioClip hoverSound;
	public AudioClip pressSound;
	public bool ForceHover { get; set; }
	public bool ForcePress { get; set; }

	/// <summary>
	/// Last frame's states, so each sound plays once per transition rather than every frame it
	/// holds.
	/// </summary>
	private bool wasHovered, wasPressed;

	private void Awake() {
		renderer = GetComponent<SpriteRenderer>();
	}

	private void Update() {
		bool isHovered = ForceHover || (Cursor.worldHover == transform || Cursor.uiHover == transform);
		// Press counts only while hovered, so ForcePress without hover leaves the sprite
		// unpressed.
		bool isPressed = isHovered && (ForcePress || Cursor.ButtonDown);
		
		if (isHovered && !wasHovered) {
			if (hoverSound != null) SoundPlayer.PlayClip(hoverSound);
		}
		if (isPressed && !wasPressed) {
			if (pressSound != null) SoundPlayer.PlayClip(pressSound);
		}
		
		wasHovered = isHovered;
		wasPressed = isPressed;
		
		if (renderer != null) {
			// Pressed wins over hovered, which wins over normal.
			renderer.sprite = (isPressed? this.pressed : (isHovered? this.hovered : normal));
		}
	}

	public bool HandleClick(string action) {
		FireEventOn(gameObject, "Click", action);
		return false;
	}

	/// <summary>
	/// Calls each IHandleEvents component in GetComponents order. The first Blocked or Completed is
	/// returned at once; otherwise the result is Handled if any handler handled it, else Unhandled.
	/// For example, if A returns Handled and B returns Blocked, C is never called and Blocked is
	/// returned.
	/// </summary>
	public static EventResponse FireEventOn(GameObject gameObject, string type, string action = "") {
		EventResponse result = EventResponse.Unhandled;
		
		Component[] components = gameObject.GetComponents(typeof(IHandleEvents));
		foreach(IHandleEvents handler in components) {
			EventResponse respond = handler.HandleEvent(type, action);
			if (respond == EventResponse.Blocked || respond == EventResponse.Completed) {
				return respond;
			}
			else if (respond == EventResponse.Handled) {
				result = EventResponse.Handled;
			}
		}
		return result;
	}
}
