/*
 * Moves the birdman across two scenes using three flags. A refused hug in City North sends him out
 * through an exit and sets BirdmanGoneToArgue. In City Costume Shop, Update then starts his
 * argument with the clerk, which ends by setting BirdmanArgued. After that, a hug makes him ditch
 * the mask and walk off. Start destroys him in any scene where the flags say he is elsewhere, and
 * Update swaps his idle and walking animations as the flags change.
 */
using UnityEngine;

public class BehaviourChickenman : MonoBehaviour, IHandleEvents {
    Walker walker;
    AnimationManager manager;

    void Start() {
        manager = GetComponent<AnimationManager>();
        walker = GetComponent<Walker>();
        //destroy birdman if necessary
        if (Flags.BirdmanDitchedMask
            || Flags.BirdmanGoneToArgue && !Flags.BirdmanArgued
            && Application.loadedLevelName == "City North"
            || (Flags.BirdmanArgued || !Flags.BirdmanGoneToArgue)
            && Application.loadedLevelName == "City Costume Shop")
        {
            // && binds tighter than ||, so he is removed in three cases: once the mask is ditched,
            // in City North while he is away arguing, or in the costume shop unless he is there to
            // argue and has not argued yet.
            Destroy(gameObject);
        }
        // This still runs after Destroy above, because Unity destroys objects at the end of the
        // frame.
        if (Application.loadedLevelName == "City Costume Shop") {
            // Only the costume-shop copy has its child DayNightTint switched off.
            gameObject.GetComponentInChildren<DayNightTint>().enabled = false;
        }
    }

    void Update() {
        if (Flags.BirdmanArgued) {
            // The flags are read every frame, so the animation names follow them as soon as they
            // flip, even in the middle of a scene.
            manager.IdleAnimation = "Smoke";
        }
        if (Flags.BirdmanDitchedMask) {
            manager.WalkingAnimation = "Storm";
        }
        // Fires only when control is free and before the argument, so the argument cutscene starts
        // once rather than every frame while it plays, or again on a later visit.
        if (Flags.BirdmanGoneToArgue && !Flags.BirdmanArgued && !Flags.BirdmanDitchedMask && Application.loadedLevelName == "City Costume Shop" && !Director.BlockControl) {
            GetYelledAt();
        }
    }
    
    public EventResponse HandleEvent(string type, string action) {
        // Before the argument a hug is refused; after it, the hug succeeds.
        if (type == "Arrive" && action == "Hug") {
            if (!Flags.BirdmanArgued) {
                RefuseHug();
            } else {
                GetHugged();
            }
            return EventResponse.Handled;
        }
        else if (type == "Arrive" && action == "Click") {
            Squawk();
            return EventResponse.Handled;
        }
        return EventResponse.Unhandled;
    }

    void Squawk() {
        // Before the argument the line is followed by flashing the Hug toolbar icon and a 3.0
        // entry; afterwards only the other line plays.
        if (!Flags.BirdmanArgued) {
            Director.Enqueue(new object[] {
                Dialogue2.ScriptPlay("Dislike Clown Hugs", gameObject),
                ScriptEvent.Do(() => Toolbar.FlashIcon("Hug")),
                3.0
            });
        } else {
            Director.Enqueue(new object[] {
                Dialogue2.ScriptPlay("Hate Clown Hugs", gameObject),
            });
        }
    }

    void RefuseHug() {
        // The exit's WalkOffPoint child is looked up before queuing. The walk-off callback
        // destroys him and sets BirdmanGoneToArgue, which lets the costume-shop copy survive its
        // Start check.
        var exit = GameObject.Find("Exit to City Costume Shop").transform.FindChild("WalkOffPoint");
        Director.Enqueue(new object[] {
            ScriptEvent.Do(() => {
                manager.PlayCustom("Avoid");
                Player.Dropsy.manager.PlayCustom("Hug Stumble", null, 19, () => {Dropsy.SoundSad();});
            }).Until(Player.Dropsy.manager.NotPlayingCustom),
            manager.ScriptedPlayCustom("Sigh"),

            walker.ScriptWalkTo(exit.position, Directions.None, 
                () => {
                Destroy(gameObject);
                Flags.BirdmanGoneToArgue = true;
                }),
            1.0,
        });
        Player.Dropsy.EnqueueShrug();
    }

    /// <summary>
    /// Faces left and has the camera follow him. He then alternates his lines with the clerk's yell
    /// twice, and each yell lasts until its dialogue finishes. The second yell restores the clerk's
    /// Talk animation. After a sigh he walks to (144, 22), and the callback destroys him, sets
    /// BirdmanArgued so Update stops triggering this, and hands the camera back to Dropsy.
    /// </summary>
    void GetYelledAt() {
        float endPointX = 144;
        float endPointY = 22;
        var endPoint = new Vector3(endPointX, endPointY);
        walker.SetDirection(Directions.Left);
        CameraSystem.Follow(transform, true);
        // An object named Costume Shop Clerk must exist, or the GetComponent call below throws on
        // null.
        var clerk = GameObject.Find("Costume Shop Clerk");
        var yell = Dialogue2.Find("Yell At Employee", clerk);
        var clerkManager = clerk.GetComponent<AnimationManager>();
        Director.Enqueue(new object[] {
            Dialogue2.ScriptPlay("Hate Clown Hugs", gameObject),
            ScriptEvent.Do(() => { clerkManager.TalkingAnimation = "Yell"; yell.Play(); }).Until(yell.IsFinished),

            Dialogue2.ScriptPlay("Hate Clowns", gameObject),
            ScriptEvent.Do(() => { clerkManager.TalkingAnimation = "Yell";  yell.Play(); }).Until(yell.IsFinished)
                      .Finally(()=> {clerkManager.TalkingAnimation = "Talk";}),
            manager.ScriptedPlayCustom("Sigh"),

            walker.ScriptWalkTo(endPoint, Directions.None, () => {
                Destroy(gameObject);
                Flags.BirdmanArgued = true;
                CameraSystem.Follow(Player.Dropsy.transform, false);
            }),
        });
    }

    /// <summary>
    /// The hug step lasts until Dropsy's custom animation ends. The Angry animation's callback sets
    /// both flags and starts a plain WalkTo to BirdmanExitPoint, which is not itself a queued step.
    /// </summary>
    void GetHugged() {
        var exit = GameObject.Find("BirdmanExitPoint").transform;
        Director.Enqueue(new object[] {
            ScriptEvent.Do(() => { 
                manager.PlayCustom("Hugged");
                Dropsy.SoundHug();
                Player.Dropsy.manager.PlayCustom("Hug Success Side");
            }).Until(Player.Dropsy.manager.NotPlayingCustom),

            manager.ScriptedPlayCustom("Angry", () => {
                Flags.BirdmanDitchedMask = true;
                Flags.HuggedBirdman = true;
                walker.WalkTo(exit.position, Directions.None, () => {
                    Destroy(gameObject);
                });
            }),

            SoundPlayer.ScriptPlay("Audio/Sounds/Characters/People Speech/man-yell-loop"),
            ScriptEvent.Do(Dropsy.SoundDelighted),
            Player.Dropsy.manager.ScriptedPlayCustom("Dance"),
        });
    }
}
