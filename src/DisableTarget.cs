/*
 * On a matching event, deactivates target. An onEvent of "Any" matches every type, and an empty
 * withAction matches every action.
 */
using UnityEngine;

public class DisableTarget : MonoBehaviour, IHandleEvents {
    public string onEvent;
    public string withAction;
    public GameObject target;

    public EventResponse HandleEvent(string type, string action) {
        if (onEvent == "Any" || onEvent == type) {
            if (string.IsNullOrEmpty(withAction) || withAction == action) {
                if (target != null) {
                    target.SetActive(false);
                }
                // Handled is returned even with no target set, so the match alone counts as
                // handled.
                return EventResponse.Handled;
            }
        }
        return EventResponse.Unhandled;
    }
}
