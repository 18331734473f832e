/*
 * Each frame this plays the open or closed door animation to match Flags.LabDoorUnlocked.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(AnimatedObject))]
public class BehaviourLabDoor : MonoBehaviour {
	public BehaviourLabDoor() {
		
	}

	void Update() {
		GetComponent<AnimationController>().Play(Flags.LabDoorUnlocked ? "Door Open" : "Door Close");
	}
}
