/*
 * Keeps Dropsy out of the costume shop until the pendant is given. While control is free, Update
 * chases him out whenever his x is less than the owner's x plus 200, and clicks, hugs and pendant
 * attempts all get the "Hate Clowns" line. Once DropsyHasGivenPendant is set, clicks get thanks
 * and hugs succeed.
 */
using UnityEngine;

public class BehaviourCostumeShopOwner : MonoBehaviour, IHandleEvents {
    AnimationManager manager;
    public Transform WalkOffPoint;
    Dialogue2 hateClowns;
    Dialogue2 thankYou;

    void Start() {
        manager = gameObject.GetComponent<AnimationManager>();
        hateClowns = Dialogue2.Find("Hate Clowns", gameObject);
        thankYou = Dialogue2.Find("Thank You", gameObject);
    }

    public EventResponse HandleEvent(string type, string action) {
        if (type == "Arrive") {
            if (action == "Click" || action == "Eughh") {
                Talk();
            }
            else if (action == "Hug") {
                Hug();
            }
            else if (action.Contains("Pendant")) {
                ShowPendant();
            }
            else {
                return EventResponse.Unhandled;
            }
            return EventResponse.Handled;
        }
        return EventResponse.Unhandled;
    }

    void Update() {
        if (!Director.BlockControl && !Flags.DropsyHasGivenPendant) {
            // Example: with the owner at x = 100 the threshold is 300, so Dropsy at 250 is chased
            // out and Dropsy at 300 is not.
            if (Player.Dropsy.transform.position.x < transform.position.x + 200) {
                YellAtClown();
            }
        }
    }

    void Talk() {
        if (Flags.DropsyHasGivenPendant) {
            manager.TalkingAnimation = "Talk";
            manager.controller.Play("Talk");
            thankYou.Play();
        }
        else {
            manager.TalkingAnimation = "Yell";
            manager.controller.Play("Yell");
            hateClowns.Play();
        }
    }

    void Hug() {
        if (Flags.DropsyHasGivenPendant) {
            manager.PlayCustom("Hug");
            Player.Dropsy.GetComponent<AnimationManager>().PlayCustom("Hug Success Side");
            Flags.HuggedCostumeShopOwner = true;
        }
        else {
            manager.TalkingAnimation = "No";
            hateClowns.Play();
            Player.FireEvent("Shrug", null);
        }
    }

    void YellAtClown() {
        // Dropsy is stopped and the camera snapped to the owner before queuing. The scared step
        // lasts until Dropsy's custom animation ends. Then Finally restores Talk and has the
        // camera follow Dropsy, before he is walked to WalkOffPoint facing right.
        Player.Dropsy.walker.Stop();
        CameraSystem.ActiveInCutscene = false;
        CameraSystem.SnapTo(transform.position);
        Director.Enqueue(new object[] {
            ScriptEvent.Do(() => { manager.TalkingAnimation = "Yell"; hateClowns.Play(); SoundPlayer.Play("Audio/Sounds/Dropsy/scared-1"); Player.Dropsy.manager.PlayCustom("Scared"); })
                       .Until(Player.Dropsy.manager.NotPlayingCustom).Finally(()=> { manager.TalkingAnimation = "Talk"; CameraSystem.Follow(Player.Dropsy.transform, false); }),
            Player.Dropsy.walker.ScriptWalkTo(WalkOffPoint.position.x, WalkOffPoint.position.y, Directions.Right),
        });
    }

    void ShowPendant() {
         manager.TalkingAnimation = "No";
         hateClowns.Play();
         Player.FireEvent("Shrug", null);
    }
}
