/*
 * Switches two navigation obstacles every frame. Both are off while the flag is set or
 * ForceDisable is on. Otherwise each side is off only while the current player's position lies
 * inside that side's collider.
 */
using UnityEngine;

public class ObstacleGate : MonoBehaviour
{
    public PolyNavObstacle SideA;
    public PolyNavObstacle SideB;
    public string DisableBothFlag;
    public bool ForceDisable;

    Collider2D colliderSideA;
    Collider2D colliderSideB;

    void Awake()
    {
        colliderSideA = SideA.gameObject.GetComponent<Collider2D>();
        colliderSideB = SideB.gameObject.GetComponent<Collider2D>();
    }

    void Update()
    {
        if (Flags.Get(DisableBothFlag) || ForceDisable)
        {
            SideA.enabled = SideB.enabled = false;
        }
        else
        {
            SideA.enabled = !colliderSideA.OverlapPoint(Player.Current.transform.position);
            SideB.enabled = !colliderSideB.OverlapPoint(Player.Current.transform.position);
        }
    }
}
