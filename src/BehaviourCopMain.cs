/*
 * Runs the cop's reactions around BootleggerArrested. Giving Retro Game 1 before the arrest plays
 * the arrest cutscene, which sets the flag. From then on Update keeps the cop talking and idling
 * happily, his click line changes, and hugs succeed instead of getting yelled at.
 */
using UnityEngine;

public class BehaviourCopMain : MonoBehaviour, IHandleEvents {
    Walker walker;
    AnimationManager manager;
    public Sprite GiveGame;

    void Start() {
        walker = gameObject.GetComponent<Walker>();
        manager = gameObject.GetComponent<AnimationManager>();
    }

    void Update() {
        if (Flags.BootleggerArrested) {
            manager.TalkingAnimation = "Talk Happy";
            manager.IdleAnimation = "Idle Happy";
        }
    }

    public EventResponse HandleEvent(string type, string action) {
        if (type == "Arrive") {
            // After the arrest, giving the game again falls through to the final else and is
            // reported unhandled.
            if (action == "Retro Game 1" && !Flags.BootleggerArrested) {
                ArrestBootlegger();
            }
            else if (action == "Click") {
                Talk();
            }
            else if (action == "Hug") {
                Hug();
            }
            else {
                return EventResponse.Unhandled;
            }
            return EventResponse.Handled;
        }
        return EventResponse.Unhandled;
    }

    void ArrestBootlegger() {
        // Set right away so the arrest dialogue uses the happy animation, well before the flag
        // that makes Update set it.
        manager.TalkingAnimation = "Talk Happy";
        // The flag flips, the game leaves the inventory and the puzzle sound plays only near the
        // end, after the fade out, the fade in and the thank-you line.
        Director.Enqueue(new object[] { 
            ScriptEvent.Do(Player.Dropsy.GiveItem, "Retro Game 1").Until(Player.Dropsy.manager.NotPlayingCustom),
            0.1f,
            ScriptEvent.Do(()=> { manager.PlayCustom("Ponder"); }).Until(manager.NotPlayingCustom),
            ScriptEvent.Do(()=> {Dialogue2.Find("Arrest Bootlegger", gameObject).Play(); }),
            7f,
            ScreenFader.ScriptFadeOut(),
            3f,
            ScreenFader.ScriptFadeIn(),
            1f,
            ScriptEvent.Do(()=> { Dialogue2.Find("Like Dropsy", gameObject).Play(); }),
            3f,
            ScriptEvent.Do(()=> { Flags.BootleggerArrested = true; Inventory.Remove("Retro Game 1"); SoundPlayer.Play("Audio/Sounds/UISounds/incidental-puzzlesolve"); }),
            1f,
            ScriptEvent.Do(()=> { Player.Dropsy.manager.PlayCustom("Dance"); Dropsy.SoundDelighted(); }),
            2f,
        });
    }

    void Talk() {
        Director.Enqueue(new object[] {
            Dialogue2.ScriptPlay(Flags.BootleggerArrested ? "Like Dropsy" : "Yell At Dropsy", gameObject),
        });
    }

    void Hug() {
        if (Flags.BootleggerArrested) {
            Director.Enqueue(new object[] {
                ScriptEvent.Do(()=> { 
                    Player.Dropsy.manager.PlayCustom("Hug Success Side", 
                     () => {Flags.HuggedCop = true;});
                    manager.PlayCustom("Hug");
                }),
            });
        } else {
            Director.Enqueue(new object[] {
                Dialogue2.ScriptPlay("Yell At Dropsy", gameObject),
            });
        }
    }
}
