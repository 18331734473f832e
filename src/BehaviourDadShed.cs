/*
 * Keeps dad in the shed until the first attempt to leave, then plays the bedtime sequence that
 * ends on opening night. Awake hides dad for good once the shed has been shown; otherwise it hooks
 * the exit so that leaving runs GoToBed. The exit stays hidden for the first three seconds the
 * object is active.
 */
using UnityEngine;

public class BehaviourDadShed : MonoBehaviour
{
    private Walker walker;
    private GameObject exit;
    private float timer;

    private void Awake()
    {
        walker = GetComponent<Walker>();
        exit = GameObject.Find("Exit to BigTop Outside");
        timer = 0;
        if (Flags.DadHasShownShed)
            gameObject.SetActive(false);
        else
        {
            // The hook returns true after queuing the sequence. GoToBed sets DadHasShownShed, so
            // later loads take the branch above.
            exit.GetComponent<SceneBridge>().ExitHook += () =>
            {
                GoToBed();
                return true;
            };
        }
    }

    private void Update()
    {
        timer += Time.deltaTime;
        // Set every frame from the running timer, so the exit becomes usable only after three
        // seconds.
        exit.SetActive(timer > 3);
    }

    private void GoToBed()
    {
        Flags.DadHasShownShed = true;
        Player.Dropsy.walker.Stop();
        // Current walking and queued actions are dropped first. The sequence is queued only when
        // control is not blocked.
        Director.Cancel();
        if (!Director.BlockControl)
        {
            Director.Enqueue(
                Dialogue2.ScriptPlay("Let's Go To Bed", gameObject),
                0.5,
                ScriptEvent.Do(() =>
                {
                    // Dad's walk is started but not waited on, so Dropsy walks to the same point
                    // alongside him.
                    walker.WalkTo(168, -28);
                }),
                0.5,
                Player.Dropsy.walker.ScriptWalkTo(168, -28),
                ScreenFader.ScriptFadeOut(),
                2,
                ScriptEvent.Do(() =>
                {
                    // Placement stays blocked through both scene changes. It is cleared just
                    // before the final switch to the living area, where Bed.ShouldWakeUp is also
                    // set.
                    SceneBridge.BlockPlacement = true;
                    SceneBridge.ChangeToScene("Dropsy Sleeping");
                    Clock.SkipForwardTo(TimeOfDay.Night);
                }),
                ScreenFader.ScriptFadeIn(),
                ScriptEvent.Do(() =>
                {
                    CameraSystem.SnapTo(GameObject.Find("Dropsy Asleep"));
                }),
                8,
                ScreenFader.ScriptFadeOut(),
                2,
                ScriptEvent.Do(() =>
                {
                    Clock.SkipForwardTo(TimeOfDay.Night);
                    SceneBridge.ChangeToScene("Bigtop Shed Interior");
                }),
                1,
                ScreenFader.ScriptFadeIn(),
                2,
                ScriptEvent.Do(() =>
                {
                    GameObject.Find("Door").GetComponent<AnimationController>().Play("Robot");

                }),
                6,
                ScreenFader.ScriptFadeOut(),
                3,
                ScriptEvent.Do(() =>
                {
                    Flags.OpeningNight = true;
                    SceneBridge.BlockPlacement = false;
                    Bed.ShouldWakeUp = true;
                    SceneBridge.ChangeToScene("Bigtop Living Area");
                }),
                1
                );
        }
    }
}
