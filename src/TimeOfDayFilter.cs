/*
 * Once, at Start, disables an object or hides a sprite when the current time of day is not one it
 * is marked present for.
 */
using UnityEngine;

public class TimeOfDayFilter : MonoBehaviour {
    public bool hereDuringDawn = true;
    public bool hereDuringDay = true;
    public bool hereDuringDusk = true;
    public bool hereDuringNight = true;
	
    public GameObject toDisable;
    public SpriteRenderer toHide;

    private void Start() {
		// With neither target set, the whole object is disabled.
		if (toDisable == null && toHide == null) { toDisable = gameObject; }
        TimeOfDay now = Clock.CurrentTime;
        // The time is read only at Start, so a later clock change neither hides nor restores
        // anything.
        if (now == TimeOfDay.Dawn && !hereDuringDawn || now == TimeOfDay.Day && !hereDuringDay || now == TimeOfDay.Dusk && !hereDuringDusk || now == TimeOfDay.Night && !hereDuringNight) {
            // part of room, but not up at this time of day
			if (toDisable != null) {
	            toDisable.SetActive(false);
			}
			if (toHide != null) {
				toHide.enabled = false;
			}
        }
    }
}
