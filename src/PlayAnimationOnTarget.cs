/*
 * Plays animationName on a matching event. When the animation ends, it fires "Animation Finished"
 * on this object with the animation name as action, so other handlers here can chain the next
 * step.
 */
using UnityEngine;

public class PlayAnimationOnTarget : MonoBehaviour, IHandleEvents {
    public string onEvent;
    public string withAction;
    public string animationName = string.Empty;
    public AnimationController target;
    AnimationManager manager;
	
    private void Awake() {
        manager = gameObject.GetComponent<AnimationManager>();
    }
	
    public EventResponse HandleEvent(string type, string action) {
        if (onEvent == "Any" || onEvent == type) {
            if (string.IsNullOrEmpty(withAction) || withAction == action) {
				// An assigned target controller comes first; otherwise this object's own
				// AnimationManager, found in Awake, is used.
				if (target != null) {
	                target.Play(animationName, Finished);
				}
				else if (manager != null) {
					manager.PlayCustom(animationName, Finished);
				}
                // Handled even when neither player exists, so nothing plays and no finish event
                // follows.
                return EventResponse.Handled;
            }
        }
        return EventResponse.Unhandled;
    }
	
	private void Finished() {
		Clickable.FireEventOn(gameObject, "Animation Finished", animationName);
	}
}
