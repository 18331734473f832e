// Stand-in for the PolyNav plug-in's PolyNavObstacle.
using UnityEngine;

/// <summary>
/// Marks its object's collider as ground agents can't walk to or through while this component is enabled.
/// </summary>
public class PolyNavObstacle : MonoBehaviour
{
}
