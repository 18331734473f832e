/*
 * Stages the junkyard to match the story Flags, then queues one of two Director sequences. Start
 * places Dad, the motorcycle and the gate, and enables the exit only outside both cutscene states.
 * Update starts the arrival once Dad goes to work again. It starts the ride home once Mousy is
 * rescued and Dropsy walks toward the motorcycle. Each sequence sets its guard flag first, so it
 * is queued once. OpenGate and CloseGate move the gate one frame's step and return true on
 * arrival, so WaitFor can drive them.
 */
using UnityEngine;

public class CutsceneArriveJunkyard : MonoBehaviour
{
    private GameObject dad;
    private Walker dadWalker;
    private AnimationManager dadManager;
    private Transform motorcycle;
    private AnimationController motorcycleController;

    private Transform gateSprite;
    private GameObject exit;

    /// <summary>
    /// Local positions of the gate sprite; opening raises it 70 units and shifts it 5 left, about
    /// 70.2 units of travel.
    /// </summary>
    Vector3 gateClosedPosition = new Vector3(0, 40, 0);
    Vector3 gateOpenPosition = new Vector3(-5, 110, 0);

    void Start()
    {
        // GameObject.Find only returns active objects, so the exit has to be found here before it
        // is deactivated below.
        exit = GameObject.Find("Exit to Desert Road");
        dad = GameObject.Find("Dad");
        dadWalker = dad.GetComponent<Walker>();
        dadManager = dad.GetComponent<AnimationManager>();
        motorcycle = GameObject.Find("Motorcycle").transform;
        motorcycleController = motorcycle.GetComponentInChildren<AnimationController>();
        gateSprite = GameObject.Find("Gate Sprite").transform;

        gateSprite.localPosition = gateClosedPosition;

        // The exit is only available outside of the cutscene states
        exit.SetActive(false);

        if(Flags.DadArrivedAtJunkyard && !Flags.MousyRescued)
        {
            // Restores where the arrival sequence leaves things: Dad at the spot his last WalkTo
            // targets, and the motorcycle at x 340, where its ride in stops.
            dad.transform.position = new Vector3(-125, -35, 0);
            dadWalker.SetDirection(Directions.Left);

            motorcycle.transform.position = new Vector3(340, -55, 1);
            motorcycle.transform.GetComponentInChildren<AnimationController>().Play("Idle Trailer");
        }
        else if(Flags.MousyRescued && !Flags.DadLeftJunkyard)
        {
            Flags.JunkyardGateOpen = true;
            gateSprite.localPosition = gateOpenPosition;
            motorcycle.transform.position = new Vector3(240, -55, 1);
            // After the rescue the trailer is gone, and Dad swaps the Work Sick animations set in
            // ArriveAtJunkyard back to plain ones.
            motorcycleController.flipped = false;
            motorcycleController.Play("Idle No Trailer");

            dad.transform.position = new Vector3(245, -70, 0);
            dadManager.IdleAnimation = "Idle";
            dadManager.WalkingAnimation = "Walk";
            dadManager.TalkingAnimation = "Talk";
        }
        else
        {
            exit.SetActive(true);
        }
    }

    void Update()
    {
        // DadArrivedAtJunkyard is set at the top of ArriveAtJunkyard, so this branch fires on a
        // single frame only.
        if(Flags.DadGoneToWorkAgain && !Flags.DadArrivedAtJunkyard)
        {
            ArriveAtJunkyard();
        }
        else if(Flags.MousyRescued)
        {
            Flags.JunkKingIsYelling = false;
            
            if(!Flags.DadLeftJunkyard)
            {
                // GoHome fires once Dropsy passes x 160 on the way to the motorcycle, parked at x
                // 240 in this state; it sets DadLeftJunkyard, which ends these checks.
                if(Player.Dropsy.transform.position.x > 160f)
                {
                    GoHome();
                }
            }
        }
    }

    void ArriveAtJunkyard()
    {
        // Flags are set before the sequence is queued, so Update's arrival check fails from the
        // next frame on.
        Flags.DadArrivedAtJunkyard = true;
        Flags.TramAtJunkyard = true;
        Flags.JunkyardGateOpen = true;

        Player.Dropsy.Enabled = false;
        Player.Eughh.Enabled = false;

        dadManager.WalkingAnimation = "Work Sick Walk";
        dadManager.TalkingAnimation = "Work Sick Talk";
        dadManager.IdleAnimation = "Work Sick Idle";

        CameraSystem.SnapTo(motorcycle.transform.position);

        // Steps run in list order; plain numbers between events act as pauses.
        Director.Enqueue(
            SoundPlayer.ScriptPlay("Audio/Sounds/new sounds/motorcycle-loop"),
            3d,
            ScriptEvent.Do(() =>
            {
                motorcycleController.Play("Dad Dropsy Work Slow");
            }),
            // Move a bit
            ScriptEvent.Repeat(() =>
            {
                // Moves left 75 units per second until x drops below 340, so the ride's length
                // depends on where the motorcycle sits in the scene.
                motorcycle.transform.position += new Vector3(-75f * Time.deltaTime, 0f, 0f);
            }).Until(() => motorcycle.transform.position.x < 340f),
            // Stop and dismount
            0.5f,
            ScriptEvent.Do(() =>
            {
                // Dad and Dropsy get off the motorcycle
                motorcycleController.Play("Idle Trailer");
                dad.transform.position = motorcycle.transform.position + new Vector3(-70, -5, 0);
                Player.Dropsy.transform.position = motorcycle.transform.position + new Vector3(75, -5, 0);
                Player.Dropsy.Enabled = true;
                Player.Eughh.transform.position = motorcycle.transform.position + new Vector3(75, -5, 0);
                Player.Eughh.Enabled = true;

                CameraSystem.panSpeed = CameraSystem.DefaultPanSpeed;
                CameraSystem.Follow(Player.Dropsy.transform, false);
            }),
            Player.Dropsy.walker.ScriptWalkTo(motorcycle.transform.position + new Vector3(-180, -20, 0), Directions.Left, null),
            1f,
            // The party approaches the gates
            ScriptEvent.Do(() =>
            {
                // Matched speeds keep Dropsy and Eughh walking at Dad's pace through the gate;
                // UnmatchSpeed in the last step undoes it.
                Player.Dropsy.walker.MatchSpeed(dadWalker);
                Player.Eughh.walker.MatchSpeed(dadWalker);

                // The step lasts until Dad's walker reports stopped at (183, -70); Dropsy heads 37
                // units to his right.
                dadWalker.WalkTo(183, -70, Directions.Left);
                Player.Dropsy.walker.WalkTo(220, -70, Directions.Left);
            }).Until(dadWalker.IsStopped),
            // The gates open
            SoundPlayer.ScriptPlay("Audio/Sounds/new sounds/mine and tram sounds/mine-dooropen"),
            ScriptEvent.WaitFor(OpenGate),
            // Dad heads inside
            0.2f,
            ScriptEvent.Do(() =>
            {
                // Dropsy follows two waypoints inward while Dad walks to (-125, -35), the position
                // Start restores him to after the arrival.
                Player.Dropsy.walker.Follow(new Vector2[] { new Vector2(170, -60), new Vector2(-68, -40) }, Directions.Left, null);
                dadWalker.WalkTo(-125, -35, Directions.Left);
            }).Until(dadWalker.IsStopped),
            // The gates close
            SoundPlayer.ScriptPlay("Audio/Sounds/new sounds/mine and tram sounds/mine-dooropen"),
            ScriptEvent.WaitFor(CloseGate),
            SoundPlayer.ScriptPlay("Audio/Sounds/new sounds/misc new sounds/dadcough-inportapotty"),
            dadManager.ScriptedPlayCustom("Work Cough"),
            ScriptEvent.Do(() =>
            {
                // The Junk King starts yelling
                Flags.JunkKingIsYelling = true;
                Player.Dropsy.walker.UnmatchSpeed();
                Player.Eughh.walker.UnmatchSpeed();
            }),
            0.5f
        );
    }

    void GoHome()
    {
        // Setting the flag first stops Update from calling GoHome again, and stopping Dropsy halts
        // the walk that crossed the trigger.
        Flags.DadLeftJunkyard = true;
        Player.Dropsy.walker.Stop();

        Director.Enqueue(
            SoundPlayer.ScriptPlay("Audio/Sounds/new sounds/misc new sounds/dadcough-inportapotty"),
            dad.GetComponentInChildren<AnimationManager>().ScriptedPlayCustom("Cough Bad"),
            SoundPlayer.ScriptPlay("Audio/Sounds/new sounds/misc new sounds/dadcough-inportapotty"),
            // Dad tells Dropsy the news
            2,
            Dialogue2.ScriptPlay("I Got Fired", dad),
            dad.GetComponentInChildren<Walker>().ScriptWalkTo(265, -63, Directions.Up),
            // Doesn't wait for eughh and mousy to finish but that's ok
            ScriptEvent.Do(() =>
            {
                // Mousy and Eughh walk over to the motorcycle
                Player.Eughh.shouldFollow = false;
                Player.Mousy.shouldFollow = false;
                // Eughh and Mousy stop following and walk to the motorcycle; per Util's table,
                // Directions.None faces the camera.
                Player.Eughh.walker.WalkTo(230, -64f, Directions.None);
                Player.Mousy.walker.WalkTo(230, -64f, Directions.None);
            }),
            Player.Dropsy.walker.ScriptWalkTo(230, -63, Directions.Up),
            // Everyone rides off and the scene returns to the City
            SoundPlayer.ScriptPlay("Audio/Sounds/World SFX/motorcycle"),
            ScriptEvent.Do(() =>
            {
                motorcycleController.Play("Dad Dropsy Start");
                dad.transform.position = new Vector3(1000, 900, 0);
                Player.Dropsy.Enabled = false;
                Player.Eughh.Enabled = false;
                Player.Mousy.Enabled = false;
                Player.Birdy.Enabled = false;
            }),
            0.5f,
            ScriptEvent.Repeat(() =>
            {
                // From x 240 at 75 units per second, the motorcycle needs about 2.7 seconds to
                // pass 440.
                motorcycle.transform.position += new Vector3(75f * Time.deltaTime, 0f, 0f);
            }).Until(() => motorcycle.transform.position.x > 440f),
            ScreenFader.ScriptFadeOut(),
            3,
            ScriptEvent.Do(() =>
            {
                SceneBridge.ChangeToScene("City Main");
            }),
            0.25,
            ScreenFader.ScriptFadeIn()
        );
    }

    bool OpenGate()
    {
        // Moves at most 20 units per second, so the roughly 70.2-unit trip takes about 3.5
        // seconds; within 1 unit it snaps to the exact position and reports done.
        gateSprite.localPosition = Vector3.MoveTowards(gateSprite.localPosition, gateOpenPosition, 20f * Time.deltaTime);

        if(Vector3.Distance(gateSprite.localPosition, gateOpenPosition) < 1f)
        {
            gateSprite.localPosition = gateOpenPosition;
            Flags.JunkyardGateOpen = true;

            return true;
        }

        return false;
    }

    bool CloseGate()
    {
        // Closes at 40 units per second, twice the opening speed, taking about 1.75 seconds;
        // arrival clears JunkyardGateOpen.
        gateSprite.localPosition = Vector3.MoveTowards(gateSprite.localPosition, gateClosedPosition, 40f * Time.deltaTime);

        if(Vector3.Distance(gateSprite.localPosition, gateClosedPosition) < 1f)
        {
            gateSprite.localPosition = gateClosedPosition;
            Flags.JunkyardGateOpen = false;

            return true;
        }

        return false;
    }
}
