/*
 * Blocks matching events while the current player is one of the companions flagged here. It uses
 * the same allow-then-block lists as ClockBlocker.
 */
using UnityEngine;
using System.Linq;

public class CompanionBlocker : MonoBehaviour, IHandleEvents {

	public bool dropsyIsBlocked, eughhIsBlocked, birdyIsBlocked, mousyIsBlocked;
	public string[] blockedEvents, blockedActions;
	public string[] allowedEvents, allowedActions;
	
	public EventResponse HandleEvent(string type, string action) {
		if (allowedEvents.Any(e => e == type)) {
			if (allowedActions.Length == 0 || allowedActions.Any(a => a == action)) {
				return EventResponse.Unhandled;
			}
		}
		if (blockedEvents.Length == 0 || (blockedEvents.Any(e => e == type) && (blockedActions.Length == 0 || blockedActions.Any(a => a == action)))) {
			// && binds tighter than ||, so each player is paired with its own flag; with
			// Player.Eughh current and only dropsyIsBlocked set, the result is Unhandled.
			if (Player.Current == Player.Dropsy && dropsyIsBlocked || Player.Current == Player.Eughh && eughhIsBlocked
			    || Player.Current == Player.Birdy && birdyIsBlocked || Player.Current == Player.Mousy && mousyIsBlocked) {
				return EventResponse.Blocked;
			}
		}
		return EventResponse.Unhandled;
	}
}
