/*
 * Answers Dropsy's arrival at the drummer: a click talks, a hug succeeds only once the band has
 * its job, and the business card gets the band its gig through BandGetsGig, which is public and
 * static and takes the vocalist to play the reply.
 */
using UnityEngine;

/// <summary>
/// The band's drummer. Handing the business card to him or to the vocalist gets the band its gig.
/// </summary>
[RequireComponent(typeof(AnimationManager))]
public class BehaviourDrummer : MonoBehaviour, IHandleEvents
{
    AnimationManager manager;

    void Start()
    {
        // Cached here for Hug, which plays the drummer's side of each hug.
        manager = gameObject.GetComponent<AnimationManager>();
    }

    /// <summary>
    /// Sets BandHasJob, takes the business card and queues its hand-over and the vocalist's
    /// "Rock On".
    /// </summary>
    public static void BandGetsGig(GameObject vocalist)
    {
        // The flag and the card change at once, before the queued hand-over plays.
        Flags.BandHasJob = true;
        Inventory.Remove("Business Card");
        Director.Enqueue(
            Player.Dropsy.ScriptGiveItem("Business Card"),
            Dialogue2.ScriptPlay("Rock On", vocalist)
        );
    }

    public EventResponse HandleEvent(string type, string action)
    {
        if (type == "Arrive")
        {
            if (action == "Click")
            {
                Talk();
            }
            else if (action == "Hug")
            {
                Hug();
            }
            else if (action == "Business Card" && !Flags.BandHasJob)
            {
                BehaviourVocalist vocalist = FindObjectOfType<BehaviourVocalist>();
                // With no vocalist in the scene, the drummer himself plays the reply.
                BandGetsGig(vocalist != null ? vocalist.gameObject : gameObject);
            }
            else
            {
                // Also reached by the card once BandHasJob is set, and by any other item.
                return EventResponse.Unhandled;
            }
            return EventResponse.Handled;
        }
        return EventResponse.Unhandled;
    }

    void Talk()
    {
        Director.Enqueue(Dialogue2.ScriptPlay(Flags.BandHasJob ? "Rock On" : "Help Get Job", gameObject));
        Flags.DropsyTalkedToDrummer = true;
    }

    void Hug()
    {
        if (Flags.BandHasJob)
        {
            Director.Enqueue(
                ScriptEvent.Do(() =>
                {
                    // HuggedDrummer is set only when Dropsy's hug animation ends.
                    Player.Dropsy.manager.PlayCustom("Hug Success Side", () => { Flags.HuggedDrummer = true; });
                    manager.PlayCustom("Hug");
                })
            );
        }
        else
        {
            Director.Enqueue(
                ScriptEvent.Do(() =>
                {
                    Player.Dropsy.manager.PlayCustom("Hug Stumble");
                    manager.PlayCustom("Hug Refuse");
                })
            );
        }
    }
}
