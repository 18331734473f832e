/*
 * An NPC that answers a click with one dialogue line and a hug with paired hug animations, once
 * the player arrives. Every other action is left unhandled.
 */
using UnityEngine;

public class BehaviourSnackCakeMan : MonoBehaviour, IHandleEvents {
	Walker walker;
	AnimationManager manager;

	void Start() {
		walker = gameObject.GetComponent<Walker>();
		manager = gameObject.GetComponent<AnimationManager>();
	}

	void Update() {
		
	}

	public EventResponse HandleEvent(string type, string action) {
		if (type == "Arrive") {
			if (action == "Click") {
				Talk();
			} else if (action == "Hug") {
				Hug();
			} else {
				return EventResponse.Unhandled;
			}
			return EventResponse.Handled;
		}
		return EventResponse.Unhandled;
	}

	void Talk() {
		Director.Enqueue(Dialogue2.ScriptPlay("Miracle Cakes Coming Soon", gameObject));
	}

	void Hug() {
		Director.Enqueue(
			ScriptEvent.Do(() => {
				Player.Dropsy.manager.PlayCustom("Hug Success Side");
				manager.PlayCustom("Hug");
			})
		);
	}
}
