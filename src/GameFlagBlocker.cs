/*
 * Blocks matching events based on one game flag. An allow list comes first; it accepts "Any" as a
 * wildcard and is skipped when both allow arrays are empty.
 */
using System.Linq;
using UnityEngine;

public class GameFlagBlocker : MonoBehaviour, IHandleEvents {
	public string gameCondition;
	public bool blockIfConditionNotMet;
	public string[] blockedEvents, blockedActions;
	public string[] allowedEvents, allowedActions;
	
	public EventResponse HandleEvent(string type, string action) {
		bool conditionMet = Flags.Get(gameCondition);
		if (allowedActions.Length + allowedEvents.Length > 0) {
			// An empty allowedEvents with listed actions lets those actions through for every
			// event type.
			if (allowedEvents.Length == 0 || allowedEvents.Any(e => e == type || e == "Any")) {
				if (allowedActions.Length == 0 || allowedActions.Any(a => a == action || a == "Any")) {
					return EventResponse.Unhandled;
				}
			}
		}
		if (blockedEvents.Length == 0 || (blockedEvents.Any(e => e == type) && (blockedActions.Length == 0 || blockedActions.Any(a => a == action)))) {
			// Blocked when the flag differs from blockIfConditionNotMet. With it false, a set flag
			// blocks; with it true, an unset flag blocks.
			return blockIfConditionNotMet != conditionMet ? EventResponse.Blocked : EventResponse.Unhandled;
		}
		return EventResponse.Unhandled;
	}
}
