using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The NPC and object behaviours from the alley bed to the lab grate, each met as a player meets it.
/// </summary>
public class BehaviourTestsA : GameTest
{
    /// <summary>
    /// Components every Npc gets: nav agent, walker and animation manager. They are placed ahead of
    /// any behaviour types a test adds.
    /// </summary>
    static readonly Type[] Body = { typeof(PolyNavAgent), typeof(Walker), typeof(AnimationManager) };
    /// <summary>
    /// Shared hotspot position for most tests, so both the build and the click in Use refer to the
    /// same point.
    /// </summary>
    static readonly Vector3 At = new Vector3(-100, 60, 0);

    /// <summary>
    /// A clickable character: walker, a "Body" child animating Idle/Walk/Talk plus anims, Phrase
    /// children named in phrases (both comma separated), the types, then extra before it wakes.
    /// </summary>
    static GameObject Npc(string name, Vector3 at, string anims, string phrases, Action<GameObject> extra, params Type[] types)
    {
        // Each NPC is a 30x40 hotspot. Everything in the callback runs before the object wakes, so
        // its behaviours find the body and phrases already there.
        return Scenes.Hotspot(name, at, new Vector2(30, 40), go =>
        {
            go.GetComponent<PolyNavAgent>().maxSpeed = 60;
            // The animation strips go on a "Body" child at zero offset, not on the hotspot root.
            Animated("Body", go.transform, Vector3.zero, anims);
            // Split drops empty entries, so "" gives no phrases and "Busy,Like Dropsy" gives two.
            foreach (string p in Split(phrases))
            {
                // Each phrase shows for 0.5 seconds, placed 30 units above the NPC.
                Scenes.Make<Phrase>(p, go.transform, new Vector3(0, 30, 0), ph => ph.DisplayTime = 0.5);
            }
            // Runs last, after the body and phrases exist, so a test's extra can add children or
            // set fields that rely on them.
            extra?.Invoke(go);
        }, Body.Concat(types).ToArray());
    }

    /// <summary>
    /// Splits on commas only and does not trim, so "Idle Happy,Hug,Ponder" gives three names with
    /// the inner spaces kept. An empty string gives an empty array.
    /// </summary>
    static string[] Split(string names) => names.Split(',', StringSplitOptions.RemoveEmptyEntries);

    /// <summary>
    /// The looping Idle/Walk/Talk strips come first, then the test's extra strips as one-pass
    /// strips. For example, "Beg" gives Idle, Walk, Talk, Beg.
    /// </summary>
    static AnimationStrip[] Lib(string anims) => Scenes.Strips(true, "Idle", "Walk", "Talk").Concat(Scenes.Strips(false, Split(anims))).ToArray();

    static GameObject Animated(string name, Transform parent, Vector3 at, string anims, params Type[] types)
    {
        return Animated(name, parent, at, anims, null, types);
    }

    /// <summary>
    /// An object animating Idle/Walk/Talk and anims (played once), with the types; extra runs before it wakes.
    /// </summary>
    static GameObject Animated(string name, Transform parent, Vector3 at, string anims, Action<GameObject> extra, params Type[] types)
    {
        // Adds a SpriteRenderer and AnimationController to the requested types and sets the
        // library before extra runs, so extra can rely on the controller being set up.
        return Scenes.Make(name, parent, at, go =>
        {
            go.GetComponent<AnimationController>().Library = Lib(anims);
            extra?.Invoke(go);
        }, new[] { typeof(SpriteRenderer), typeof(AnimationController) }.Concat(types).ToArray());
    }

    /// <summary>
    /// A bare marker object at the scene root. For example, the Ant test checks that Dropsy ends
    /// exactly on AntHugPoint.
    /// </summary>
    static GameObject Point(string name, Vector3 at) => Scenes.Make(name, null, at);

    static void Room(string scene, Action extra)
    {
        // The builder must be registered before Load, or the scene would load without the test's
        // objects.
        Scenes.Room(scene, extra);
        Load(scene);
        // The assertion fails the test if the entrance sequence does not settle.
        Assert.True(RunUntilIdle());
    }

    /// <summary>
    /// Clicks the hotspot at the point with the cursor holding the action, then runs frames until
    /// the walk and what it queued are over.
    /// </summary>
    static void Use(string action, Vector3 at, float seconds = 30)
    {
        // The action has to be set before the click, because the click is handled with whatever
        // action the cursor holds.
        Cursor.CursorAction = action;
        ClickWorld(at);
        // The 30-second default covers a short walk and a dialogue. Longer sequences pass 40, 60
        // or 90.
        Assert.True(RunUntilIdle(seconds));
    }

    /// <summary>
    /// Whether a dialogue of that name was looked up on the object (Dialogue2.Find adds it there).
    /// </summary>
    static bool Said(string who, string dialogue) => GameObject.Find(who).GetComponents<Dialogue2>().Any(d => d.name == dialogue);

    static Vector3 DropsyAt => Player.Dropsy.transform.position;

    [Fact]
    public void AlleyBedLadyTurnsDropsyAwayUntilSheHasEaten()
    {
        Room("City Alley", () =>
        {
            // The lady is a plain NPC with no behaviour of her own. The bed's blocker drives her
            // "No Dropsy" line.
            Npc("Homeless Lady", new Vector3(60, 60, 0), "Beg", "No Dropsy", null);
            Scenes.Hotspot("Alley Bed", At, new Vector2(40, 30), typeof(BehaviourAlleyBedBlocker));
        });
        var lady = GameObject.Find("Homeless Lady").GetComponent<AnimationManager>();
        lady.PlayCustom("Beg");

        // A raw click with no frames run, so the next check sees her custom animation stop at the
        // moment of the click rather than later.
        ClickWorld(At);
        Assert.True(lady.NotPlayingCustom());
        Assert.True(RunUntilIdle());

        Assert.True(Said("Homeless Lady", "No Dropsy"));
        // After being turned away, Dropsy faces DownLeft.
        Assert.Equal(Directions.DownLeft, Player.Dropsy.walker.direction);
        var bed = GameObject.Find("Alley Bed");
        // Once the flag is set, one frame is enough for the bed to deactivate itself.
        Flags.HomelessLadyHasEaten = true;
        Host.Frame();
        Assert.False(bed.activeSelf);
    }

    [Fact]
    public void AntRingmasterTakesAHugThenTrainsTheTeamAndSendsThemHome()
    {
        // Clock set to hour 12 and the job already taken before the circus room loads.
        Clock.TotalHours = 12;
        Flags.DropsyHasTakenJob = true;
        Room("Snack Cake Complex Megacircus", () =>
        {
            Point("AntHugPoint", new Vector3(60, 20, 0));
            Npc("Ant", At, "Idle Happy,Hug,Ponder", "", null, typeof(BehaviourAntCircus));
        });
        var ant = GameObject.Find("Ant").GetComponent<AnimationManager>();

        // The hug walks Dropsy onto AntHugPoint (60, 20) and switches the Ant to the happy idle,
        // but it does not start any training.
        Use("Hug", At);
        Assert.Equal(new Vector3(60, 20, 0), DropsyAt);
        Assert.Equal("Idle Happy", ant.IdleAnimation);
        Assert.False(Flags.TrainedEughh);

        // 90 seconds, because the click runs the whole training of all three companions and ends
        // at night.
        Use("Click", At, 90);
        Assert.True(Flags.TrainedEughh && Flags.TrainedMousy && Flags.TrainedBirdy && Flags.DropsyIsTired && Flags.DropsyHasClownCar);
        Assert.Equal("Snack Cake Complex Main", Strings.ClownCarScene);
        Assert.Equal(TimeOfDay.Night, Clock.CurrentTime);
        // All three companions are available afterwards, and Eughh's player is enabled.
        Assert.True(Eughh.IsAvailable && Player.Eughh.Enabled && Mousy.IsAvailable && Birdy.IsAvailable);
        Assert.Equal(new Vector3(43, -61, 0), DropsyAt);
    }

    [Fact]
    public void AntRingmasterSendsTheTeamToOpeningNightAfterTheFinalTraining()
    {
        Clock.TotalHours = 12;
        // The earlier trainings, the rescue and the clown car are preset, so this click plays only
        // the final training.
        Flags.TrainedEughh = Flags.DropsyHasBirdysMom = Flags.EughhGotLost = Flags.EughhRescued = Flags.DropsyHasClownCar = true;
        Room("Snack Cake Complex Megacircus", () =>
        {
            Point("AntHugPoint", new Vector3(60, 20, 0));
            Npc("Ant", At, "Idle Happy,Ponder", "", null, typeof(BehaviourAntCircus));
        });

        Use("Click", At, 90);

        Assert.True(Flags.FinalTrainingComplete && Flags.DropsyIsTired);
        // The final training moves the game to the outside scene, entered as if from Road West B,
        // at dusk.
        Assert.Equal(Scenes.Outside, Application.loadedLevelName);
        Assert.Equal("Road West B", RoomProperties.PreviousSceneName);
        Assert.Equal(TimeOfDay.Dusk, Clock.CurrentTime);
    }

    static void Penthouse()
    {
        // Only registers the room and loads it. Each test then runs frames itself with RunUntil,
        // so it can watch for the map opening partway through.
        Scenes.Room("Skyscraper Penthouse", () =>
        {
            Npc("Ant", new Vector3(-180, -40, 0), "Ponder,Hugged", "", null);
            Scenes.Make("Ant Sitting", null, new Vector3(-100, 40, 0), typeof(SpriteRenderer));
            Scenes.Make("Penthouse", null, new Vector3(-20, 40, 0), typeof(BehaviourAntPenthouse));
        });
        Load("Skyscraper Penthouse");
    }

    /// <summary>
    /// True only while the world map is open and the named marker object exists.
    /// </summary>
    static bool MapShows(string marker) => WorldMap.IsOpen && GameObject.Find(marker) != null;

    [Fact]
    public void PenthouseAntOffersTheJobWhenDropsyComesNear()
    {
        Penthouse();

        // Already set when Load returns, before any frames are run here.
        Assert.True(Flags.DropsyHasTakenJob);
        Assert.True(Host.RunUntil(() => MapShows("Megacircus Marker"), 60));
        Assert.True(Flags.HuggedAnt);
        // After the hug, the walking Ant's body sprite is hidden and the sitting Ant's sprite is
        // shown instead.
        Assert.False(GameObject.Find("Ant").GetComponentInChildren<SpriteRenderer>().enabled);
        Assert.True(GameObject.Find("Ant Sitting").GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void PenthouseAntOnlyPointsToTheMegacircusOnceTheJobIsTaken()
    {
        // With the job already taken, the Ant only points at the map. The map opens within 20
        // seconds and the hug flag stays false.
        Flags.DropsyHasTakenJob = true;
        Penthouse();

        Assert.True(Host.RunUntil(() => MapShows("Megacircus Marker"), 20));
        Assert.Equal(new Vector3(-85, -57, 0), DropsyAt);
        Assert.False(Flags.HuggedAnt);
        // After Hide, ten more seconds of frames confirm the map does not open again.
        WorldMap.Hide();
        Host.Run(10);
        Assert.False(WorldMap.IsOpen);
    }

    [Fact]
    public void AntWalksByOncePerArea()
    {
        // One builder shared by both rooms. Each Ant gets a sighting behaviour whose exit is a
        // marker at (150, 60).
        Action ant = () => Npc("Ant", At, "", "", go =>
            go.AddComponent<BehaviourAntSighting>().Exit = Point("Ant Exit", new Vector3(150, 60, 0)).transform);
        // The plains walk is marked as done, so on Road West B the Ant has removed itself within
        // one frame.
        Flags.AntWalkedToPlains = true;
        Scenes.Room("Road West B", ant);
        Load("Road West B");
        Host.Frame();
        Assert.Null(GameObject.Find("Ant"));

        Scenes.Room("Desert Road", ant);
        Load("Desert Road");
        // On Desert Road the Ant is still there after one second, is gone within ten, and records
        // the obelisk walk.
        Host.Run(1);
        Assert.NotNull(GameObject.Find("Ant"));
        Assert.True(Host.RunUntil(() => GameObject.Find("Ant") == null, 10));
        Assert.True(Flags.AntWalkedToObelisks);
    }

    [Fact]
    public void BouncerIsBusyUntilHuggedThroughTheCloseup()
    {
        // The Bouncer carries a "Closeup" child with a "Fisting" strip, placed at his own origin.
        Room("City Club", () => Npc("Bouncer", At, "Hug", "Busy,Like Dropsy", go =>
            Animated("Closeup", go.transform, Vector3.zero, "Fisting"), typeof(BehaviourBouncer)));

        Use("Click", At);
        Assert.True(Said("Bouncer", "Busy"));
        Use("Hug", At);
        Assert.True(Flags.HuggedBouncer);
        // The hug's closeup has to be closed again by the time Use returns.
        Assert.False(CloseupWindow.IsOpen);
        Use("Click", At);
        Assert.True(Said("Bouncer", "Like Dropsy"));
    }

    static void BirdmanRooms()
    {
        // The same Birdman builder goes into both rooms, with a day/night-tinted child. The flags
        // decide in which room he stays.
        Action birdman = () => Npc("Birdman", At, "Smoke,Avoid,Sigh,Hugged,Angry", "Yell At Employee", go =>
            Scenes.Make("Tint", go.transform, Vector3.zero, typeof(SpriteRenderer), typeof(DayNightTint)), typeof(BehaviourChickenman));
        Scenes.Room("City North", () =>
        {
            Scenes.Exit("Exit to City Costume Shop", "City Costume Shop", new Vector3(140, 60, 0), new Vector2(40, 80),
                new Vector3(-20, -20, 0), new Vector3(30, -20, 0), false);
            // Marker Birdman can walk to when he leaves City North.
            Point("BirdmanExitPoint", new Vector3(-150, 20, 0));
            birdman();
        });
        Scenes.Room("City Costume Shop", () =>
        {
            // The clerk carries a "Yell At Employee" phrase so the argument has a counterpart
            // line.
            Npc("Costume Shop Clerk", new Vector3(60, 60, 0), "", "Yell At Employee", null);
            birdman();
        });
    }

    [Fact]
    public void BirdmanRefusesAHugAndGoesToArgueInTheShop()
    {
        BirdmanRooms();
        Load("City North");

        Use("Hug", At);

        Assert.True(Flags.BirdmanGoneToArgue);
        // Refusing the hug sends Birdman off, so after the sequence he is no longer in City North.
        Assert.Null(GameObject.Find("Birdman"));
    }

    [Fact]
    public void BirdmanArguesInTheShopThenTakesTheHugAndDitchesTheMask()
    {
        Flags.BirdmanGoneToArgue = true;
        BirdmanRooms();
        // With BirdmanGoneToArgue set, loading the shop plays the argument on entry.
        Load("City Costume Shop");
        Assert.True(RunUntilIdle());
        Assert.True(Flags.BirdmanArgued);
        Assert.Null(GameObject.Find("Birdman"));
        // A second load of the shop must not replay the argument, so control is not blocked.
        Load("City Costume Shop");
        Assert.False(Director.BlockControl);

        Load("City North");
        // Back in City North, the hug is now accepted. Birdman drops the mask and leaves within
        // ten seconds.
        Use("Hug", At);
        Assert.True(Flags.HuggedBirdman && Flags.BirdmanDitchedMask);
        Assert.True(Host.RunUntil(() => GameObject.Find("Birdman") == null, 10));
    }

    [Fact]
    public void ChurchSandwichIsTakenOnlyWhileThePreacherFixesTheRadio()
    {
        Clock.TotalHours = 12;
        var sandwich = new Vector3(40, 60, 0);
        Room("City Church", () =>
        {
            // The four named children are at the tape player's origin; the tape player's behaviour
            // needs them.
            Animated("Tape Player", null, new Vector3(120, 140, 0), "Playing,Stopped,Ejected", go =>
            {
                foreach (string part in new[] { "Tape Area", "Play Button", "Stop Button", "Eject Button" }) Scenes.Make(part, go.transform, Vector3.zero);
            }, typeof(TapePlayer));
            Scenes.Make("Radio", null, new Vector3(130, 100, 0), go => Scenes.Box(go, new Vector2(10, 10)));
            Npc("Church Preacher", At, "Confused,Fix Tape", "Preach1,Preach2,Preach3,No Sandwiches For Clowns",
                go => go.GetComponent<BehaviourPreacher>().preachAudioSource = go.AddComponent<AudioSource>(), typeof(BehaviourPreacher));
            Scenes.Hotspot("Church Sandwich", sandwich, new Vector2(20, 20), typeof(BehaviourChurchSandwich));
        });

        // With no tape playing, the preacher refuses the sandwich and the inventory stays empty.
        Use("Click", sandwich);
        Assert.True(Said("Church Preacher", "No Sandwiches For Clowns"));
        Assert.False(Inventory.Has("Sandwich"));

        var tape = GameObject.Find("Tape Player");
        // The tape is set before the "Play" event so that playing has a cassette to start. The
        // preacher then goes to fix the radio, which frees the sandwich.
        tape.GetComponent<TapePlayer>().Tape = "Cassette 1";
        Clickable.FireEventOn(tape, "Play");
        Assert.True(RunUntilIdle());
        Use("Click", sandwich);
        Assert.True(Inventory.Has("Sandwich") && Flags.CollectedSandwich);
        // Taking the sandwich removes its hotspot from the room.
        Assert.Null(GameObject.Find("Church Sandwich"));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(12)]
    public void ClubDoorBouncerTurnsDropsyAwayAtNightAndHeShrugsByDay(int hour)
    {
        // Hour 0 is night and hour 12 is day. Both cases end with Dropsy at (120, -40).
        Clock.TotalHours = hour;
        Room("City Club", () =>
        {
            Npc("Bouncer", At, "", "No Entry", null);
            Scenes.Hotspot("Club Door", new Vector3(100, 60, 0), new Vector2(30, 40), typeof(BehaviourClubDoor));
        });

        Use("Click", new Vector3(100, 60, 0));

        Assert.Equal(new Vector3(120, -40, 0), DropsyAt);
        Assert.Equal(hour == 0, Said("Bouncer", "No Entry"));
        // At night the Bouncer says "No Entry" and Dropsy ends facing Left. By day nothing is said
        // and he faces Down.
        Assert.Equal(hour == 0 ? Directions.Left : Directions.Down, Player.Dropsy.walker.direction);
    }

    [Fact]
    public void CopArrestsTheBootleggerForTheGameAndOnlyThenTakesAHug()
    {
        Inventory.Add("Retro Game 1", false);
        Room("City Main", () => Npc("Cop", At, "Ponder,Hug", "Arrest Bootlegger,Like Dropsy,Yell At Dropsy", null, typeof(BehaviourCopMain)));

        // The cop yells at Dropsy and refuses the hug until the bootlegger is dealt with.
        Use("Hug", At);
        Assert.True(Said("Cop", "Yell At Dropsy"));
        Assert.False(Flags.HuggedCop);

        // Handing over the game runs the arrest, so this call gets 40 seconds, and the item leaves
        // the inventory.
        Use("Retro Game 1", At, 40);
        Assert.True(Flags.BootleggerArrested);
        Assert.False(Inventory.Has("Retro Game 1"));

        Use("Hug", At);
        // The hug flag is polled for up to two more seconds after Use returns.
        Assert.True(Host.RunUntil(() => Flags.HuggedCop, 2));
    }

    [Fact]
    public void MournerTakesThePendantAndOnlyThenAHug()
    {
        Inventory.Add("Pendant", false);
        Room("Graveyard", () => Npc("Mourner", At, "Hug", "My Pocketwatch?", null, typeof(BehaviourCostumeGuyGraveyard)));

        // Before the pendant is given, the hug leaves the flag unset.
        Use("Hug", At);
        Assert.False(Flags.HuggedCostumeShopOwner);
        Use("Pendant", At);
        Assert.True(Flags.DropsyHasGivenPendant);
        Assert.False(Inventory.Has("Pendant"));
        Use("Hug", At);
        Assert.True(Flags.HuggedCostumeShopOwner);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CostumeShopOwnerChasesDropsyOffUntilThePendantIsGiven(bool given)
    {
        // Without the pendant, the owner chases Dropsy to the shop door as the room loads. With
        // it, Dropsy stays at the scene's start point.
        Flags.DropsyHasGivenPendant = given;
        var walkOff = new Vector3(150, 30, 0);
        Room("City Costume Shop", () => Npc("Costume Shop Owner", At, "Hug", "Hate Clowns,Thank You",
            go => go.GetComponent<BehaviourCostumeShopOwner>().WalkOffPoint = Point("Shop Door", walkOff).transform,
            typeof(BehaviourCostumeShopOwner)));

        // Checked right after Room, before any click.
        Assert.Equal(given ? Scenes.DropsyStart : walkOff, DropsyAt);
        Use("Hug", At);
        Assert.Equal(given, Flags.HuggedCostumeShopOwner);
    }

    static readonly Vector3 DadAt = new Vector3(40, 60, 0);

    internal static void DadOutside()
    {
        Clock.TotalHours = 12;
        Scenes.Room("City Main", null);
        Room(Scenes.Outside, () =>
        {
            // The motorcycle holds the ride strips, and its "Junk" child holds the junk animation.
            var bike = Animated("Motorcycle", null, new Vector3(-40, 60, 0), "Idle Broken,Idle No Trailer,Dad Work Start,Idle Trailer,Dad Dropsy Work Start");
            Animated("Junk", bike.transform, Vector3.zero, "Junk Added");
            Scenes.Make("Thieving Mutant Bird", null, new Vector3(0, 100, 0), typeof(SpriteRenderer));
            // DadOutside runs to idle through Room, so the whole entrance sequence with Dad is
            // already over when it returns.
            Npc("Dad", DadAt, "Junk Toss,Hugged Work,Hugged,Bird Fight,Cough Bad,Faint", "", null, typeof(BehaviourDadOutside));
        });
    }

    [Fact]
    public void DadMeetsDropsyTakesTheDrawingAndRidesToWork()
    {
        Inventory.Add("Birthday Drawing", false);
        DadOutside();

        // With the drawing in the inventory, the entrance plays the meeting, the hug and the ride
        // to work. Dad is removed and the motorcycle is parked at (-1000, 1000).
        Assert.True(Flags.MetDad && Flags.HuggedDad && Flags.DadGoneToWork);
        Assert.Null(GameObject.Find("Dad"));
        Assert.Equal(new Vector3(-1000, 1000, 0), GameObject.Find("Motorcycle").transform.position);
    }

    [Fact]
    public void DadTakesTheTyreBackAndRidesWithDropsyToTheCity()
    {
        // The earlier story is preset, so Dad waits for his stolen tyre.
        Flags.MetDad = Flags.DadGoneToWork = Flags.DropsyHasPlacedDrawing = Flags.DadTyreHasBeenStolen = true;
        Inventory.Add("Tyre", false);
        DadOutside();

        // Clicks where Dad stands once the room is idle, which need not be DadAt, and gives 60
        // seconds for the ride.
        Use("Tyre", GameObject.Find("Dad").transform.position, 60);

        Assert.Equal("City Main", Application.loadedLevelName);
        Assert.True(Flags.DadTyreHasBeenReturned && Flags.DadGoneToWorkAgain && Clock.PauseTime);
        Assert.False(Inventory.Has("Tyre"));
    }

    [Fact]
    public void LeavingDadsShedSendsEveryoneToBedUntilOpeningNight()
    {
        // The shed sequence needs objects from other scenes: a "Dropsy Asleep" point and a "Door"
        // with a "Robot" strip.
        Scenes.Room("Dropsy Sleeping", () => Point("Dropsy Asleep", Vector3.zero));
        Scenes.Room("Bigtop Shed Interior", () => Animated("Door", null, Vector3.zero, "Robot"));
        var exit = new Vector3(140, 60, 0);
        Room("Bigtop Shed", () =>
        {
            Scenes.Exit("Exit to BigTop Outside", Scenes.Outside, exit, new Vector2(40, 80), new Vector3(-20, -20, 0), new Vector3(30, -20, 0), false);
            Npc("Dad", At, "", "", null, typeof(BehaviourDadShed));
        });
        // Three and a half seconds of frames before the exit click, for Dad's showing of the shed.
        Host.Run(3.5f);

        Use("Click", exit, 60);

        // After leaving the shed, the flags jump to opening night and Dropsy has woken, with no
        // wake-up left pending.
        Assert.True(Flags.DadHasShownShed && Flags.OpeningNight && Flags.DropsyHasWokenUp && !Bed.ShouldWakeUp);
        Assert.Equal("BigTop Living Area", Application.loadedLevelName);
        Assert.False(SceneBridge.BlockPlacement);
    }

    [Fact]
    public void SickDadTalksThenEatsTheMiracleCakeAndGetsSicker()
    {
        // Time is paused on entry. The assertions below expect the sick cutscene to have finished
        // and time to run again once the room is idle.
        Flags.DropsyHasWokenUp = Flags.DadSickInside = Clock.PauseTime = true;
        Inventory.Add("Miracle Cake", false);
        Room(Scenes.FirstRoom, () =>
        {
            // The bed needs a "Wakeup Spot" and a "Companion Spot" child.
            Scenes.Hotspot("Bed", new Vector3(-40, 110, 0), new Vector2(50, 30), go =>
            {
                Scenes.Make("Wakeup Spot", go.transform, new Vector3(0, -20, 0));
                Scenes.Make("Companion Spot", go.transform, new Vector3(30, -40, 0));
            }, typeof(Bed));
            // Dad is built by hand rather than with Npc, so he has no walker and plays his strips
            // on the hotspot itself.
            Scenes.Hotspot("Dad", At, new Vector2(30, 40), go =>
            {
                go.GetComponent<AnimationController>().Library = Lib("Eat Cake,Sleep,Sick Talk,Sicker,Sick");
                Scenes.Make<Phrase>("I Am Sick", go.transform, new Vector3(0, 30, 0), ph => ph.DisplayTime = 0.5);
            }, typeof(SpriteRenderer), typeof(AnimationController), typeof(BehaviourDadSick));
        });
        Assert.True(Flags.DadSickCutsceneFinished);
        Assert.False(Clock.PauseTime);

        // 40 seconds for eating the cake and what follows. The cake leaves the inventory and Dad
        // stays on the "Sicker" strip.
        Use("Miracle Cake", At, 40);
        Assert.False(Inventory.Has("Miracle Cake"));
        Assert.True(Flags.DadIsSicker && Flags.BangingAtDoor && Flags.TVIsOn);
        Assert.Equal("Sicker", GameObject.Find("Dad").GetComponent<AnimationController>().Playing);
    }

    [Fact]
    public void DanceFloorTakesEveryArrivalQuietly()
    {
        Room("City Club", () =>
        {
            // Patron markers the dance floor behaviour looks for, both at the origin.
            Point("Patrons 1", Vector3.zero);
            Point("Patrons 2", Vector3.zero);
            Scenes.Hotspot("Dance Floor", At, new Vector2(60, 30), typeof(BehaviourDanceFloor));
        });
        var floor = GameObject.Find("Dance Floor");

        // Any item works here. A sandwich walks Dropsy to the floor's WalkToPoint and nothing more
        // happens.
        Use("Sandwich", At);

        Assert.Equal(floor.transform.FindChild("WalkToPoint").position, DropsyAt);
        // The floor answers "Arrive" with any action, but not "Look".
        Assert.Equal(EventResponse.Handled, Clickable.FireEventOn(floor, "Arrive", "Sandwich"));
        Assert.Equal(EventResponse.Unhandled, Clickable.FireEventOn(floor, "Look", "Click"));
    }

    [Fact]
    public void FlowerpotFallsWithABeeStingFromTheLedgeAndIsTakenFromTheGround()
    {
        var ledge = new Vector3(-60, 120, 0);
        var ground = new Vector3(60, 60, 0);
        Room("City South", () =>
        {
            // Placed far below the room at (0, -800), so it is off the play area.
            Animated("Bee Closeup", null, new Vector3(0, -800, 0), "Sting");
            var pot = Animated("Flowerpot", null, ledge, "Fall,Taken", typeof(BehaviourFlowerpot));
            // Two grab hotspots, on the ledge and on the ground. Each forwards its "Arrive" to the
            // pot as an event named after itself, so the pot can tell which one Dropsy reached.
            foreach (var (spot, type) in new[] { (ledge, "Ledge Grab"), (ground, "Ground Grab") })
            {
                Scenes.Hotspot(type, spot, new Vector2(20, 20), go =>
                {
                    var fire = go.GetComponent<FireEventOnTarget>();
                    fire.targetObject = pot;
                    fire.onEvent = "Arrive";
                    fire.eventToSend = type;
                }, typeof(FireEventOnTarget));
            }
        });
        var controller = GameObject.Find("Flowerpot").GetComponent<AnimationController>();

        // The ledge grab makes the pot fall with the bee sting. The closeup is closed again once
        // the sequence is idle.
        Use("Click", ledge);
        Assert.True(Flags.FlowerpotHasFallen);
        Assert.False(CloseupWindow.IsOpen);
        Assert.Equal("Fall", controller.Playing);

        // From the ground the pot is taken as "Flower with Soil", and the "Taken" strip plays.
        Use("Click", ground);
        Assert.True(Flags.FlowerpotHasBeenTaken && Inventory.Has("Flower with Soil"));
        Assert.Equal("Taken", controller.Playing);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ForemanCrystalsAreGivenOnlyOnceTheBrothersAreReunited(bool reunited)
    {
        Flags.BrothersReunited = reunited;
        Room("Red Clay Island Cabin", () => Npc("Red Clay Foreman", At, "", "Like Dropsy,No Thank You", null));
        // Built after the room has loaded, outside its builder, and shown in the closeup window by
        // hand.
        var crystals = Scenes.Make("Crystals Closeup", null, Vector3.zero, go => Scenes.Box(go, new Vector2(40, 40)),
            typeof(Clickable), typeof(BehaviourForemanCrystals));
        // One frame before and one after showing the closeup, so the object is set up and the
        // window is open before the click.
        Host.Frame();
        CloseupWindow.Show(crystals.transform);
        Host.Frame();

        // The crystals sit in the closeup's UI, so their position is converted to screen
        // coordinates for a raw click.
        Vector2 screen = Scenes.UIToScreen(crystals.transform.position);
        Click(screen.x, screen.y);
        Assert.True(RunUntilIdle());

        Assert.False(CloseupWindow.IsOpen);
        Assert.Equal(reunited, Inventory.Has("Crystals") && Flags.DropsyHasCrystals);
        // Unity's overloaded equality makes a destroyed object equal to null, so this checks
        // whether the crystals were removed.
        Assert.Equal(reunited, crystals == null);
        Assert.True(Said("Red Clay Foreman", reunited ? "Like Dropsy" : "No Thank You"));
    }

    [Fact]
    public void GameboyKidRunsFromDropsyOutOfTheNearestExit()
    {
        // Exits at x=-140 and x=140. The kid at x=40 is 100 from the right exit and 180 from the
        // left.
        Room("City Main", () =>
        {
            Scenes.Exit("Exit to City Playground", "City Playground", new Vector3(-140, 60, 0), new Vector2(40, 80),
                new Vector3(20, -20, 0), new Vector3(-30, -20, 0), false);
            Scenes.Exit("Exit to Road West D", "Road West D", new Vector3(140, 60, 0), new Vector2(40, 80),
                new Vector3(-20, -20, 0), new Vector3(30, -20, 0), false);
            Npc("Gameboy Kid", new Vector3(40, 40, 0), "", "", null, typeof(BehaviourGameboyKid));
        });

        // The kid runs on room entry, with no click. Dropsy ends facing DownRight, toward the side
        // of the right exit.
        Assert.True(Flags.GameboyKidRanAway);
        Assert.Null(GameObject.Find("Gameboy Kid"));
        Assert.Equal(Directions.DownRight, Player.Dropsy.walker.direction);
    }

    [Fact]
    public void FridgeHugSetsTheFlag()
    {
        Room("Bigtop Kitchen", () => Scenes.Hotspot("Fridge", At, new Vector2(30, 50), typeof(BehaviourHuggableFridge)));

        Use("Hug", At);

        Assert.True(Flags.HuggedFridge);
        // After the hug, Dropsy faces Right.
        Assert.Equal(Directions.Right, Player.Dropsy.walker.direction);
    }

    [Fact]
    public void HydrantBotIsMarkedByEughhAndStaysOnlyWhenMetFromTheFarm()
    {
        // Shared builder, with the pee point and hug point markers that the farm rooms provide.
        Action room = () =>
        {
            Point("HydrantBotPeePoint", new Vector3(-60, 30, 0));
            Point("HydrantBotHugPoint", new Vector3(-130, 30, 0));
            Npc("Hydrant Bot", At, "Angry Down,Short Out", "", null, typeof(BehaviourHydrantBot));
        };
        // Set before the load so the room is entered as if from Road Farm East. Farm North is
        // loaded without resetting it, and there the bot is gone.
        RoomProperties.CurrentSceneName = "Road Farm East";
        Eughh.IsAvailable = true;
        Room("Farm Main", room);
        // Eughh becomes the controlled player, so the click below moves him instead of Dropsy.
        Player.Current = Player.Eughh;

        Use("Eughh", At);
        // The mark is stored in a flag keyed by the room's name.
        Assert.True(Flags.Get("Marked Hydrant Farm Main"));
        Assert.Equal(new Vector3(-60, 30, 0), Player.Eughh.transform.position);

        Scenes.Room("Farm North", room);
        Load("Farm North");
        Host.Frame();
        // The marked bot is gone from the next farm room within one frame.
        Assert.Null(GameObject.Find("Hydrant Bot"));

        // The snack cake room has no hug point: Dropsy hugs where he stands.
        RoomProperties.CurrentSceneName = "Road Farm East";
        Room("Snack Cake Complex Main", () => Npc("Hydrant Bot", At, "", "", null, typeof(BehaviourHydrantBot)));
        // Sends the arrival directly, skipping the walk, to reach the hug branch.
        GameObject.Find("Hydrant Bot").GetComponent<BehaviourHydrantBot>().HandleEvent("Arrive", "Hug");
        Assert.True(RunUntilIdle());
        Assert.True(Flags.HuggedHydrantBot);
    }

    [Fact]
    public void LabDoorFollowsItsUnlockFlag()
    {
        // No room or load here. The door is built directly and driven one frame at a time.
        var door = Animated("Lab Door", null, Vector3.zero, "Door Open,Door Close", typeof(BehaviourLabDoor)).GetComponent<AnimationController>();

        Host.Frame();
        // Starts closed while the unlock flag is false, and opens on the first frame after the
        // flag is set.
        Assert.Equal("Door Close", door.Playing);
        Flags.LabDoorUnlocked = true;
        Host.Frame();
        Assert.Equal("Door Open", door.Playing);
    }

    [Fact]
    public void LabGrateFallsOnceMousyHasCrawledThroughIt()
    {
        var grate = new Vector3(60, 34, 0);
        // Mousy must be available to become the current player below.
        Mousy.IsAvailable = true;
        Room("Lab Vents", () =>
        {
            // The blocker closes the vent behind the grate, off Mousy's way through the grate.
            Scenes.Make("Obstacle Vent Grate Hasnt Fallen", null, grate + new Vector3(0, 40, 0), go => Scenes.Box(go, new Vector2(20, 20)), typeof(PolyNavObstacle));
            Animated("Vent Grate", null, grate, "Shudder,Fall", go => Scenes.Box(go, new Vector2(20, 20)), typeof(BehaviourLabGrate));
        });
        // Mousy starts at (0, 34) and is sent to (120, 34), so his walk crosses the grate at x=60.
        Player.Current = Player.Mousy;
        Player.Mousy.transform.position = new Vector3(0, 34, 0);

        Use("Mousy", new Vector3(120, 34, 0));

        Assert.True(Flags.LabVentGrateFallen);
        // Once the grate has fallen, its obstacle is disabled and the "Fall" strip plays.
        Assert.False(GameObject.Find("Obstacle Vent Grate Hasnt Fallen").GetComponent<PolyNavObstacle>().enabled);
        Assert.Equal("Fall", GameObject.Find("Vent Grate").GetComponent<AnimationController>().Playing);
    }
}
