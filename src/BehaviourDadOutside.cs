/*
 * Drives the dad character outside by the motorcycle through a chain of one-shot cutscenes chosen
 * from global Flags. Start reads the flags once per load to pick dad's animation set, the
 * motorcycle's state, and whether dad or the motorcycle is shown at all, including at night.
 * Update starts at most one cutscene per frame. Each cutscene sets its guarding flag before
 * queuing anything on Director, so it does not start twice. Clicks and item drops arrive through
 * HandleEvent, which routes them to the same present, hug and tyre sequences the cutscenes use.
 */
using UnityEngine;

public class BehaviourDadOutside : MonoBehaviour, IHandleEvents
{
    private Walker walker;
    private AnimationManager manager;
    private Transform motorcycle;
    private AnimationController motorcycleController;
    private GameObject bird;

    /// <summary>
    /// Sprite that Dropsy hands over in DropsyReturnsTyre.
    /// </summary>
    public Sprite TyreSprite;


    /// <summary>
    /// The motorcycle and bird are looked up by their scene names, so both objects must exist in
    /// the scene. The bird is hidden here and shown again only by BirdStealsTyre.
    /// </summary>
    private void Awake()
    {
        manager = GetComponent<AnimationManager>();
        walker = GetComponent<Walker>();
        motorcycle = GameObject.Find("Motorcycle").transform;
        motorcycleController = motorcycle.GetComponentInChildren<AnimationController>();
        bird = GameObject.Find("Thieving Mutant Bird");
        bird.SetActive(false);
    }

    private void Start()
    {
        // Later loads place dad at the spot the first meeting walks him to, 48 right of and 3
        // above the motorcycle.
        if (Flags.MetDad)
            transform.position = new Vector3(motorcycle.position.x + 48, motorcycle.position.y + 3);

        // The work animations are set first and the stolen-tyre branch below overrides them, so
        // this order must stay.
        if (!Flags.DadGoneToWork)
        {
            manager.IdleAnimation = "Work Idle";
            manager.TalkingAnimation = "Work Talk";
            manager.WalkingAnimation = "Work Walk";
        }

        // The three branches are exclusive and tested in this order. A stolen, unreturned tyre
        // leaves dad visible beside a broken motorcycle. Dad being away at work hides both dad and
        // the motorcycle. Dad being sick inside hides only dad and shows the motorcycle without
        // its trailer.
        if (Flags.DadTyreHasBeenStolen && !Flags.DadTyreHasBeenReturned)
        {
            manager.IdleAnimation = "Idle";
            manager.TalkingAnimation = "Talk";
            manager.WalkingAnimation = "Walk";
            motorcycleController.Play("Idle Broken");
            Flags.DadHideMotorcycleJunk = true;
        }
        else if ((Flags.DadGoneToWork && !Flags.DropsyHasPlacedDrawing) || (!Flags.DadLeftJunkyard && Flags.DadGoneToWorkAgain))
        {
            gameObject.SetActive(false);
            motorcycle.gameObject.SetActive(false);
        }
        else if (Flags.DadSickInside)
        {
            gameObject.SetActive(false);
            Flags.DadHideMotorcycleJunk = true;
            motorcycleController.Play("Idle No Trailer");
        }

        // At night dad is hidden when two things hold: the drawing is not placed or the tyre was
        // stolen, and he has not left the junkyard or has fainted. For example, a stolen tyre
        // before he leaves the junkyard hides him.
        if (Clock.CurrentTime == TimeOfDay.Night)
        {
            if (!Flags.DropsyHasPlacedDrawing || Flags.DadTyreHasBeenStolen)
                if (!Flags.DadLeftJunkyard || Flags.DadHasFainted)
                    gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        // Only the first matching cutscene runs. Each one sets its own flag at once, which moves
        // the next frame on to a later branch or to none.
        if (!Flags.MetDad)
            DadMeeting();
        else if (Flags.DropsyHasPlacedDrawing && !Flags.DadTyreHasBeenStolen)
            BirdStealsTyre();
        else if (Flags.DadLeftJunkyard && !Flags.DadHasFainted)
            FaintAfterWork();
    }

    /// <summary>
    /// Only "Arrive" events are handled. An unknown action returns Unhandled, but a click reports
    /// Handled even when neither of its branches applies.
    /// </summary>
    public EventResponse HandleEvent(string type, string action)
    {
        switch (type)
        {
            case "Arrive":
                switch (action)
                {
                    case "Click":
                        // Before dad leaves for work, a click repeats the present request. After
                        // the tyre theft, he only repeats his sad line.
                        if (!Flags.DadGoneToWork)
                            EnqueueDemandPresentForMom();
                        else if (Flags.DadTyreHasBeenStolen)
                            Dialogue2.Play("Sad About Tyre", gameObject);
                        break;

                    case "Hug":
                        Hug();
                        break;

                    case "Birthday Drawing":
                        ShowPresentToDad();
                        break;

                    case "Tyre":
                        DropsyReturnsTyre();
                        break;

                    default:
                        return EventResponse.Unhandled;
                }
                return EventResponse.Handled;
        }
        return EventResponse.Unhandled;
    }

    /// <summary>
    /// Both hug animations run until Dropsy's custom animation ends. Only then is HuggedDad set and
    /// dad's hug animation stopped.
    /// </summary>
    private void Hug()
    {
        Director.Enqueue(
            Player.Dropsy.walker.ScriptTurnTo(Directions.Left),
            ScriptEvent.Do(() =>
            {
                manager.PlayCustom("Hugged");
                Player.Dropsy.manager.PlayCustom("Hug Success Side");
            }).Until(Player.Dropsy.manager.NotPlayingCustom).Finally(() =>
            {
                Flags.HuggedDad = true;
                manager.StopCustom();
            })
            );
    }

    /// <summary>
    /// First-meeting cutscene. MetDad is set before anything is queued so that Update does not call
    /// this again on the next frame.
    /// </summary>
    private void DadMeeting()
    {
        Flags.MetDad = true;
        Clock.PauseTime = false;
        var junk = motorcycle.FindChild("Junk").GetComponent<AnimationController>();
        var dropsy = Player.Dropsy;
        dropsy.walker.SetDirection(Directions.DownLeft);
        // Dad starts 55 left of the motorcycle and later walks to the point 48 to its right, where
        // the camera is snapped in advance.
        transform.position = new Vector3(motorcycle.position.x - 55, motorcycle.position.y + 4, 0);
        Director.Enqueue(
            ScriptEvent.Do(() =>
            {
                CameraSystem.SnapTo(motorcycle.position.x + 48, motorcycle.position.y + 3);
            }),
            manager.ScriptedPlayCustom("Junk Toss", () =>
            {
                junk.Play("Junk Added");
            }),
            0.5,
            walker.ScriptWalkTo(motorcycle.position.x + 48, motorcycle.position.y + 3),
            0.2,
            Dialogue2.ScriptPlay("Going To Work", gameObject),
            0.2,
            Player.Dropsy.walker.ScriptWalkTo(transform.FindChild("WalkToPoint"), Directions.Left),
            0.5,
            ScriptEvent.Do(() =>
            {
                // The hug icon is flashed and, after a wait, the hug plays without player input.
                Toolbar.FlashIcon("Hug");
            }),
            3.0,
            ScriptEvent.Do(() =>
            {
                manager.PlayCustom("Hugged Work");
                Player.Dropsy.manager.PlayCustom("Hug Success Side");
            }).Until(Player.Dropsy.manager.NotPlayingCustom).Finally(() =>
            {
                Flags.HuggedDad = true;
                Hugger.ForceAdd(false);
            }),
            3.0
            );
        // This is called after the meeting is queued, so the present request follows the hug
        // rather than mixing with it.
        EnqueueDemandPresentForMom();
    }

    /// <summary>
    /// The inventory check runs when this method is called, not when the dialogue plays, so the
    /// reply that gets queued is fixed at that moment.
    /// </summary>
    private void EnqueueDemandPresentForMom()
    {
        Director.Enqueue(
            Dialogue2.ScriptPlay("Got A Present For Mom?", gameObject),
            0.2
            );
        if (Inventory.Has("Birthday Drawing"))
            ShowPresentToDad();
        else
        {
            Player.Dropsy.EnqueueNo();
            Director.Enqueue(
                Dialogue2.ScriptPlay("Get Your Present", gameObject),
                0.2
                );
        }
    }

    /// <summary>
    /// Dad leaves for work: Dropsy shows the drawing, the map point is revealed, dad's object is
    /// hidden and the motorcycle drives off screen.
    /// </summary>
    private void ShowPresentToDad()
    {
        Director.Enqueue(
            ScriptEvent.Do(() =>
            {
                Player.Dropsy.manager.PlayCustom("Show Drawing");
            }).Until(Player.Dropsy.manager.NotPlayingCustom),
            0.5f, 
            Dialogue2.ScriptPlay("Go To Grave", gameObject),
            0.2
            );
        // Placed between the two Enqueue calls so the map point shows after the grave dialogue and
        // before the departure.
        WorldMap.EnqueueShowPoint("Mom Marker");
        Director.Enqueue(
            ScriptEvent.Do(() =>
            {
                this.gameObject.SetActive(false);
                motorcycleController.Play("Dad Work Start");
                SoundPlayer.Play("Audio/Sounds/World SFX/motorcycle");
            }),
            1f,
            ScriptEvent.Repeat(() =>
            {
                // Speed steps up with distance: 100 units per second below x 100, 200 between 100
                // and 200, and 300 beyond that, until x passes 500.
                motorcycle.position += new Vector3(100 * Time.deltaTime, 0);
                if (motorcycle.position.x > 100)
                    motorcycle.position += new Vector3(100 * Time.deltaTime, 0);
                if (motorcycle.position.x > 200)
                    motorcycle.position += new Vector3(100 * Time.deltaTime, 0);
            }).Until(() => motorcycle.position.x > 500),
            ScriptEvent.Do(() =>
            {
                // The motorcycle is parked far off screen, and DadGoneToWork is set only once the
                // ride has finished.
                motorcycle.transform.position = new Vector3(-1000, 1000, 0);
                Flags.DadGoneToWork = true;
            })
            );
    }

    /// <summary>
    /// Tyre theft cutscene. Both flags are set at once, which stops Update from repeating it and
    /// makes Start show the broken motorcycle on later loads.
    /// </summary>
    private void BirdStealsTyre()
    {
        Flags.DadTyreHasBeenStolen = true;
        Flags.DadHideMotorcycleJunk = true;
        motorcycle.GetComponentInChildren<AnimationController>().Play("Idle Broken");
        transform.position = new Vector3(motorcycle.position.x - 12, motorcycle.position.y - 6, 0);
        Director.Enqueue(
            ScriptEvent.Do(() =>
            {
                // The bird is still inactive here, but its transform can be read, so the camera
                // frames the bird's starting point before it appears.
                CameraSystem.SnapTo(bird.transform.position);
            }),
            manager.ScriptedPlayCustom("Bird Fight"), 
            ScriptEvent.Do(() =>
            {
                bird.SetActive(true);
                CameraSystem.SnapTo(bird.transform.position);
                CameraSystem.Follow(bird.transform, false);
            }).ThenRepeat(() =>
            {
                // The bird flies right at 88 units per second, with the camera following, until it
                // passes x 700.
                bird.transform.position = new Vector3(bird.transform.position.x + Time.deltaTime * 88, bird.transform.position.y, bird.transform.position.z);
            }).Until(() => bird.transform.position.x > 700),
            1,
            ScriptEvent.Do(() =>
            {
                CameraSystem.SnapTo(transform.position);
            }),
            Dialogue2.ScriptPlay("Sad About Tyre", gameObject),
            0.5, 
            ScriptEvent.Do(() =>
            {
                // Hands the camera back to the current player.
                CameraSystem.Follow(Player.Current.transform, false);
            })
            );

    }

    /// <summary>
    /// DadTyreHasBeenReturned is set as soon as the tyre is dropped, before the sequence plays, so
    /// Start stops treating the motorcycle as broken on any later load.
    /// </summary>
    private void DropsyReturnsTyre()
    {
        Flags.DadTyreHasBeenReturned = true;
        Director.Enqueue(
            ScriptEvent.Do(() =>
            {
                // The tyre is removed from the inventory only after Dropsy's give animation
                // finishes.
                Player.Dropsy.GiveObject(TyreSprite);
            }).Until(Player.Dropsy.manager.NotPlayingCustom).Finally(Inventory.Remove, "Tyre"),
            Dialogue2.ScriptPlay("Thanks For Tyre", gameObject),
            ScriptEvent.Do(() =>
            {
                Dialogue2.Play("Happy", gameObject);
                SoundPlayer.Play("Audio/Sounds/UISounds/incidental-puzzlesolve");
            }),
            2,
            ScreenFader.ScriptFadeOut(),
            1,
            ScriptEvent.Do(() =>
            {
                // Repairs happen while the screen is faded out, and dad's work animations come
                // back for the ride.
                motorcycleController.Play("Idle Trailer");
                SoundPlayer.Play("Audio/Sounds/World SFX/fixcrap");
                manager.IdleAnimation = "Work Idle";
                manager.TalkingAnimation = "Work Talk";
                manager.WalkingAnimation = "Work Walk";
            }),
            4f, 
            ScreenFader.ScriptFadeIn(),
            2f, 
            Dialogue2.ScriptPlay("Come With Me To Work?", gameObject),
            0.5f,
            ScriptEvent.Do(Dropsy.SoundDelighted),
            Player.Dropsy.manager.ScriptedPlayCustom("Dance"),

            walker.ScriptWalkTo(motorcycle.position.x + 48, motorcycle.position.y + 3),
            0.2f, 
            Player.Dropsy.walker.ScriptWalkTo(new Vector3(-60, -3), Directions.Up),
            0.2f,
            ScriptEvent.Do(() =>
            {
                // Both player characters and dad's sprite are hidden because the motorcycle
                // animation takes over from here.
                Player.Dropsy.Enabled = false;
                Player.Eughh.Enabled = false;
                transform.GetComponentInChildren<SpriteRenderer>().enabled = false;
                SoundPlayer.Play("Audio/Sounds/World SFX/motorcycle");
                motorcycle.GetComponentInChildren<AnimationController>().Play("Dad Dropsy Work Start");
                CameraSystem.Unfollow();
            }),

            0.3, 
            ScriptEvent.Repeat(() =>
            {
                // Same stepped acceleration as the first departure, stopping once x passes 500.
                motorcycle.position += new Vector3(100 * Time.deltaTime, 0);
                if (motorcycle.position.x > 100)
                    motorcycle.position += new Vector3(100 * Time.deltaTime, 0);
                if (motorcycle.position.x > 200)
                    motorcycle.position += new Vector3(100 * Time.deltaTime, 0);
            }).Until(() => motorcycle.position.x > 500),

            ScreenFader.ScriptFadeOut(),
            3,
            ScriptEvent.Do(() =>
            {
                // DadGoneToWorkAgain is set before the scene change. Start reads it to hide dad
                // and the motorcycle until he has left the junkyard.
                Clock.PauseTime = true;
                Flags.DadGoneToWorkAgain = true;
                SceneBridge.ChangeToScene("City Main");
                CameraSystem.Follow(Player.Dropsy.transform, false);
            }),
            ScreenFader.ScriptFadeIn()
            );
    }

    /// <summary>
    /// Collapse after work, which moves the story indoors. DadHasFainted is set first so that
    /// Update runs this only once.
    /// </summary>
    private void FaintAfterWork()
    {
        Flags.DadHasFainted = true;
        motorcycleController.Play("Idle No Trailer");
        // Dad and Dropsy are placed at fixed scene coordinates, not relative to the motorcycle.
        transform.position = new Vector3(80, -10);
        Player.Dropsy.transform.position = new Vector3(40, -30);
        manager.IdleAnimation = "Sick Idle";
        CameraSystem.SnapTo(Player.Dropsy.transform.position);
        Strings.TVChannel = "SnackAd";
        Flags.TVIsOn = true;
        Director.Enqueue(
            0.2,
            Player.Dropsy.walker.ScriptTurnTo(Directions.Right),
            SoundPlayer.ScriptPlay("Audio/Sounds/new sounds/misc new sounds/dadcough-inportapotty"),
            manager.ScriptedPlayCustom("Cough Bad"),
            SoundPlayer.ScriptPlay("Audio/Sounds/new sounds/misc new sounds/dadcough3"),
            0.5,
            ScriptEvent.Do(() =>
            {
                manager.PlayCustom("Faint");
            }),
            0.5,
            SoundPlayer.ScriptPlay("Audio/Sounds/new sounds/misc new sounds/dad-fall"),
            ScriptEvent.Do(() =>
            {
                SoundPlayer.Play("Audio/Sounds/UISounds/incedental-suspense");
            }),
            Player.Dropsy.walker.ScriptWalkTo(75, -30, Directions.Right),
            0.1,
            Player.Dropsy.manager.ScriptedPlayCustom("Crouch"),
            1,
            ScreenFader.ScriptFadeOut(),
            2,
            ScriptEvent.Do(() =>
            {
                // These two flags let BehaviourDadSick start its cutscene when the living area
                // loads.
                Flags.DadSickInside = true;
                Flags.DropsyHasWokenUp = true;
                SceneBridge.ChangeToScene("BigTop Living Area");
            }), 
            1,
            ScriptEvent.Do(() =>
            {
                // Dropsy is placed at (486, 15) facing left. DadIsSick walks Dropsy back to this
                // same spot on later talks.
                Player.Dropsy.transform.position = new Vector3(486, 15);
                CameraSystem.SnapTo(Player.Dropsy.gameObject);
                Player.Dropsy.walker.SetDirection(Directions.Left);
            }),
            ScreenFader.ScriptFadeIn(),
            0.1
            );
    }
}
