/*
 * Lets Dropsy hug the fridge. An arriving hug turns Dropsy right, plays the side hug and sets
 * HuggedFridge when it completes; other events return Unhandled.
 */
using System;
using UnityEngine;

public class BehaviourHuggableFridge : MonoBehaviour, IHandleEvents
{
    public EventResponse HandleEvent(string type, string action)
    {
        if (type == "Arrive" && action == "Hug")
        {
            Director.Enqueue(
                Player.Dropsy.walker.ScriptTurnTo(Directions.Right),
                Player.Dropsy.manager.ScriptedPlayCustom("Hug Success Side", () =>
                {
                    Flags.HuggedFridge = true;
                })
                );
            return EventResponse.Handled;
        }
        return EventResponse.Unhandled;
    }
}
