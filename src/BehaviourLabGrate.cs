/*
 * Makes a vent grate that falls after the Mousy character passes through it. While Mousy's
 * position lies inside the collider, the grate shudders once. When Mousy leaves, it plays the fall
 * with sounds, changes its depth and sets LabVentGrateFallen. Start restores a grate that has
 * already fallen by jumping to the last frame of the fall. Each frame, the PolyNav obstacle stays
 * enabled only while the grate is still up.
 */
using UnityEngine;

[RequireComponent(typeof(AnimatedObject))]
public class BehaviourLabGrate : MonoBehaviour {

    AnimationController controller;
    Collider2D collider;
    /// <summary>
    /// This marks that Mousy has entered. Leaving the collider while it is true is what triggers
    /// the fall.
    /// </summary>
    bool shuddered;
    PolyNavObstacle grateBlocker;

    void Start() {
        grateBlocker = GameObject.Find("Obstacle Vent Grate Hasnt Fallen").GetComponent<PolyNavObstacle>();
        if (Flags.LabVentGrateFallen) {
            controller.Play("Fall");
            controller.SkipToLastFrame();
            shuddered = true;
            // This is the same depth set in Update when the grate falls, so a restored grate sits
            // where a freshly fallen one would.
            transform.position = new Vector3(transform.position.x, transform.position.y, .0085f);
        }
    }

    /// <summary>
    /// Awake fills controller and collider before Start and Update use them.
    /// </summary>
    void Awake() {
        controller = GetComponent<AnimationController>();
        collider = GetComponent<Collider2D>();
    }

    void Update() {
        Vector2 mousePoint = new Vector2(Player.Mousy.transform.position.x, Player.Mousy.transform.position.y);
        if (!Flags.LabVentGrateFallen) {
            if (collider.OverlapPoint(mousePoint)) {
                if (!shuddered) {
                    shuddered = true;
                    controller.Play("Shudder");
                }
            } else {
                if (shuddered) {
                    SoundPlayer.Play("Audio/Sounds/new sounds/mine and tram sounds/mine-grate-hit");
                    // The callback plays the impact sound partway through the fall, after the hit
                    // sound at its start.
                    controller.Play("Fall", null, 7, () => {
                        SoundPlayer.Play("Audio/Sounds/new sounds/mine and tram sounds/mine-grate-impact");
                    });
                    transform.position = new Vector3(transform.position.x, transform.position.y, .0085f);
                    Flags.LabVentGrateFallen = true;
                }
            }
        }
        // This runs every frame, so the path stays blocked until the flag flips.
        grateBlocker.enabled = !Flags.LabVentGrateFallen;
    }
}
