using System;
using UnityEngine;

public class BehaviourHydrantBot : MonoBehaviour, IHandleEvents {
    AnimationManager manager;
    Walker walker;
    Transform peepoint, hugpoint;

    void Start() {
        manager = GetComponentInChildren<AnimationManager>();
        walker = GetComponentInChildren<Walker>();
		// The snack cake room has no pee or hug points, so hug and pee there happen where the player
		// stands.
		if (Application.loadedLevelName.ToLower() != "snack cake complex main") {
			peepoint = GameObject.Find("HydrantBotPeePoint").transform;
			hugpoint = GameObject.Find("HydrantBotHugPoint").transform;
		}
        //destroy ourselves if we're not in the proper place.
        if (RoomProperties.CurrentSceneName.ToLower() != "skyscraper reception" && RoomProperties.PreviousSceneName != null && RoomProperties.PreviousSceneName.ToLower() != "road farm east") {
            Destroy(gameObject);
        }
    }

	void Update() {
		//Hack for snack cake factory
		if (Application.loadedLevelName.ToLower() == "snack cake complex main") {
			//Don't go into the factory unless we've gone through the corridor with dropsy and gone down. We're too lazy
			//these days to put this in a BlockPlayerWalk script or somesuch.
			var dropsyPosition = Player.Dropsy.transform.position;
			//We're gonna walk into the cave after following dropsy for a while.
			if (dropsyPosition.x > -192f && walker.IsStopped())
				walker.WalkTo(-72f, 0f, Directions.None, () => { Destroy(gameObject); });
		}
	}

	public EventResponse HandleEvent(string type, string action) {

		if (type == "Arrive") {
			if (action == "Click") {
				Talk();
			} else if (action == "Hug") {
				Hug();
			} else if (action == "Eughh") {
				Pee();
			} else {
				return EventResponse.Unhandled;
            }
			return EventResponse.Handled;
		}

		return EventResponse.Unhandled;

	}

	void Talk() {
		Director.Enqueue(Dialogue2.ScriptPlay("New Miracle Cake", gameObject));
	}

	void Hug() {
		Director.Enqueue(
			Player.Dropsy.walker.ScriptWalkTo(hugpoint != null ? hugpoint : Player.Dropsy.transform, Directions.Left, () => {
				Player.Dropsy.manager.PlayCustom("Hug Success Low");
				Flags.HuggedHydrantBot = true;
			})
		);
	}

	void Pee() {
		Director.Enqueue(
			Player.Eughh.walker.ScriptWalkTo(peepoint != null ? peepoint : Player.Eughh.transform, Directions.Left, () => {
				Player.Eughh.manager.PlayCustom("Pee");
				// The flag name carries the current scene, so each room's hydrant is marked on its
				// own.
				Flags.Set("Marked Hydrant " + RoomProperties.CurrentSceneName, true);
			}),
			3.0,
			manager.ScriptedPlayCustom("Angry Down"),
			manager.ScriptedPlayCustom("Short Out")
		);
	}
}
