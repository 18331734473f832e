using System;
using UnityEngine;

public class BehaviourAntSighting : MonoBehaviour {
	public Transform Exit;
	Walker walker;

	public bool HasPassedHere {
		get {
			//We don't care if he's been here to check zfactor or that he's not reached the
			//megacircus yet
			if (Flags.AntWalkedToObelisks ||
				Application.loadedLevelName == "Road West B" && Flags.AntWalkedToPlains)
				return true;
			return false;
		}
		set {
			// In any other room the setter does nothing, so the ant keeps walking off each time it
			// spawns there.
			if (Application.loadedLevelName == "Desert Road" || Application.loadedLevelName == "Plains South")
				Flags.AntWalkedToObelisks = value;
			else if (Application.loadedLevelName == "Road West B")
				Flags.AntWalkedToPlains = value;
		}
	}

	void Awake() {
		walker = gameObject.GetComponent<Walker>();
	}

	void Start() {
		//If we've already passed anyone in this area, kill ourselves.
		if (HasPassedHere)
			Destroy(gameObject);
	}

	void Update() {
		// Any cutscene removes the ant instead of letting it walk during scripted control.
		if (Director.BlockControl) {
			Destroy(gameObject);
		} else if (!HasPassedHere) {
			HasPassedHere = true;
			walker.WalkTo(Exit.position.x, Exit.position.y, Directions.None,
				() => { Destroy(gameObject); });
		}
	}
}
