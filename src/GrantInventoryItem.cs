/*
 * On a matching event, adds ItemToGrant to the inventory, popping it from PopFromLocation.
 */
using UnityEngine;

public class GrantInventoryItem : MonoBehaviour, IHandleEvents {
    public string onEvent;
    public string withAction;
    public string ItemToGrant;
    public Transform PopFromLocation;

    public EventResponse HandleEvent(string type, string action) {
        if (onEvent == "Any" || onEvent == type) {
            if (string.IsNullOrEmpty(withAction) || withAction == action) {
                // When the item name equals Strings.ChurchFloorCassette, that string is emptied
                // first. ItemToGrant still holds the name, so the item is still added.
                if (ItemToGrant == Strings.ChurchFloorCassette) {
                    Strings.ChurchFloorCassette = string.Empty;
                }
                Inventory.Add(ItemToGrant, true, PopFromLocation);
                return EventResponse.Handled;
            }
        }
        return EventResponse.Unhandled;
    }
}
