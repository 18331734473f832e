/*
 * Opens CloseupWindow with the show transform on a matching event. When no show is assigned, a
 * child named "Closeup" is used.
 */
using UnityEngine;

public class ShowCloseup : MonoBehaviour, IHandleEvents {
    public Transform show;
    public string onEvent;
    public string withAction;

    public void Start() {
        show = show ?? transform.FindChild("Closeup");
    }

    public EventResponse HandleEvent(string type, string action) {
        if (onEvent == "Any" || onEvent == type) {
            if (string.IsNullOrEmpty(withAction) || action == withAction) {
                if (show != null) {
                    CloseupWindow.Show(show);
                }
                // Handled is returned even when no closeup was found.
                return EventResponse.Handled;
            }
        }
        return EventResponse.Unhandled;
    }
}
