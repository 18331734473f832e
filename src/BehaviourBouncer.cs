/*
 * Handles Dropsy arriving at the bouncer. A click plays one of two lines, chosen by HuggedBouncer.
 * A hug plays the bouncer's hug animation, then opens the closeup, then sets the hugged flag.
 */
using UnityEngine;

public class BehaviourBouncer : MonoBehaviour, IHandleEvents {
    AnimationManager manager;
    Transform closeup;

    void Start() {
        manager = GetComponent<AnimationManager>();
        closeup = transform.FindChild("Closeup");
    }

    void Update() {
    }

    public EventResponse HandleEvent(string type, string action) {
        if (type == "Arrive") {
            if (action == "Click") {
                Talk();
            }
            else if (action == "Hug") {
                Director.Enqueue(new object[] {
                    ScriptEvent.Do(() => { manager.PlayCustom("Hug"); }),
                    0.8f,
                    ScriptEvent.Do(() => {
                        // The closeup window is closed by the animation's completion callback,
                        // after Show on the next line has opened it.
                        closeup.GetComponent<AnimationController>().Play("Fisting", () => CloseupWindow.Close());
                        CloseupWindow.Show(closeup);
                    }),
                    1f,
                    ScriptEvent.Do(() => { Flags.HuggedBouncer = true; })
                });
            }
            // Every Arrive action counts as handled, including ones that neither branch acts on.
            return EventResponse.Handled;
        }
        return EventResponse.Unhandled;
    }

    void Talk() {
        Director.Enqueue(new object[] {
             Dialogue2.ScriptPlay(Flags.HuggedBouncer ? "Like Dropsy" : "Busy", gameObject),
        });
    }
}
