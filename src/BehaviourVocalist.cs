/*
 * A band singer who answers talk, hug and business-card actions on arrival. Its replies depend on
 * flags about the band's job.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(AnimationManager))]
public class BehaviourVocalist : MonoBehaviour, IHandleEvents {

	AnimationManager manager;

	void Start() {
		manager = gameObject.GetComponent<AnimationManager>();
	}

	public EventResponse HandleEvent(string type, string action) {
		if (type == "Arrive") {
			if (action == "Click") {
				Talk();
			} else if (action == "Hug") {
				Hug();
			} else if (action == "Business Card" && !Flags.BandHasJob) {
				BehaviourDrummer.BandGetsGig(gameObject);
			} else {
				return EventResponse.Unhandled;
			}
			return EventResponse.Handled;
		}
		return EventResponse.Unhandled;
	}

	void Talk() {
		// For example, before the job, with the engine checked and the drummer not yet spoken to,
		// the line is "See Drummer". After the job it is always "Rock On".
		Director.Enqueue(
			Dialogue2.ScriptPlay(
				Flags.BandHasJob
					? "Rock On"
					: Flags.DropsyCheckedEngine && !Flags.DropsyTalkedToDrummer
						? "See Drummer"
						: "Help Get Job",
				gameObject
			)
		);
	}

	void TalkToDrummerAboutGig() {
	}

	void Hug() {
		if (Flags.BandHasJob) {
			Director.Enqueue(
				ScriptEvent.Do(() => {
					// HuggedVocalist is set in the callback, so it is recorded only after Dropsy's
					// hug animation completes.
					Player.Dropsy.manager.PlayCustom("Hug Success Side", () => { Flags.HuggedVocalist = true; });
					manager.PlayCustom("Hug");
				})
			);
		} else {
			Director.Enqueue(
				ScriptEvent.Do(() => {
					Player.Dropsy.manager.PlayCustom("Hug Stumble");
					manager.PlayCustom("Hug Refuse");
				})
			);
		}
	}
}
