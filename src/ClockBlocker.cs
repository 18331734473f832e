/*
 * Blocks matching events during chosen times of day. An allow list is checked first and ends the
 * check with Unhandled. All four arrays must be non-null, since Any and Length are called on them.
 */
using UnityEngine;
using System.Linq;

public class ClockBlocker : MonoBehaviour, IHandleEvents {
	public bool blockDuringDawn, blockDuringDay, blockDuringDusk, blockDuringNight;
	public string[] blockedEvents, blockedActions;
	public string[] allowedEvents, allowedActions;
	
	public EventResponse HandleEvent(string type, string action) {
		// An empty allowedEvents never matches, so the allow list only applies once it names an
		// event type.
		if (allowedEvents.Any(e => e == type)) {
			if (allowedActions.Length == 0 || allowedActions.Any(a => a == action)) {
				return EventResponse.Unhandled;
			}
		}
		// An empty blockedEvents makes every event a candidate; an empty blockedActions accepts
		// any action for a listed event.
		if (blockedEvents.Length == 0 || (blockedEvents.Any(e => e == type) && (blockedActions.Length == 0 || blockedActions.Any(a => a == action)))) {
			TimeOfDay tod = Clock.CurrentTime;
			if (tod == TimeOfDay.Dawn && blockDuringDawn || tod == TimeOfDay.Day && blockDuringDay || tod == TimeOfDay.Dusk && blockDuringDusk || tod == TimeOfDay.Night && blockDuringNight) {
				return EventResponse.Blocked;
			}
		}
		return EventResponse.Unhandled;
	}
}
