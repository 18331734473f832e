using UnityEngine;

/// <summary>
/// Marks an object animated by its own AnimationController.
/// </summary>
[RequireComponent(typeof(AnimationController))]
public class AnimatedObject : MonoBehaviour
{
}
