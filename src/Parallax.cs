/*
 * Each frame, moves the object to its parent's position plus the camera position scaled per axis
 * plus an offset.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{

    #region Variables

    public Vector2 multiplicator = Vector2.one;
    public Vector2 offset = Vector2.one;
    private Camera cam;

    #endregion

    #region Functions

    void Start()
    {
    }

    void Update()
    {
        // The int cast truncates toward zero, so 12.7 becomes 12 and -3.4 becomes -3.
        transform.position = new Vector3((int)(transform.parent.position.x + CameraSystem.pos.x * multiplicator.x + offset.x),
                       (int)(transform.parent.position.y + CameraSystem.pos.y * multiplicator.y + offset.y),
                       transform.position.z);
    }

    #endregion

}
