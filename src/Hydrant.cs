/*
 * Handles arrivals at a hydrant. When Eughh arrives, Dropsy stops, and a sniff sound, the Pee
 * animation and a per-room flag are queued in that order. In the scene named Farm Main, a Hug
 * arrival walks Dropsy to the gnome hug point instead. The hug animation's callback then sets the
 * hugged-gnome flag.
 */
using System;
using UnityEngine;

public class Hydrant : MonoBehaviour, IHandleEvents
{
	public EventResponse HandleEvent(string type, string action)
	{
		if (action == "Eughh" && Player.Dropsy != null)
		{
			Player.Dropsy.walker.Stop();
		}

		if (type == "Arrive" && action == "Eughh")
		{
			if (Player.Dropsy != null)
			{
				Player.Dropsy.walker.Stop();
			}

			// The flag name includes the scene name, for example "Marked Hydrant Farm Main", so
			// each room's hydrant is marked separately.
			Director.Enqueue(
				SoundPlayer.ScriptPlay("Audio/Sounds/new sounds/companion sounds/eughh-sniff-pee"),
				Player.Eughh.manager.ScriptedPlayCustom("Pee"),
				ScriptEvent.Do(() => Flags.Set("Marked Hydrant " + RoomProperties.CurrentSceneName, true))
			);

			return EventResponse.Handled;
		}

		if (RoomProperties.CurrentSceneName == "Farm Main" && type == "Arrive" && action == "Hug")
		{
			HugGnome();
			return EventResponse.Handled;
		}

		return EventResponse.Unhandled;
	}

	private void HugGnome()
	{
		Transform target = GameObject.Find("GnomeHugPoint").transform;
		Director.Enqueue(
			Player.Dropsy.walker.ScriptWalkTo(target.position.x, target.position.y, Directions.Left),
			Player.Dropsy.manager.ScriptedPlayCustom("Hug Success Low", () =>
			{
				Flags.HuggedGnome = true;
			})
		);
	}
}
