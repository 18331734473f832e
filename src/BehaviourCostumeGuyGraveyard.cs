/*
 * Handles the costume shop owner in the graveyard. Giving the Pendant sets DropsyHasGivenPendant,
 * which Update turns into happy idle and talk animations and which also unlocks hugging. Two other
 * items get spoken reactions.
 */
using UnityEngine;

public class BehaviourCostumeGuyGraveyard : MonoBehaviour, IHandleEvents {
    AnimationManager manager;

    void Start() {
        manager = GetComponent<AnimationManager>();
    }

    void Update() {
        // Both branches write both names every frame, so the animations are reset to match the
        // flag each frame.
        if (Flags.DropsyHasGivenPendant) {
            manager.IdleAnimation = "Idle Happy";
            manager.TalkingAnimation = "Talk Happy";
        }
        else {
            manager.IdleAnimation = "Idle";
            manager.TalkingAnimation = "Talk";
        }
    }

    public EventResponse HandleEvent(string type, string action) {
        if (type == "Arrive") {
            if (action == "Pendant") {
                Director.Enqueue(new object[] {
                    Player.Dropsy.ScriptGiveItem("Pendant"),
                    ScriptEvent.Do(() =>{
                        // The flag is set and the pendant removed after the give step and before
                        // the pocketwatch line plays.
                        Flags.DropsyHasGivenPendant = true;
                        Inventory.Remove("Pendant");
                    }),
                    Dialogue2.ScriptPlay("My Pocketwatch?", gameObject),
                });
            }
            else if (action == "Hug" && Flags.DropsyHasGivenPendant) {
                Director.Enqueue(new object[] {
                    ScriptEvent.Do(()=> { manager.PlayCustom("Hug"); }),
                    0.1f,
                    ScriptEvent.Do(()=> { Player.Dropsy.GetComponent<AnimationManager>().PlayCustom("Hug Success Side"); }),
                    1f,
                    ScriptEvent.Do(()=> {Flags.HuggedCostumeShopOwner = true;})
                });
            }
            else if (action == "Birdy's Mom") {
                Director.Enqueue(new object[] {
                    Player.Dropsy.ScriptGiveItem("Birdy's Mom"),
                    Dialogue2.ScriptPlay("Reaction Birdy's Mom", gameObject),
                });
            }
            else if (action == "Eughh") {
                Director.Enqueue(new object[] {
                    Dialogue2.ScriptPlay("Reaction Eughh", gameObject),
                });
            }
            else {
                // Any other item or action is also reported unhandled.
                return EventResponse.Unhandled;
            }

            return EventResponse.Handled;
        }
        return EventResponse.Unhandled;
    }
}
