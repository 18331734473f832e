/*
 * Activates target when an event of type onEvent ("Any" for all types) arrives with withAction, or
 * with any action when withAction is empty.
 */
using UnityEngine;

public class EnableTarget : MonoBehaviour, IHandleEvents {
    public string onEvent;
    public string withAction;
    public GameObject target;
	
    public EventResponse HandleEvent(string type, string action) {
        if (onEvent == "Any" || onEvent == type) {
            if (string.IsNullOrEmpty(withAction) || withAction == action) {
                if (target != null) {
                    target.SetActive(true);
                }
                // Returned whether or not a target is set.
                return EventResponse.Handled;
            }
        }
        return EventResponse.Unhandled;
    }
}
