/*
 * Answers clicks on the club door by time of day. At night or dawn, unless the bouncer has been
 * hugged, Dropsy walks to (120, -40) facing left and the bouncer refuses entry. At other times he
 * walks to the same point facing down and shrugs.
 */
using UnityEngine;

public class BehaviourClubDoor : MonoBehaviour, IHandleEvents {
    AnimationManager anim;

    void Start() {
        anim = GetComponent<AnimationManager>();
    }

    public EventResponse HandleEvent(string type, string action) {
        Dropsy dropsy = Player.Dropsy;
        if (type == "Arrive" && action == "Click") {
            if (Clock.CurrentTime == TimeOfDay.Night || Clock.CurrentTime == TimeOfDay.Dawn) {
                // When the bouncer has been hugged nothing is queued, yet the click still returns
                // Handled.
                if (!Flags.HuggedBouncer) {
                Director.Enqueue(new object[] {
                    ScriptEvent.Do(() => { 
                        dropsy.walker.WalkTo(120, -40, Directions.Left);
                        SoundPlayer.Play("Audio/Sounds/Characters/People Speech/man-6");
                    }),
                    0.1,
                    Dialogue2.ScriptPlay("No Entry", GameObject.Find("Bouncer")),
                });
                }
            }
            else {
                Director.Enqueue(new object[] {
                    ScriptEvent.Do(() => { 
                        dropsy.walker.WalkTo(120, -40, Directions.Down);
                        Player.FireEvent("Shrug", null);
                    }),
                });
            }
            return EventResponse.Handled;
        }
        return EventResponse.Unhandled;
    }
}
