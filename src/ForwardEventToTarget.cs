/*
 * Passes a matching event on to target with its type and action unchanged, so the handlers on
 * target receive the same event.
 */
using UnityEngine;

public class ForwardEventToTarget : MonoBehaviour, IHandleEvents {
    public string onEvent;
    public string withAction;
    public GameObject target;
	
    public EventResponse HandleEvent(string type, string action) {
        if (target != null) {
            if (onEvent == "Any" || onEvent == type) {
                if (string.IsNullOrEmpty(withAction) || withAction == action) {
                    // The target's result is not passed back; this handler reports Handled
                    // regardless.
                    Clickable.FireEventOn(target, type, action);
                    return EventResponse.Handled;
                }
            }
        }
        return EventResponse.Unhandled;
    }
}
