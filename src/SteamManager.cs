/*
 * An empty component; DisallowMultipleComponent allows at most one per GameObject.
 */
using UnityEngine;

[DisallowMultipleComponent]
class SteamManager : MonoBehaviour {
  
}
