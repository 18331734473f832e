/*
 * Makes an object clickable by turning clicks into "Click" events for its IHandleEvents
 * components. On Start it also fires "SceneStart" through the same dispatch and removes its
 * "Mobile Hover" child, found earlier in Awake. After each frame it resets the rotation to zero
 * unless the object has an AnimationManager.
 */
using UnityEngine;

public class Clickable : MonoBehaviour, IClickable {
	public Transform mobileHover;
	public CursorHovers cursorHoverAnimation;
	public bool overrideCursorAnimation;
	public bool firesOnMouseDown;
	private float scaletrack;
	public Vector2 hoverDistance = new Vector2(40f, 120f);
	private float showtime;
	
	public bool OnMouseDown { get { return firesOnMouseDown; }}
	public bool Disabled { get; set; }
	
	public CursorHovers CursorHoverAnimation { get { return cursorHoverAnimation; }}
	public bool OverrideCursorAnimation { get { return overrideCursorAnimation; }}
	
	private void Awake() {
		mobileHover = transform.FindChild("Mobile Hover");
	}

	private void Start() {
		// kind of a hack but this is an easy way to kick it off
		FireEventOn(gameObject, "SceneStart");
		if (mobileHover != null) {
			Destroy(mobileHover.gameObject);
		}
		// NextDouble lies in [0, 1), so showtime lands in (-3, -1]; a draw of 0.5 gives -2.
		showtime = -1f * (1f + (float)Util.random.NextDouble() * 2f);
	}
	
	private void Update() {}
	
	private void LateUpdate() {
		if (gameObject.GetComponent<AnimationManager>() == null) {
			transform.eulerAngles = Vector3.zero;
		}
	}
	
	public bool HandleClick(string action) {
		FireEventOn(gameObject, "Click", action);
		// Always false, whatever the handlers answered.
		return false;
	}
	
	/// <summary>
	/// Same dispatch as ClickSprite.FireEventOn: the first Blocked or Completed is returned at
	/// once, otherwise Handled if any handler handled it. The other components here call this copy.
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
