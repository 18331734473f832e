using System.Linq;
using UnityEngine;

/// <summary>
/// Hides the overlay sprite while the player stands in any collider, and the reverse with unhide.
/// </summary>
public class OverlayHider : MonoBehaviour {
    public PolygonCollider2D[] colliders;
    SpriteRenderer spriteRenderer;
    public bool unhide = false;

	// Use this for initialization
	void Awake () {
        spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
        spriteRenderer.enabled = !unhide;
        // Viewhole is shown only while the player is inside a collider of any hider; several hiders
        // each write it every frame, all the same answer, whatever their update order.
        if (Viewhole.spriteRenderer!=null) Viewhole.spriteRenderer.enabled = Player.Current != null &&
            FindObjectsOfType<OverlayHider>().Any(h => h.colliders.Any(c => c.OverlapPoint(Player.Current.transform.position)));
        foreach (var c in colliders)
        {
            if (Player.Current != null && c.OverlapPoint(Player.Current.transform.position))
            {
                spriteRenderer.enabled = unhide;
                if (Viewhole.spriteRenderer != null) Viewhole.spriteRenderer.enabled = true;
                break;
            }
        }
	}
}
