/*
 * Shows the sick dad in the living area and runs his scenes from global flags. Update starts the
 * first sick cutscene once Dropsy has woken, then picks dad's animation every frame. At night he
 * falls back to sleeping; otherwise he is hidden. Clicks replay the sick talk or a scared
 * reaction. Giving the Miracle Cake plays the eating scene, sets the sicker flags and queues the
 * bed wake-up.
 */
using UnityEngine;

public class BehaviourDadSick : MonoBehaviour, IHandleEvents
{
    private AnimationController controller;
    private Dialogue2 sickDialogue;
    private bool eatingCake;

    private void Awake()
    {
        controller = GetComponentInChildren<AnimationController>();
        sickDialogue = Dialogue2.Find("I Am Sick", gameObject);
    }

    private void Update()
    {
        if (!Director.BlockControl)
        {
            // DadIsSick sets DadSickCutsceneFinished while queuing, so this fires on one unblocked
            // frame only.
            if (Flags.DropsyHasWokenUp && Flags.DadSickInside && !Flags.DadSickCutsceneFinished && !Flags.FinalTrainingComplete)
                DadIsSick();
        }

        if (Flags.DadSickInside && !Flags.FinalTrainingComplete)
        {
            // Animation priority, from highest: eating cake, sleeping before waking, talking, the
            // sicker pose, then plain sick.
            if (eatingCake)
            {
                controller.Play("Eat Cake");
            }
            else if (!Flags.DropsyHasWokenUp)
            {
                controller.Play("Sleep");
            }
            else if (sickDialogue.IsPlaying)
            {
                controller.Play("Sick Talk");
            }
            else if (Flags.DadIsSicker)
            {
                controller.Play("Sicker");
            }
            else
            {
                controller.Play("Sick");
            }
        }
        else if (Clock.CurrentTime == TimeOfDay.Night)
        {
            controller.Play("Sleep");
        }
        else
        {
            // Once the object is inactive, Update no longer runs, so dad stays hidden.
            gameObject.SetActive(false);
        }
    }

    public EventResponse HandleEvent(string type, string action)
    {
        if (type == "Arrive" && action == "Click")
        {
            if (Flags.DadIsSicker)
                DadIsSicker();
            else if (Flags.DadSickInside)
                DadIsSick();
            else
                return EventResponse.Unhandled;
            return EventResponse.Handled;
        }
        else if (type == "Arrive" && action == "Miracle Cake" && !Flags.GaveDadCake)
        {
            GiveDadCake();
            return EventResponse.Handled;
        }
        return EventResponse.Unhandled;
    }

    private void DadIsSick()
    {
        var dropsy = Player.Dropsy;
        CameraSystem.SnapTo(Player.Dropsy.gameObject);
        // On the first run the flag is still false, so no walk is queued; the faint scene has
        // already placed Dropsy at this spot. Later clicks walk Dropsy back there first.
        if (Flags.DadSickCutsceneFinished)
            Director.Enqueue(
                dropsy.walker.ScriptWalkTo(486, 15, Directions.Left)
            );
        Director.Enqueue(
            ScriptEvent.Do(() =>
            {
                Player.Dropsy.manager.PlayCustom("Sit Down");
                dropsy.controller.FaceLeft();
            }),
            2f,
            ScriptEvent.Do(sickDialogue.Play).Until(sickDialogue.IsFinished).Finally(Player.Dropsy.manager.StopCustom)
            );
        Flags.DadSickCutsceneFinished = true;
        Clock.PauseTime = false;
    }

    private void DadIsSicker()
    {
        Player.Dropsy.EnqueueScared();
    }

    private void GiveDadCake()
    {
        var dropsy = Player.Dropsy;

        Director.Enqueue(
            ScriptEvent.Do(dropsy.GiveItem, "Miracle Cake").Until(dropsy.manager.NotPlayingCustom),
            0.5f,
            ScriptEvent.Do(() =>
            {
                Player.Dropsy.manager.PlayCustom("Sit Down");
                Inventory.Remove("Miracle Cake");
                // While this is true, Update plays the eating animation.
                eatingCake = true;
            }),
            3f,
            ScreenFader.ScriptFadeOut(),
            3f,
            ScriptEvent.Do(() =>
            {
                eatingCake = false;
                Flags.DadIsSicker = true;
                Flags.BangingAtDoor = true;
                // Clearing DropsyHasWokenUp makes Update show dad asleep after the fade.
                Flags.DropsyHasWokenUp = false;
                Flags.TVIsOn = true;
                BehaviourTV.knobChannelIndex = 0;
            }),
            ScreenFader.ScriptFadeIn()
            );
        // This is called straight after the cake sequence is queued, so the wake-up is queued to
        // follow it.
        GameObject.FindObjectOfType<Bed>().EnqueueWakeUp();
    }
}
