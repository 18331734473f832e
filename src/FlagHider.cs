/*
 * Shows or hides a SpriteRenderer from the same on/off flag lists as FlagEnabler, checked again
 * every frame. The renderer defaults to the first one on this object or its children.
 */
using System.Linq;
using UnityEngine;

public class FlagHider: MonoBehaviour {
    public SpriteRenderer target;
    public string[] FlagsMustBeOn, FlagsMustBeOff;

    private void Awake() {
        if (target == null) {
            target = gameObject.GetComponentInChildren<SpriteRenderer>();
        }
        SetEnabled();
    }

    private void Update() {
        SetEnabled();
    }

    private void SetEnabled() {
        // Only the renderer is toggled; the object stays active, so this Update keeps running.
        target.enabled = FlagsMustBeOn.All(f => Flags.Get(f)) && !FlagsMustBeOff.Any(f => Flags.Get(f));
    }
}
