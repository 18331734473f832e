/*
 * Controls the church shutter lock. Start restores the opened state from
 * Flags.ChurchShutterOpened; at night the shutter itself is left as it is. Arriving with the
 * Shutter Key removes the key, sets the flag, disables the collider and plays the unlock and
 * opening animations. BehaviourPreacher's Update watches that flag to start its enlightenment
 * cutscene.
 */
using UnityEngine;

public class BehaviourShutterLock : MonoBehaviour, IHandleEvents {

    AnimationController shutterController;
    AnimationController lockController;    
    PolygonCollider2D collider;

    void Start() {
        lockController = GetComponent<AnimationController>();
        shutterController = GameObject.Find("Shutter").GetComponent<AnimationController>();
        collider = GetComponent<PolygonCollider2D>();

        if (Flags.ChurchShutterOpened){ 
            lockController.Play("Unlocked", null, -1);
        // Only the shutter animation depends on the time of day. The lock animation and the
        // collider change apply whenever the flag is set.
        if(Clock.CurrentTime!=TimeOfDay.Night)
            shutterController.Play ("Open", null, -1);
        collider.enabled = false;
        }
    }

    void OpenShutter() {

        Inventory.Remove("Shutter Key");
        Flags.ChurchShutterOpened = true;
        // Disabling the collider stops the lock being used again after it opens.
        collider.enabled = false;
        lockController.Play("Unlocked", null, -1);
        shutterController.Play("Opening", null, -1);
    }

    public EventResponse HandleEvent(string type, string action) {
        // Only the Shutter Key on arrival is taken. Everything else returns Unhandled.
        if (type == "Arrive" && action == "Shutter Key") {

            OpenShutter();

        } else {
            return EventResponse.Unhandled;
        }

        return EventResponse.Handled;
    }

}
