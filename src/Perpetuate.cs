/*
 * Keeps its game object alive across scene loads from wake onward.
 */
using UnityEngine;

public class Perpetuate : MonoBehaviour {

	void Awake () {
        DontDestroyOnLoad(gameObject);
	}
}
