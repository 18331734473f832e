/*
 * Answers clicks on the nurse with her dialogue and hugs with a shared hug animation; other
 * arriving actions are left unhandled.
 */
using UnityEngine;

public class BehaviourNurseBigTop : MonoBehaviour, IHandleEvents
{
    private AnimationManager manager;

    private void Start()
    {
        manager = gameObject.GetComponent<AnimationManager>();
    }


    public EventResponse HandleEvent(string type, string action)
    {
        if (type == "Arrive")
        {
            if (action == "Click")
                Talk();
            else if (action == "Hug")
                Hug();
            else
                return EventResponse.Unhandled;
            return EventResponse.Handled;
        }
        return EventResponse.Unhandled;
    }

    private void Talk()
    {
        Director.Enqueue(
            Dialogue2.ScriptPlay("Cure Your Dad", gameObject)
            );
    }

    private void Hug()
    {
        Director.Enqueue(
            ScriptEvent.Do(() =>
            {
                // HuggedNurse is set from the callback passed with Dropsy's hug animation, while
                // the nurse's own hug plays alongside it.
                Player.Dropsy.manager.PlayCustom("Hug Success Side", () =>
                {
                    Flags.HuggedNurse = true;
                });
                manager.PlayCustom("Hug");
            })
            );
    }
}
