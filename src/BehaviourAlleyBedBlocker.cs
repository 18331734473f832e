/*
 * Blocks the alley bed until the homeless lady has eaten, then deactivates itself. On arrival it
 * stops her custom animation and queues Dropsy turning down-left, her "No Dropsy" line, a sad
 * sound and a sigh.
 */
using UnityEngine;

public class BehaviourAlleyBedBlocker : MonoBehaviour, IHandleEvents {
    Walker walker;
    AnimationManager manager;
    GameObject homelesslady;


    void Start() {
        walker = gameObject.GetComponent<Walker>();
        manager = gameObject.GetComponent<AnimationManager>();
        homelesslady = GameObject.Find("Homeless Lady");
    }

    void Update() {
        if (Flags.HomelessLadyHasEaten == true) {
            // Once the object is inactive, Update no longer runs, so the flag check ends here.
            gameObject.SetActive(false);
        }
    }

    public EventResponse HandleEvent(string type, string action) {
        // If no object named Homeless Lady was found at Start, every event is reported unhandled.
        if (homelesslady != null) {
            homelesslady.GetComponent<AnimationManager>().StopCustom();
            if (type == "Arrive") {
                    Director.Enqueue(new object[] {
                        Player.Dropsy.walker.ScriptTurnTo(Directions.DownLeft),
                        Dialogue2.ScriptPlay("No Dropsy", homelesslady),
                        ScriptEvent.Do(Dropsy.SoundSad),
                        Player.Dropsy.manager.ScriptedPlayCustom("Sad Sigh")
                    });
                    return EventResponse.Handled;
            }
        }
        return EventResponse.Unhandled;
    }
}
