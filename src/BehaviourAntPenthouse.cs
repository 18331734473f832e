/*
 * Runs the ant's job offer in the penthouse and the reminder that follows it. Start shows the
 * sitting ant and hides the standing one. Update watches the player's x position. On the first
 * approach it calls JobOffer, which sets DropsyHasTakenJob and queues one long Director sequence:
 * walks, dialogue, a hug and camera moves, with the two ant objects swapped by toggling their
 * sprite renderers. Once the job is taken, a closer approach queues the reminder dialogue through
 * Talk.
 */
using System;
using UnityEngine;

public class BehaviourAntPenthouse : MonoBehaviour {

	AnimationManager manager;
	Walker walker;
	/// <summary>
	/// Two scene objects stand for the same character. Exactly one of their sprite renderers is
	/// enabled at a time, so the ant seems to stand up and sit down.
	/// </summary>
	Transform ant, antSit;
	/// <summary>
	/// Only Talk sets this, and nothing resets it, so the reminder plays once for each instance.
	/// </summary>
	bool talked;

	void Awake() {

	}

	void Start() {
		manager = GetComponentInChildren<AnimationManager>();
		walker = GetComponent<Walker>();
		ant = GameObject.Find("Ant").transform;
		antSit = GameObject.Find("Ant Sitting").transform;
		// This is the resting state. JobOffer swaps to the standing ant and swaps back at the end
		// of the cutscene.
		ant.GetComponentInChildren<SpriteRenderer>().enabled = false;
		antSit.GetComponentInChildren<SpriteRenderer>().enabled = true;
	}

	void Update() {
		// Within 100 units to the left, the job offer fires once; after that only within 50 units
		// does Talk run, once a visit.
		if (!Director.BlockControl && Player.Current.transform.position.x < transform.position.x + 100 && !Flags.DropsyHasTakenJob)
			JobOffer();
		else if (!Director.BlockControl && !talked && Player.Current.transform.position.x < transform.position.x + 50)
			Talk();
	}

	void Talk() {
		if (!Flags.DropsyHasTakenJob)
			JobOffer();
		else {
			// Set first so Update does not talk again once the walk back into range ends.
			talked = true;
			// Both the Dropsy walker and the current player's walker are sent to the same spot, so
			// whichever character is controlled lines up before the dialogue.
			Director.Enqueue(
				Player.Dropsy.walker.ScriptWalkTo(-85, -57, Directions.Left, null),
				Player.Current.walker.ScriptWalkTo(-85, -57, Directions.Left, null),
				Dialogue2.ScriptPlay("Go To Megacircus",
					GameObject.Find("Ant Sitting")),
				ScriptEvent.Do(() => WorldMap.EnqueueShowPoint("Megacircus Marker"))
			);
		}
	}

	void JobOffer() {
		var dropsy = Player.Dropsy;
		// The flag is set before anything is queued. On the next Update the first branch then
		// fails, so the cutscene is not queued a second time while it plays.
		Flags.DropsyHasTakenJob = true;
		CameraSystem.Follow(antSit.transform, false);
		Director.Enqueue(
			Player.Dropsy.walker.ScriptWalkTo(-89f, -57f, Directions.Left, null),
			Player.Current.walker.ScriptWalkTo(-89f, -57f, Directions.Left, null),
			Dialogue2.ScriptPlay("Welcome", GameObject.Find("Ant Sitting")),
			1f,
			ScriptEvent.Do(() => {
				// The suit animations are set before the standing ant is moved to (-180, -40) and
				// shown, so it never appears in its sitting-room look.
				ant.GetComponent<AnimationManager>().IdleAnimation = "Idle Suit";
				ant.GetComponent<AnimationManager>().WalkingAnimation = "Walk Suit";
				ant.GetComponent<AnimationManager>().TalkingAnimation = "Talk Suit";
				ant.GetComponent<Walker>().SetDirection(Directions.Right);
				ant.transform.position = new Vector3(-180f, -40f, 0f);
				ant.GetComponentInChildren<SpriteRenderer>().enabled = true;
				antSit.GetComponentInChildren<SpriteRenderer>().enabled = false;
				CameraSystem.Follow(ant.transform, false);
			}),
			ant.GetComponent<Walker>().ScriptWalkTo(-25, -50, Directions.None),
			ScriptEvent.Do(() => {
				ant.GetComponent<Walker>().SetDirection(Directions.Left);
				dropsy.walker.SetDirection(Directions.Right);
			}),
			1f,
			ant.GetComponent<AnimationManager>().ScriptedPlayCustom("Ponder"),
			2f,
			Dialogue2.ScriptPlay("Need Help", gameObject),
			1f,
			ant.GetComponent<Walker>().ScriptWalkTo(-90f, -35f, Directions.None),
			ScriptEvent.Do(() => {
				// Vista talking and idle are used only for the "New Circus" line, and the step
				// before "Work For Me" restores the suit versions.
				dropsy.walker.SetDirection(Directions.Up);
				ant.GetComponent<Walker>().SetDirection(Directions.Left);
				ant.GetComponent<AnimationManager>().TalkingAnimation = "Vista";
				ant.GetComponent<AnimationManager>().IdleAnimation = "Vista Idle";
			}),
			1f,
			Dialogue2.ScriptPlay("New Circus", gameObject),
			1f,
			dropsy.walker.ScriptWalkTo(-20, -35, Directions.UpLeft, null),
			ScriptEvent.Do(() => {
				ant.GetComponent<AnimationManager>().TalkingAnimation = "Talk Suit";
				ant.GetComponent<AnimationManager>().IdleAnimation = "Idle Suit";
				ant.GetComponent<Walker>().SetDirection(Directions.Right);
			}),
			Dialogue2.ScriptPlay("Work For Me", gameObject),
			1f,
			ScriptEvent.Do(() => {
				dropsy.walker.SetDirection(Directions.Left);
				Player.Dropsy.manager.PlayCustom("Worried");
				Dropsy.SoundSad();
			}),
			3f,
			Dialogue2.ScriptPlay("Pay For Dad", gameObject),
			1f,
			Dialogue2.ScriptPlay("Give Dad Medicine", gameObject),
			1f,
			Dialogue2.ScriptPlay("Kids Like Dropsy", gameObject),
			1f,
			ScriptEvent.Do(() => {
				dropsy.walker.SetDirection(Directions.Left);
				Player.Dropsy.manager.PlayCustom("Dance");
				Dropsy.SoundDelighted();
			}),
			3f,
			Dialogue2.ScriptPlay("Make Deal", gameObject),
			1f,
			dropsy.walker.ScriptWalkTo(-60, -40, Directions.Left, null),
			ScriptEvent.Do(() => {
				Player.Dropsy.manager.PlayCustom("Hug Success Side");
			}),
			0.5,
			ant.GetComponent<AnimationManager>().ScriptedPlayCustom("Hugged"),
			0.5,
			ScriptEvent.Do(() => {
				// These run after both hug animations have been queued, so the hug counts only
				// once the sequence reaches this point.
				Flags.HuggedAnt = true;
				Hugger.ForceAdd(false);
			}),
			3f,
			Dialogue2.ScriptPlay("Happy", gameObject),
			1f,
			ant.GetComponent<Walker>().ScriptWalkTo(-175, -50, Directions.None),
			ScriptEvent.Do(() => {
				// The ant walks back to (-175, -50) and is swapped for the sitting ant, which is
				// the same state Start sets up.
				ant.GetComponentInChildren<SpriteRenderer>().enabled = false;
				antSit.GetComponentInChildren<SpriteRenderer>().enabled = true;
			}),
			dropsy.walker.ScriptWalkTo(-89, -55, Directions.Left, null),
			Dialogue2.ScriptPlay("Go To Megacircus",
				GameObject.Find("Ant Sitting"))
		);
		// This call runs at once, when JobOffer is called, and is not a step of the queued
		// sequence.
		WorldMap.EnqueueShowPoint("Megacircus Marker");
		// This second Enqueue adds the camera reset and the achievement check after the whole
		// cutscene.
		Director.Enqueue(
			ScriptEvent.Do(() => {
				CameraSystem.Follow(dropsy.transform, false);
				Achievements.CheckGainfullyEmployed();
			})
		);
	}

	/// <summary>
	/// This uses the same flag test as Talk, but after the job it only replays the reminder line,
	/// with no walk and without setting talked.
	/// </summary>
	void Hug() {
		if (!Flags.DropsyHasTakenJob) {
			JobOffer();
		} else {
			Director.Enqueue(
				Dialogue2.ScriptPlay(
					"Go To Megacircus",
					GameObject.Find("Ant Sitting"))
				);
		}
	}
}
