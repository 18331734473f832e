/*
 * Plays animationName on target once, on the first frame the flag reaches the wanted state. The
 * target's AnimationManager is used before its AnimationController.
 */
using UnityEngine;

public class GameFlagPlayAnimation : MonoBehaviour {
	public GameObject target;
	public string animationName;
	public string flagName;
	public bool playIfFlagIsOff;
	private bool started;
	
	private void Update() {
		bool hasFlag = Flags.Get(flagName);
		bool shouldPlay = playIfFlagIsOff ? !hasFlag : hasFlag;
		if (target != null && !started && shouldPlay) {
			// Set before the components are checked, so a target with neither is never tried
			// again.
			started = true;
			AnimationManager manager = target.GetComponent<AnimationManager>();
			AnimationController controller = target.GetComponent<AnimationController>();
			if (manager != null) {
				manager.PlayCustom(animationName);
			}
			else if (controller != null) {
				controller.Play(animationName);
			}
		}
	}
}
