/*
 * Handles a click on the foreman's crystals. After BrothersReunited, Dropsy gets the crystals, the
 * flag keeps them gone on later loads, and Red Clay Foreman thanks him. Before that, the foreman
 * refuses and Dropsy turns down and shrugs. Both paths close the closeup window first.
 */
using UnityEngine;

public class BehaviourForemanCrystals : MonoBehaviour, IHandleEvents {
    AnimationManager manager;
    Walker walker;

    void Start() {
        walker = gameObject.GetComponent<Walker>();
        manager = gameObject.GetComponent<AnimationManager>();

        if(Flags.DropsyHasCrystals){
            Destroy(gameObject);
        }
    }

    public EventResponse HandleEvent(string type, string action) {
        // Reacts to the Click event type with any action, not to Arrive like the other handlers.
        if (type == "Click") {
            if (Flags.BrothersReunited) {
                CollectCrystals();
            }
            else {
                GetTold();
            }
            return EventResponse.Handled;
        }
        return EventResponse.Unhandled;
    }

    void CollectCrystals() {
        CloseupWindow.Close();
        Inventory.Add("Crystals", true);
        Flags.DropsyHasCrystals = true;
        Destroy(gameObject);
        SoundPlayer.Play("Audio/Sounds/UISounds/incidental-inventory");
        Director.Enqueue(new object[]{
                 Dialogue2.ScriptPlay("Like Dropsy", GameObject.Find("Red Clay Foreman")),
        });
    }

    void GetTold() {
        CloseupWindow.Close();
        Director.Enqueue(new object[]{
                 Dialogue2.ScriptPlay("No Thank You", GameObject.Find("Red Clay Foreman")),
                 Player.Dropsy.walker.ScriptTurnTo(Directions.Down, () => {Player.Dropsy.manager.PlayCustom("Shrug");}),
            });
    }
}
