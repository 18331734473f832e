/*
 * Handles the preacher in the playground. Arriving with the Shutter Key plays Dropsy's give
 * animation, then a dialogue. A click or hug plays a short dialogue, and then Dropsy turns away
 * with a sad sigh and sound. Any other Arrive action and every other event type returns Unhandled.
 */
using UnityEngine;

public class BehaviourPreacherPlayground : MonoBehaviour, IHandleEvents {

    // Member State
    Walker walker;
    AnimationManager manager;

    void Start () {

        walker = gameObject.GetComponent<Walker>();
        manager = gameObject.GetComponent<AnimationManager>();

    }

    public EventResponse HandleEvent(string type, string action) {

        if (type == "Arrive") {

            if (action == "Shutter Key") {

                GiveShutterKey();

            } else if (action == "Click" || action == "Hug") {

                Talk();

            } else {
                return EventResponse.Unhandled;
            }

            return EventResponse.Handled;
        }
        
        return EventResponse.Unhandled;
    }

    void GiveShutterKey() {

        Director.Enqueue(

            ScriptEvent.Do(Player.Dropsy.GiveItem, "Shutter Key").Until(Player.Dropsy.manager.NotPlayingCustom),
            0.5f,
            Dialogue2.ScriptPlay("Think About Husband", gameObject)

        );
    }

    void Talk() {

        Director.Enqueue(

            Dialogue2.ScriptPlay("...", gameObject),
            Player.Dropsy.walker.ScriptTurnTo(Directions.DownRight, () => {
                // This runs as the callback of the turn, so the sigh starts only once Dropsy faces
                // down-right.
                Player.Dropsy.manager.PlayCustom("Sad Sigh");
                Dropsy.SoundSad();
            })
        );
    }
}
