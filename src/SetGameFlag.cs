/*
 * Writes the value of on into flagName when a matching event arrives. With on false it clears the
 * flag, so two of these with different triggers can switch it both ways.
 */
using UnityEngine;

public class SetGameFlag : MonoBehaviour, IHandleEvents {
    public string flagName;
    public bool on;

    public string onEvent;
    public string withAction;

    public EventResponse HandleEvent(string type, string action) {
        if (onEvent == "Any" || onEvent == type) {
            if (string.IsNullOrEmpty(withAction) || withAction == action) {
                Flags.Set(flagName, on);
                return EventResponse.Handled;
            }
        }
        return EventResponse.Unhandled;
    }
}
