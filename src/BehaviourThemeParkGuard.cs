/*
 * Guards the theme park entrance until Dropsy shows the ID card. Update halts the player whenever
 * the player comes within 30 units left of the guard. HandleEvent routes arrivals to showing the
 * ID, talking, hugging or a halt. Showing the ID sets DropsyHasShownID, which ends the halting and
 * changes the guard's answer to Proceed.
 */
using UnityEngine;

public class BehaviourThemeParkGuard : MonoBehaviour, IHandleEvents
{
    private AnimationController animController;
    private AnimationManager manager;

    void Start()
    {
        animController = GetComponentInChildren<AnimationController>();
        manager = GetComponent<AnimationManager>();
    }

    /// <summary>
    /// Every Arrive action is reported Handled, because anything other than IDCard, Click or Hug
    /// falls through to a halt.
    /// </summary>
    public EventResponse HandleEvent(string type, string action)
    {
        if (type == Messages.Arrive)
        {
            if (action == Messages.IDCard)
                ShowID();
            else if (action == Messages.Click)
                Talk();
            else if (action == Messages.Hug)
                Hug();
            else
                Halt(true);

            return EventResponse.Handled;
        }
        return EventResponse.Unhandled;
    }


    void Update()
    {
        if (!Director.BlockControl &&
            !Flags.DropsyHasShownID)
        {
            // Skipped while Director.BlockControl is true. For example, with the guard at x 100
            // the player is stopped once past x 70.
            if (Player.Current.transform.position.x > transform.position.x - 30f)
                Halt(true);
        }
    }


    void Talk()
    {
        if (Flags.DropsyHasShownID)
        {
            manager.TalkingAnimation = "Talk";
            Director.Enqueue(
                Dialogue2.ScriptPlay("Proceed", gameObject));
        }
        else
        {
            manager.TalkingAnimation = "Halt";
            Director.Enqueue(
                Dialogue2.ScriptPlay("Have Snack ID", gameObject));
        }
    }

    /// <summary>
    /// Stop the player and display a "Halt!" dialogue. 
    /// </summary>
    void Halt(bool tooClose)
    {
        // Both callers pass true. The walk-back target, 60 left and 10 down of the player, is
        // computed now from where the player stands, not when the queue reaches that step. With
        // tooClose false, a null entry is queued instead.
        var player = Player.Current;
        player.walker.Stop();
        manager.TalkingAnimation = "Halt";
        animController.PlayAsInterrupt("Halt");
        Director.Enqueue(
            ScriptEvent.Do(() =>
            {
                SoundPlayer.Play("Audio/Sounds/Dropsy/scared-1");
                Player.Dropsy.manager.PlayCustom("Scared");
            }),
            Dialogue2.ScriptPlay("Halt", gameObject),
            ScriptEvent.Do(() => manager.TalkingAnimation = "Talk"),
            Dialogue2.ScriptPlay("Have Snack ID", gameObject),
            tooClose ? player.walker.ScriptWalkTo(player.transform.position.x - 60f, player.transform.position.y - 10f, Directions.Right,
            () => Player.FireEvent(Messages.Shrug)) : null
            );
    }

    /// <summary>
    /// Force the player to show their ID. 
    /// </summary>
    void ShowID()
    {
        var player = Player.Current;
        player.walker.Stop();
        player.walker.TurnTo(Directions.Right);
        manager.TalkingAnimation = "Talk";
        // GiveItem runs with "ID Card", and the step lasts until Dropsy's custom animation has
        // finished. The flag is set only in the next step, and the walk target of 90 right and 40
        // down uses the player's position at this call.
        Director.Enqueue(
            ScriptEvent.Do(Player.Dropsy.GiveItem, "ID Card").Until(Player.Dropsy.manager.NotPlayingCustom),
            0.5f,
            ScriptEvent.Do(() =>
            {
                Player.Dropsy.manager.StopCustom();
                Flags.DropsyHasShownID = true;
                Dialogue2.Play("Proceed", gameObject);
            }),
            3f,
            player.walker.ScriptWalkTo(player.transform.position.x + 90f, player.transform.position.y - 40f, Directions.DownRight,
            () =>
            {
                Player.Dropsy.manager.PlayCustom("Dance");
                Dropsy.SoundDelighted();
            }));
    }

    /// <summary>
    ///  Hugging him after getting the job results in a funny scene
    ///  I decided that it's also funny if Dropsy hugs him before getting the job. 
    /// </summary>
    void Hug()
    {
        // The taken-job branch sets HuggedSnackGuard in the animation's callback, not up front.
        if(Flags.DropsyHasTakenJob)
        {
            Director.Enqueue(
                Player.Dropsy.manager.ScriptedPlayCustom("Hug Success Side", () =>
                {
                    Flags.HuggedSnackGuard = true;
                })
            );
        }
        else
        {
            Director.Enqueue(
                Dialogue2.ScriptPlay("Halt", gameObject),
                Player.Dropsy.walker.ScriptTurnTo(Directions.DownLeft, () =>
                {
                    Player.Dropsy.manager.PlayCustom("Sad Sigh");
                    Dropsy.SoundSad();
                })
            );
        }
    }




}
