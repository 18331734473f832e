/*
 * Turns a matching event into eventToSend and actionToSend fired on targetObject, so one object's
 * event drives another object's handlers.
 */
using UnityEngine;

public class FireEventOnTarget: MonoBehaviour, IHandleEvents {
    public GameObject targetObject;
		
    public string eventToSend;
    public string actionToSend;
		
    public string onEvent;
    public string withAction;

    public EventResponse HandleEvent(string type, string action) {
        if (targetObject != null) {
			if (onEvent == "Any" || onEvent == type) {
				if (string.IsNullOrEmpty(withAction) || withAction == action) {
					// The target's dispatch result is discarded, so a Blocked there still reports
					// Handled here.
					Clickable.FireEventOn(targetObject, eventToSend, actionToSend);
            		return EventResponse.Handled;
				}
			}
		}
        return EventResponse.Unhandled;
    }
}
