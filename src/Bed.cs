/*
 * Lets the player sleep in a bed and wake up again across a scene reload. Arriving with a click
 * opens a sleep clock window. Sleep then either hands off to Dream, which loads one of a rotating
 * set of dream scenes, or fades out and reloads the current scene. Static fields carry the wake-up
 * request, the target time and the dream pacing across that reload. In the reloaded scene, Start
 * calls EnqueueWakeUp, whose first queued step, WakeupPrep, sets the clock and places the player,
 * blanket and companions before the fade-in and wake-up animation.
 */
using System;
using System.Linq;
using UnityEngine;

public class Bed : MonoBehaviour, IHandleEvents
{
    public AudioClip wakeup;
    public bool WakeupFacingLeft;
    public bool CanDreamHere;

    private GameObject blanket;
    private Transform wakeupSpot;
    private Transform companionSpot;

    /// <summary>
    /// Static so it survives the scene reload that Sleep triggers; Start on the reloaded bed reads
    /// it to decide whether to run the wake-up sequence.
    /// </summary>
    public static bool ShouldWakeUp;
    /// <summary>
    /// Set by Dream and cleared by a normal Sleep, so two dreams never come back to back.
    /// </summary>
    private static bool dreamedLastSleep;

    /// <summary>
    /// The time WakeupPrep skips the clock to on an ordinary wake-up; Sleep overwrites it with the
    /// chosen time.
    /// </summary>
    public static TimeOfDay wakeupAt = TimeOfDay.Dawn;
    /// <summary>
    /// Starts at -24 so the more-than-24-hours gap in Sleep is met once Clock.TotalHours passes 0,
    /// e.g. TotalHours 1 gives 1 - (-24) = 25.
    /// </summary>
    private static int lastDreamHour = -24;

    void Awake()
    {
        wakeupSpot = transform.FindChild("Wakeup Spot");
        companionSpot = transform.FindChild("Companion Spot");
        blanket = GameObject.Find("Blanket");
    }

    void Start()
    {
        if (ShouldWakeUp)
        {
            EnqueueWakeUp();
        }
    }

    public EventResponse HandleEvent(string type, string action)
    {
        if (type == "Arrive")
        {
            // Only a click after DadGoneToWork and outside OpeningNight opens the sleep clock; any
            // other action gets the player's No, yet the event still counts as handled.
            if (action == "Click" && (Flags.DadGoneToWork && !Flags.OpeningNight))
            {
                SleepClockWindow.Show(this);
            }
            else
            {
                Player.FireEvent("No");
            }
            return EventResponse.Handled;
        }
        return EventResponse.Unhandled;
    }

    public void Sleep(TimeOfDay until)
    {
        wakeupAt = until;
        // A dream needs more than 24 clock hours since the last dream, a non-dream previous sleep
        // and a bed that allows dreaming; otherwise the normal reload path below runs.
        if (Clock.TotalHours - lastDreamHour > 24 && !dreamedLastSleep && CanDreamHere)
        {
            Dream();
            return;
        }

        dreamedLastSleep = false;
        Strings.SleepScene = Application.loadedLevelName;

        Director.Enqueue(ScreenFader.ScriptFadeOut(), 4, ScriptEvent.Do(() =>
        {
            // Set just before the reload so the freshly loaded Bed's Start queues the wake-up.
            ShouldWakeUp = true;
            SceneBridge.ChangeToScene(Application.loadedLevelName);
        }), 1);
    }

    void Dream()
    {
        dreamedLastSleep = true;
        lastDreamHour = Clock.TotalHours;

        // The counter defaults to 2 and is read before it is advanced, so the scene played is the
        // stored value: stored 3 plays "Dream 3" and stores 4.
        int dream = GameState.Numbers.ContainsKey("Dream") ? GameState.Numbers["Dream"] : 2;
        string dreamscene = "Dream " + dream;

        Strings.SleepScene = Application.loadedLevelName;

        // Unlike Sleep, ShouldWakeUp stays false here, so entering the dream scene runs no wake-up
        // sequence; the camera snaps to the player there before the fade-in.
        Director.Enqueue(ScreenFader.ScriptFadeOut(), 4, ScriptEvent.Do(() =>
        {
            SceneBridge.ChangeToScene(dreamscene);
        }), 1, ScriptEvent.Do(() =>
        {
            CameraSystem.SnapTo(Player.Dropsy.gameObject);
        }), ScreenFader.ScriptFadeIn());

        dream++;
        // Wraps after Dream 5: stored 5 plays "Dream 5", becomes 6, is reset to 2 and grants the
        // Dreamweaver achievement, so dreams cycle through 2 to 5.
        if (dream == 6)
        {
            dream = 2;
            Achievements.SetDreamweaver();
        }
        GameState.Numbers["Dream"] = dream;
    }

    public void EnqueueWakeUp()
    {
        // Cleared first so a second Start in this scene does not queue the sequence twice.
        ShouldWakeUp = false;

        Director.Enqueue(ScriptEvent.Do(WakeupPrep),
            ScriptEvent.Do(ScreenFader.FadeIn),
            ScriptEvent.Do(() =>
            {
                // Without a blanket object the player plays Stunned; with one, Wake Up plays and
                // the blanket hidden in WakeupPrep is shown again when it ends. The step waits for
                // the custom animation to stop.
                Player.Dropsy.manager.PlayCustom(blanket == null ? "Stunned": "Wake Up", () =>
                {
                    if (blanket != null)
                    {
                        blanket.GetComponent<SpriteRenderer>().enabled = true;
                    }
                });
            }).Until(() => Player.Dropsy.manager.NotPlayingCustom()),
            1,
            ScriptEvent.Do(() =>
            {
                Flags.DropsyIsTired = false;
                Flags.DropsyHasWokenUp = true;

                Player.Dropsy.walker.Stop();

                // The same condition WakeupPrep used to hide Birdy; here it starts Eughh's Find
                // Birdy scene.
                if (!Flags.DropsyHasBirdysMom && !Flags.BirdyHasRejoined && Flags.TrainedMousy)
                {
                    EnqueueBirdyLeaves();
                }
            }));

        // On opening night a look left, a look right and a shrug are queued after the wake-up
        // steps.
        if (Flags.OpeningNight)
        {
            Director.Enqueue(
                ScriptEvent.Do(() => Player.Dropsy.walker.TurnTo(Directions.Left)).Until(() => Player.Dropsy.walker.IsStopped()), 1,
                ScriptEvent.Do(() => Player.Dropsy.walker.TurnTo(Directions.Right)).Until(() => Player.Dropsy.walker.IsStopped()), 1
            );
            Player.Dropsy.EnqueueShrug();
        }
    }

    void WakeupPrep()
    {
        // This spot is for companions only; the player is always placed at wakeupSpot below.
        var wakeupSlot = wakeupSpot.position;

        if (!Flags.FirstTimeWakingUp)
        {
            Flags.FirstTimeWakingUp = true;

            Flags.TVIsOn = true;
            Clock.SkipForwardTo(TimeOfDay.Dawn);
            Clock.PauseTime = true;

            Eughh.IsAvailable = true;

            // Fallback companion position, replaced by the WalkOffPoint of the scene's default
            // entry bridge when one is found; any exception during the lookup leaves the fallback
            // in place.
            wakeupSlot = new Vector3(600f, 0f, 0f);
            try
            {
                var entryBridge = FindObjectsOfType<SceneBridge>().FirstOrDefault(b => b.isDefaultEntryPoint);
                if (entryBridge != null)
                {
                    wakeupSlot = entryBridge.transform.FindChild("WalkOffPoint").position;
                }
            }
            catch
            {
            }

            Player.Eughh.Enabled = true;
            Player.Eughh.shouldFollow = true;
        }
        else if (Flags.OpeningNight)
        {
            Clock.SkipForwardTo(TimeOfDay.Day);
        }
        else
        {
            Clock.SkipForwardTo(wakeupAt);
        }

        // Wake-up music is skipped on opening night, and in the bigtop living area (compared
        // case-insensitively) while DadSickInside is set.
        if (!Flags.OpeningNight && (Application.loadedLevelName.ToLower() != "bigtop living area" || !Flags.DadSickInside))
        {
            MusicPlayer.PlayMusic(wakeup);
        }

        Player.Dropsy.transform.position = wakeupSpot.position;
        Player.Dropsy.walker.SetDirection(WakeupFacingLeft ? Directions.Left : Directions.Right);
        Player.Dropsy.walker.Stop();

        if (blanket != null)
        {
            blanket.GetComponent<SpriteRenderer>().enabled = false;
            blanket.transform.position = wakeupSpot.position;
        }

        CameraSystem.SnapTo(Player.Dropsy.transform.position);

        // Birdy is switched off before the companions are placed, so in this case the Birdy
        // position step below is skipped.
        if (!Flags.DropsyHasBirdysMom && !Flags.BirdyHasRejoined && Flags.TrainedMousy)
        {
            Birdy.IsAvailable = false;
            Player.Birdy.Enabled = false;
            Player.Birdy.gameObject.SetActive(false);
            Player.Birdy.shouldFollow = false;
        }
        if (Player.Eughh.Enabled)
        {
            Player.Eughh.transform.position = wakeupSlot;
        }
        if (Player.Mousy.Enabled)
        {
            Player.Mousy.transform.position = wakeupSlot;
        }
        if (Player.Birdy.Enabled)
        {
            Player.Birdy.transform.position = wakeupSlot;
        }
    }

    void EnqueueBirdyLeaves()
    {
        Birdy.IsAvailable = false;
        Player.Birdy.Enabled = false;
        Player.Birdy.gameObject.SetActive(false);
        Player.Birdy.shouldFollow = false;

        Flags.BirdyAtMine = true;

        Player.Eughh.shouldFollow = false;
        // Eughh walks to the companion spot facing the bed (a spot to the bed's right means facing
        // left) and barks on arrival. It then plays Find Birdy and follows again, while the player
        // steps 30 units right.
        Director.Enqueue(
            Player.Eughh.walker.ScriptWalkTo(companionSpot.position, companionSpot.position.x > transform.position.x ? Directions.Left : Directions.Right, () => Player.Eughh.manager.PlayCustom("Bark")),
            1f,
            Dialogue2.ScriptPlay("Find Birdy", GameObject.Find("Eughh")),
            0.5f,
            ScriptEvent.Do(() =>
            {
                Player.Eughh.shouldFollow = true;
                Player.Eughh.manager.StopCustom();
            }),
            0.1f,
            Player.Dropsy.walker.ScriptWalkTo(Player.Dropsy.transform.position.x + 30f, Player.Dropsy.transform.position.y)
        );
    }
}
