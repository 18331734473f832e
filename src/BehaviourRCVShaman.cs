/*
 * Controls the Red Clay shaman, whose behaviour depends on whether the generator is on. Start
 * decides whether he appears at all and, with no power, gives him scared animations while Update
 * keeps the music stopped. With power, HandleEvent sends click, hug, picture and vampire-mask
 * arrivals to cutscenes queued on the Director. Without power, only a question or GetScared is
 * possible. GetScared sets ShamanIsScared and walks him out of the scene, and BehaviourRareAlbum
 * reads that flag. TellDropsyToGoAway is public for that album's use.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Walker))]
public class BehaviourRCVShaman : MonoBehaviour, IHandleEvents {
	Walker walker;
	AnimationManager manager;

	public Sprite ShamanPicture;

	void Awake() {
		walker = gameObject.GetComponent<Walker>();
		manager = gameObject.GetComponent<AnimationManager>();
	}

	void Start() {
		walker.TurnTo(Directions.Right, null);

		// If the foreman is following Dropsy, the reunion cutscene is queued as the scene loads.
		if (Flags.ForemanIsFollowingDropsy)
			ReunitedAndItFeelsSoGood();

		// Outside night the scared flag is cleared, so he stays. At night with the generator off
		// he moves to ScaredPoint. At night with the flag still set from GetScared, he is
		// destroyed.
		if (Clock.CurrentTime != TimeOfDay.Night)
			Flags.ShamanIsScared = false;
		else if (!Flags.GeneratorIsOn)
			transform.position = transform.FindChild("ScaredPoint").position;
		// Unity defers Destroy to the end of the frame, so the animation swap below still runs on
		// a shaman that is being removed.
		if (Flags.ShamanIsScared)
			Destroy(gameObject);
		if (!Flags.GeneratorIsOn) {
			manager.IdleAnimation = "Idle Scared";
			manager.TalkingAnimation = "Idle Scared";
			manager.WalkingAnimation = "Walk Scared";
		}
	}

	void Update() {
		if (!Flags.GeneratorIsOn)
			MusicPlayer.StopMusic();
	}

	public EventResponse HandleEvent(string type, string action) {
		if (type == "Arrive") {
			if (Flags.GeneratorIsOn) {
				if (action == "Click") {
					Click();
				} else if (action == "Hug") {
					Hug();
				} else if (action == "Picture Half 2") {
					GiveBrotherPicture();
				} else if (action == "Vampire Mask") {
					DropsyIsNoVampire();
				} else {
					return EventResponse.Unhandled;
				}
			} else {
				if (action == "Click") {
					Dialogue2.Play("Are You A Vampire?", gameObject);
				} else if (action == "Vampire Mask") {
					GetScared();
				} else {
					return EventResponse.Unhandled;
				}
			}
			return EventResponse.Handled;
		}
		return EventResponse.Unhandled;
	}

	void Click() {
		// The crank test comes first. A reunited Dropsy holding crank 1 but not crank 2 gets the
		// crank; after that he only hears thanks.
		if (Flags.BrothersReunited && Flags.DropsyHasCrank1 && !Flags.DropsyHasCrank2)
			GiveCrank2();
		else if (Flags.BrothersReunited)
			Dialogue2.Find("Thank You", gameObject).Play();
		else if (Flags.DropsyHasShownShamanPicture)
			Director.Enqueue(Dialogue2.ScriptPlay("Brother is Dead", gameObject), Dialogue2.ScriptPlay("Get Out", gameObject));
		else
			Dialogue2.Find("Crazy About Vampires", gameObject).Play();
	}

	void Hug() {
		if (Flags.BrothersReunited) {
			Director.Enqueue(
				ScriptEvent.Do(() => {
					Player.Dropsy.manager.PlayCustom("Hug Success Side");
					manager.PlayCustom("Hug");
				})
			);
		} else {
			// "Get Out" plays directly, not through the Director. The sad sound and the shrug are
			// queued and held until Dropsy's custom animation ends.
			Dialogue2.Find("Get Out", gameObject).Play();
			Director.Enqueue(
				ScriptEvent.Do(() => {
					SoundPlayer.Play("Audio/Sounds/Dropsy/sad-4");
					Player.FireEvent("Shrug");
				}).Until(Player.Dropsy.manager.NotPlayingCustom)
			);
		}
	}

	void GiveCrank2() {
		// Both lines are looked up before queuing, and ScriptPlay is called on those found
		// objects.
		var needTheKey = Dialogue2.Find("Need The Key?", gameObject);
		var heresCrank2 = Dialogue2.Find("Here's Crank 2", gameObject);
		Director.Enqueue(
			needTheKey.ScriptPlay(),
			walker.ScriptWalkTo(new Vector3(32f, -60f, 0f), Directions.None, null),
			0.2f,
			walker.ScriptTurnTo(Directions.Left),
			heresCrank2.ScriptPlay(),
			Player.Dropsy.walker.ScriptWalkTo(0, -64, Directions.Right),
			0.5f,
			ScriptEvent.Do(() => {
				Inventory.Add("Mine Crank 2");
				SoundPlayer.Play("Audio/Sounds/UISounds/incidental-inventory");
				Flags.DropsyHasCrank2 = true;
			}),
			1f
		);
	}

	void GiveBrotherPicture() {
		var dropsy = Player.Dropsy;
		// The walk target is read when the method runs, from the PicturePoint child.
		var point = transform.FindChild("PicturePoint").position;
		Director.Enqueue(
			ScriptEvent.Do(Player.Dropsy.GiveItem, "Picture Half 2").Until(Player.Dropsy.manager.NotPlayingCustom),
			0.5f,
			Dialogue2.ScriptPlay("What", gameObject),
			1f,
			Dialogue2.ScriptPlay("Thinking", gameObject),
			walker.ScriptWalkTo(point.x, point.y, Directions.Right),
			Player.Dropsy.walker.ScriptTurnTo(Directions.Right),
			2f,
			Dialogue2.ScriptPlay("Thinking", gameObject),
			1f,
			walker.ScriptTurnTo(Directions.Left),
			Dialogue2.ScriptPlay("Brother is Dead", gameObject),
			1f,
			Dialogue2.ScriptPlay("Get Out", gameObject),
			1f,
			dropsy.walker.ScriptWalkTo(dropsy.transform.position.x - 15, dropsy.transform.position.y - 20, Directions.DownRight, null),
			ScriptEvent.Do(Dropsy.SoundSad)
		);
		// The shrug is queued after the sequence. The flag is set at once, so the next Click takes
		// the "Brother is Dead" branch.
		dropsy.EnqueueShrug();
		Flags.DropsyHasShownShamanPicture = true;
	}

	public void DropsyIsNoVampire() {

		// Player.Current is taken at call time and drives only the final walk off; earlier steps
		// use Dropsy.
		var hero = Player.Current;
		Director.Enqueue(
			Player.Dropsy.walker.ScriptWalkTo(transform.position.x + 80f, transform.position.y, Directions.Left, null),
			SoundPlayer.ScriptPlay("Audio/Sounds/new sounds/dropsy-spook2"),
			Player.Dropsy.manager.ScriptedPlayCustom("Vampire"),
			Dialogue2.ScriptPlay("Are You A Vampire?", gameObject),
			Dialogue2.ScriptPlay("Thinking", gameObject),
			1f,
			Dialogue2.ScriptPlay("You're Not A Vampire", gameObject),
			Dialogue2.ScriptPlay("Get Out", gameObject),
			ScriptEvent.Do(() => CameraSystem.Follow(Player.Dropsy.transform, false)),
			hero.walker.ScriptWalkTo(-44, -80, Directions.DownRight, () => {
				Dropsy.SoundSad();
				Player.Dropsy.manager.PlayCustom("Sad Sigh");
			})
		);

	}

	public void TellDropsyToGoAway() {
		var hero = Player.Current;
		Director.Enqueue(
			ScriptEvent.Do(() => CameraSystem.Follow(transform, false)),
			0.5,
			Dialogue2.ScriptPlay("Get Out", gameObject),
			ScriptEvent.Do(() => CameraSystem.Follow(Player.Dropsy.transform, false)),
			hero.walker.ScriptWalkTo(-44, -80, Directions.DownRight, () => {
				Dropsy.SoundSad();
				Player.Dropsy.manager.PlayCustom("Sad Sigh");
			})
		);
	}

	public void GetScared() {

		// The exit point is found by name before anything is queued, and the camera moves to the
		// shaman at once.
		var exitpoint = GameObject.Find("Exit to Red Clay Island West").transform.FindChild("WalkOffPoint").transform.position;
		CameraSystem.Follow(transform, false);
		Director.Enqueue(
			Player.Dropsy.walker.ScriptWalkTo(transform.position.x + 80, transform.position.y, Directions.Left, null),
			SoundPlayer.ScriptPlay("Audio/Sounds/new sounds/dropsy-spook2"),
			Player.Dropsy.manager.ScriptedPlayCustom("Vampire"),
			ScriptEvent.Do(() => {
				SoundPlayer.Play("Audio/Sounds/Characters/People Speech/man-scream-2");
				manager.PlayCustom("Scream");
				manager.IdleAnimation = "Scream";
				manager.WalkingAnimation = "Walk Scared";
				// This is set inside the step, so the flag changes only once the scream plays. The
				// album's Birdy action then knocks the record down instead of calling for the
				// shaman.
				Flags.ShamanIsScared = true;
			}),
			2f,
			walker.ScriptWalkTo(exitpoint.x, exitpoint.y, Directions.None, () => {
				// The shaman removes himself when he reaches the exit, and the camera goes back to
				// Dropsy.
				Destroy(gameObject);
				CameraSystem.Follow(Player.Dropsy.transform, false);
			})
		);

	}

	void ReunitedAndItFeelsSoGood() {
		var foreman = GameObject.Find("Red Clay Foreman").transform;
		Director.Enqueue(
			ScriptEvent.Do(() => {
				Player.Dropsy.walker.WalkTo(-95f, -75f, Directions.UpLeft, null);
				// The foreman is placed below the scene at (-42, -175) so that he walks in to (0,
				// -59).
				foreman.transform.position = new Vector3(-42f, -175f, 0);
			}),
			1f,
			foreman.GetComponent<Walker>().ScriptWalkTo(0f, -59f, Directions.Left, null),
			Dialogue2.ScriptPlay("Happy", GameObject.Find("Red Clay Foreman")),
			1f,
			Dialogue2.ScriptPlay("Happy", gameObject),
			2f,
			SoundPlayer.ScriptPlay("Audio/Sounds/UISounds/incidental-inventory"),
			ScriptEvent.Do(() => Inventory.Add("Mine Crank 2"))
		);
		// This flag is set when the cutscene is queued, not when it finishes.
		Flags.RCBrothersReunited = true;
	}

}
