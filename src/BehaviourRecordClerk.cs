/*
 * Runs the record store clerk. Update watches the store's tape player through Flags and GameState.
 * When "Cassette 1" is playing and the clerk is not yet impressed, RockOut plays a scene that ends
 * with the Business Card added to the inventory. Talk and Hug depend on RecordClerkImpressed and
 * BandHasJob. A "Yell About Tapes" event is handled whatever its action.
 */
using UnityEngine;

public class BehaviourRecordClerk : MonoBehaviour, IHandleEvents {

	// Member State
	Walker walker;
	AnimationManager manager;

	void Start () {
	
		walker = gameObject.GetComponent<Walker>();
		manager = gameObject.GetComponent<AnimationManager>();

	}

	void Update(){
		// This is polled every frame. RockOut sets RecordClerkImpressed before queueing, so the
		// scene is queued once.
		if(Flags.Get("City Record Store Tape Player Playing") && GameState.GetString("City Record Store Tape Player Tape") == "Cassette 1" && !Flags.RecordClerkImpressed){

			RockOut();
		} 
	}

	public EventResponse HandleEvent(string type, string action) {

		if (type == "Arrive") {

			if (action == "Click") {

				Talk();

			} else if (action == "Hug") {

				Hug();

			} else {
				// Any other Arrive action returns Unhandled.
				return EventResponse.Unhandled;
			}

		}
		else if ( type == "Yell About Tapes") {
			YellAboutTapes();
		}
		else {
			return EventResponse.Unhandled;

		}

		return EventResponse.Handled;
		
		
	}

	void Talk() {

		Director.Enqueue(

			Dialogue2.ScriptPlay(Flags.BandHasJob ? "Happy Rocker" : Flags.RecordClerkImpressed ? "Take Business Card To Band" : "Buy Record", gameObject)

			);

	}

	void Hug() {

		if (Flags.BandHasJob) {

			Director.Enqueue(

				Player.Dropsy.walker.ScriptWalkTo(43 + 100, -51, Directions.UpLeft, () => {
					Player.Dropsy.manager.PlayCustom("Hug Success Side");
					manager.PlayCustom("Hug");
					
				}),
				
				2f,

				ScriptEvent.Do(() => {
					// The flag is set only after the pause that follows the walk.
					Flags.HuggedRecordStoreClerk = true;
				})

				);

		} else {

			Director.Enqueue(

				Dialogue2.ScriptPlay("Buy Record", gameObject),

				Player.Dropsy.walker.ScriptTurnTo(Directions.Down, () => {
					Player.Dropsy.manager.PlayCustom("Shrug");
					Dropsy.SoundSad();
				})
				);

		}

	}

	void YellAboutTapes(){
		// The camera follows the clerk during the warning and returns to Dropsy before his sad
		// reaction.
		Director.Enqueue(
			ScriptEvent.Do(()=>{CameraSystem.Follow(transform);}),
			Dialogue2.ScriptPlay("No Touching!", gameObject),
			ScriptEvent.Do(()=>{CameraSystem.Follow(Player.Dropsy.transform);}),
			Player.Dropsy.walker.ScriptTurnTo(Directions.DownRight, ()=>{
				Player.Dropsy.manager.PlayCustom ("Sad Sigh");
				Dropsy.SoundSad();
			})
		);
	}

	void RockOut() {

		if (Flags.RecordClerkImpressed) return;
		Flags.RecordClerkImpressed = true;

		CloseupWindow.Close();
		// Dropsy walks to a fixed spot outside the queue. The queue then waits 10, ponders, waits
		// 12, drums, waits 6 and stops before the dialogue and the card.
		Player.Dropsy.walker.WalkTo(40, -50, Directions.Right);

		Director.Enqueue(
			
			10f,
			ScriptEvent.Do(()=>{manager.PlayCustom ("Ponder"); SoundPlayer.Play("Audio/Sounds/Characters/People Speech/man-2");}),
			12f,
			ScriptEvent.Do(()=>{manager.PlayCustom ("Drum"); }),
			6f,
			ScriptEvent.Do(()=>{manager.StopCustom ();}),
			
			Dialogue2.ScriptPlay("Rockin Band", gameObject),
			
			ScriptEvent.Do(() => {
				Inventory.Add("Business Card", true);
				SoundPlayer.Play("Audio/Sounds/UISounds/incidental-inventory");
			}),
			0.5f

			);

	}

}
