/*
 * Each frame, ties an object's active state and rendering to one flag. target defaults to this
 * object, and renderer to the first SpriteRenderer in its children. Both show when the flag is on,
 * or when it is off if enabledIfFlagIsOff is set.
 */
using UnityEngine;

public class GameFlagEnableLink : MonoBehaviour {
    public GameObject target;
    public SpriteRenderer renderer;
    public string flagName;
    public bool enabledIfFlagIsOff;
    public bool shouldDisable = true;
    public bool shouldHide = true;

    private void Awake() {
        if (target == null) {
            target = gameObject;
        }
        if (renderer == null) {
            renderer = gameObject.GetComponentInChildren<SpriteRenderer>();
        }
        SetEnabled();
    }

    private void Start() {

    }

    private void Update() {
        SetEnabled();
    }

    private void SetEnabled() {
        bool hasFlag = Flags.Get(flagName);
        if (target != null) {

            // For example, with the flag on and enabledIfFlagIsOff true, shouldShow is false.
            bool shouldShow = enabledIfFlagIsOff ? !hasFlag : hasFlag;

            if (target != null && shouldDisable) {
                target.SetActive(shouldShow);
            }

            // With shouldDisable off, shouldHide lets the object stay active but invisible.
            if (shouldHide) {
                // Covers a renderer on target itself, which can differ from the renderer field.
                if (target.GetComponent<Renderer>() != null) {
                    target.GetComponent<Renderer>().enabled = shouldShow;
                }

                if (renderer != null) {
                    renderer.enabled = shouldShow;
                }
            }
        }
    }
}
