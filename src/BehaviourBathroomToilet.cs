/*
 * Plays Dropsy's potty routine when he arrives at the toilet from a click, marks it used and
 * rechecks the achievement; any other event is left unhandled.
 */
using UnityEngine;

/// <summary>
/// The bathroom's toilet, used as the potty is.
/// </summary>
public class BehaviourBathroomToilet : MonoBehaviour, IHandleEvents
{
    public static bool Used = false;

    public EventResponse HandleEvent(string type, string action)
    {
        if (type == "Arrive" && action == "Click")
        {
            Player.Dropsy.walker.SetDirection(Directions.UpLeft);
            Director.Enqueue(
                Player.Dropsy.manager.ScriptedPlayCustom("Potty Start"),
                2,
                ScriptEvent.Do(Dropsy.SoundFart),
                1,
                ScriptEvent.Do(Dropsy.SoundFart),
                0.5,
                Player.Dropsy.manager.ScriptedPlayCustom("Potty End")
            );
            // Set when the routine is queued, not when it ends; static, so it holds across loads.
            Used = true;
            Achievements.CheckARegularClown();
            return EventResponse.Handled;
        }
        return EventResponse.Unhandled;
    }
}
