/*
 * Keeps the flowerpot's state across visits with two flags. Awake restores Taken, Fall or Idle and
 * jumps to the last frame of that clip. A ledge grab plays the bee-sting closeup and knocks the
 * pot down, and a ground grab puts the flower in the inventory.
 */
using UnityEngine;

public class BehaviourFlowerpot : MonoBehaviour, IHandleEvents {
    AnimationController controller;

    void Awake() {
        controller = GetComponent<AnimationController>();
        // Taken is checked first, so a pot that has both fallen and been taken shows Taken.
        if (Flags.FlowerpotHasBeenTaken) {
            controller.Play("Taken");
        }
        else if (Flags.FlowerpotHasFallen) {
            controller.Play("Fall");
        }
        else {
            controller.Play("Idle");
        }
        controller.SkipToLastFrame();
    }

    public EventResponse HandleEvent(string type, string action) {
        if (type == "Ledge Grab") {
            GrabFromLedge();
            return EventResponse.Handled;
        }
        else if (type == "Ground Grab") {
            GrabFromGround();
            return EventResponse.Handled;
        }
        return EventResponse.Unhandled;
    }

    void GrabFromLedge() {
        // The flag is set before the cutscene is queued, so the pot already counts as fallen while
        // the sting plays.
        Flags.FlowerpotHasFallen = true;
        var beesting = GameObject.Find("Bee Closeup");
        var stingcon = beesting.GetComponent<AnimationController>();
        Director.Enqueue(new object[] {
            ScriptEvent.Do(() => { 
                stingcon.Play("Sting");
                stingcon.Restart();
                CloseupWindow.Show(beesting.transform);
                SoundPlayer.Play("Audio/Sounds/new sounds/misc new sounds/beestingcloseup");
            }).Until(stingcon.HasFinished).Finally(() => {
                // Runs once the sting has finished: it closes the closeup, plays the break sound,
                // switches the pot to Fall and scares Dropsy.
                CloseupWindow.Close();
                SoundPlayer.Play("Audio/Sounds/new sounds/misc new sounds/flower-pot-fall-break");
                controller.Play("Fall");
                Player.Dropsy.EnqueueScared();
            }),
        });
    }

    void GrabFromGround() {
        Inventory.Add("Flower with Soil", true);
        SoundPlayer.Play("Audio/Sounds/UISounds/incidental-inventory");
        Flags.FlowerpotHasBeenTaken = true;
        controller.Play("Taken");
    }
}
