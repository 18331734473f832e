/*
 * Lets Dropsy take the church sandwich only while the preacher is distracted; otherwise the
 * preacher tells him to go away. Once the sandwich is collected, the flag destroys it on later
 * loads.
 */
using UnityEngine;

public class BehaviourChurchSandwich : MonoBehaviour, IHandleEvents {
    BehaviourPreacher preacher;

    void Start() {
        // The preacher is looked up before the collected check, so Church Preacher with its
        // BehaviourPreacher must exist even when the sandwich is about to be destroyed.
        preacher = GameObject.Find("Church Preacher").GetComponent<BehaviourPreacher>();

        if (Flags.CollectedSandwich) {
            Destroy(gameObject);
        }
    }

    public EventResponse HandleEvent(string type, string action) {
        if (type == "Arrive" && action == "Click") {
            if (preacher.IsDistracted) {
                CollectSandwich();
            }
            else {
                GetTold();
            }
            return EventResponse.Handled;
        }
        return EventResponse.Unhandled;
    }

    void CollectSandwich() {
        Inventory.Add("Sandwich", true, transform);
        Flags.CollectedSandwich = true;
        Destroy(gameObject);
        SoundPlayer.Play("Audio/Sounds/UISounds/incidental-inventory");
    }

    void GetTold() {
        if (!preacher.IsDistracted) {
            preacher.TellDropsyToGoAway();
        }
    }
}
