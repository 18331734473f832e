/*
 * Turns a click by the player whose type is BlockedPlayer into a refusal: an optional walk to
 * WalkTo and an optional custom animation, then a turn down and a shrug. The result is Blocked, so
 * FireEventOn calls no later handlers on the object.
 */
using UnityEngine;

public class BlockedReaction : MonoBehaviour, IHandleEvents {
	public Players BlockedPlayer;
	public Transform WalkTo;
	public string AnimationToPlay;
	public Directions Facing = Directions.None;

	private void Awake() {}

	private void Start() {}

	private void Update() {}

	public EventResponse HandleEvent(string type, string action) {
		// FireEventOn gets its handlers through GetComponents, which also returns disabled
		// components, so this check is what lets unticking the component switch the reaction off.
		if (enabled) {
			if (type == "Click" && Player.Current.PlayerType == BlockedPlayer) {
				if (WalkTo != null) {
					Director.Enqueue(Player.Current.walker.ScriptWalkTo(WalkTo.position, Facing));
				}
				if (!string.IsNullOrEmpty(AnimationToPlay)) {
					Director.Enqueue(Player.Current.manager.ScriptedPlayCustom(AnimationToPlay));
				}
				// Queued after the optional steps above, so the turn, the 0.2 between them and the
				// shrug come last.
				Director.Enqueue(
          Player.Current.walker.ScriptTurnTo(Directions.Down),
          0.2,
          Player.Current.manager.ScriptedPlayCustom("Shrug")
				);
				return EventResponse.Blocked;
			}
		}
		return EventResponse.Unhandled;
	}
}
