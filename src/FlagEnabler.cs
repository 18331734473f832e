/*
 * Keeps target, which defaults to this object, active only while every FlagsMustBeOn flag is on
 * and no FlagsMustBeOff flag is on, checked again each frame.
 */
using System.Linq;
using UnityEngine;

public class FlagEnabler : MonoBehaviour {
    public GameObject target;
    public string[] FlagsMustBeOn, FlagsMustBeOff;

    private void Awake() {
        if (target == null) {
            target = gameObject;
        }
        SetEnabled();
    }

    private void Update() {
        SetEnabled();
    }

    private void SetEnabled() {
        // Empty lists pass, since All over no items is true and Any over no items is false.
        target.SetActive(FlagsMustBeOn.All(f => Flags.Get(f)) && !FlagsMustBeOff.Any(f => Flags.Get(f)));
    }
}
