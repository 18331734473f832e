/*
 * Declares no members, so it adds no behaviour of its own.
 */
using UnityEngine;

public class CameraBinder : MonoBehaviour {
}
