/*
 * On a matching event, sends firedEventName with withValue through Player.FireEvent and reports
 * Handled. An onEvent of "Any" and an empty withAction act as wildcards.
 */
using UnityEngine;

public class FirePlayerEvent : MonoBehaviour, IHandleEvents {
    public string firedEventName;
    public string withValue;

    public string onEvent;
    public string withAction;

    public EventResponse HandleEvent(string type, string action) {
        if (onEvent == "Any" || onEvent == type) {
            if (string.IsNullOrEmpty(withAction) || withAction == action) {
                Player.FireEvent(firedEventName, withValue);
                return EventResponse.Handled;
            }
        }
        return EventResponse.Unhandled;
    }
}
