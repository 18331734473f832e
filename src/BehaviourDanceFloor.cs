/*
 * On Awake, looks up two patron groups and its animation controller. On arrival it records when
 * the floor is clicked, and every Arrive event is reported handled.
 */
using UnityEngine;

public class BehaviourDanceFloor : MonoBehaviour, IHandleEvents {
    AnimationController controller;
    Walker walker;
    GameObject patrons1;
    GameObject patrons2;
    bool twerkin;

    void Awake() {
        patrons1 = GameObject.Find("Patrons 1");
        patrons2 = GameObject.Find("Patrons 2");
        twerkin = false;

        controller = GetComponent<AnimationController>();
    }

    void Start() {
    }

    public EventResponse HandleEvent(string type, string action) {
        if (type == "Arrive") {
            if (action == "Click") {
                twerkin = true;
            }
            return EventResponse.Handled;
        }
        return EventResponse.Unhandled;
    }
}
