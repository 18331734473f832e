/*
 * Removes itemName from the inventory when an event of type onEvent (any type for "Any") arrives
 * with withAction, or with any action if it is empty. It then reports Handled.
 */
using UnityEngine;

public class RemoveInventoryItem : MonoBehaviour, IHandleEvents {
    public string itemName;
    public string onEvent;
    public string withAction;

    public EventResponse HandleEvent(string type, string action) {
        if (onEvent == "Any" || onEvent == type) {
            if (string.IsNullOrEmpty(withAction) || withAction == action) {
                Inventory.Remove(itemName);
                return EventResponse.Handled;
            }
        }
        return EventResponse.Unhandled;
    }
}
