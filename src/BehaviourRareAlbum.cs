/*
 * Controls a rare album near the shaman. A "Birdy" arrival knocks it down if the shaman is scared;
 * otherwise the shaman responds. Awake clears AlbumIsOnGround when the generator is on.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(AnimatedObject))]
public class BehaviourRareAlbum : MonoBehaviour, IHandleEvents {
	AnimationController controller;
	BehaviourRCVShaman shaman;

	void Awake() {
		controller = gameObject.GetComponentInChildren<AnimationController>();
		// The shaman is found by name in Awake, and GetTold needs it.
		shaman = GameObject.Find("Red Clay Shaman").GetComponent<BehaviourRCVShaman>();
		if (Flags.GeneratorIsOn)
			Flags.AlbumIsOnGround = false;
	}

	public EventResponse HandleEvent(string type, string action) {
		if (type == "Arrive") {
			if (action == "Birdy") {
				if (Flags.ShamanIsScared)
					CollectAlbum();
				else
					GetTold();
			}
			// Every Arrive counts as handled, including actions other than Birdy.
			return EventResponse.Handled;
		}
		return EventResponse.Unhandled;
	}

	void CollectAlbum() {
		// Until holds the queue until the fall animation finishes, so AlbumIsOnGround is set only
		// after the album lands.
		Director.Enqueue(
			ScriptEvent.Do(() => controller.Play("Fall"))
				.Until(controller.HasFinished),
			ScriptEvent.Do(() => Flags.AlbumIsOnGround = true)
		);
	}

	void GetTold() {
		// After the reunion the shaman hands the record over. Before it, he only sends Dropsy
		// away.
		if (Flags.BrothersReunited) {
			Director.Enqueue(
				shaman.GetComponent<Walker>().ScriptTurnTo(Directions.Left, null),
				Player.Dropsy.walker.ScriptWalkTo(-115f, -60f, Directions.Right, null),
				Dialogue2.ScriptPlay("Give Record Away", gameObject),
				ScriptEvent.Do(() => {
					Inventory.Add("Rare Album");
					SoundPlayer.Play("Audio/Sounds/UISounds/incidental-inventory");
					Flags.DropsyHasRareAlbum = true;
				})
			);
		} else {
			shaman.TellDropsyToGoAway();
		}
	}
}
