/*
 * Exercises the world through the same harness as the player tests. Rooms are registered and
 * entered with Enter, which PlayerTests also calls, and input is simulated with ClickWorld, Click,
 * ClickToolbar and Use. Time is advanced with Host.Run, Host.Frame, Host.RunUntil and
 * RunUntilIdle, and every RunUntil result is asserted true, so each waits against its own limit in
 * seconds. Most tests set flags or availability first, then build their objects in the room's
 * build callback and capture them in locals for later clicks.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The world as a player meets it: walking, path blockers, Eughh's spots, room exits, the map and
/// the car, the bed, the tape deck, the camera and the hotspots that walk the player up to them.
/// </summary>
public class WorldTests : GameTest
{
    /// <summary>
    /// Registers a room with the objects build makes, loads it and runs until it is idle.
    /// </summary>
    internal static void Enter(string scene, Action build)
    {
        // Registration comes first, with build as the room's setup, and the load follows; the idle
        // assertion fails the calling test if the room never settles.
        Scenes.Room(scene, build);
        Load(scene);
        Assert.True(RunUntilIdle());
    }

    /// <summary>
    /// Hovers over the toolbar until it has slid open, then clicks its button at index (BtnDropsy,
    /// BtnEughh, BtnBirdy, BtnMousy, BtnHug, BtnInventory, BtnMap, BtnSettings).
    /// </summary>
    static void ClickToolbar(int index)
    {
        // Each button sits 25 UI units right of the last, starting at x -140 at UI height 5086:
        // index 1 is at x -115 and index 6 at x 10.
        Vector2 screen = Scenes.UIToScreen(new Vector3(-140 + 25 * index, 5086, 0));
        Input.SetMousePosition(screen.x, screen.y);
        Host.Run(1);
        Click(screen.x, screen.y);
    }

    /// <summary>
    /// Clicks the hotspot holding the action, then runs until the walk and the queued steps end.
    /// </summary>
    static void Use(string action, GameObject hotspot)
    {
        // The action is set before the click, so the hotspot receives it, whether Hug, Click or an
        // item name such as Business Card.
        Cursor.CursorAction = action;
        ClickWorld(hotspot.transform.position);
        Assert.True(RunUntilIdle());
    }

    /// <summary>
    /// Each row gives an offset from Dropsy's start, the heading shown half a second in, and the
    /// agent's max speed for it: 60 going right, 36 going up, and 48 on the down-left diagonal.
    /// </summary>
    [Theory]
    [InlineData(60, 0, Directions.Right, 60)]
    [InlineData(0, 60, Directions.Up, 36)]
    [InlineData(-60, -30, Directions.DownLeft, 48)]
    public void WalkerPacesByItsHeadingAndCallsBackAfterTheFinalTurn(float dx, float dy, Directions heading, float speed)
    {
        Enter("Walk Room", null);
        // The destination marker is switched on so its position can be compared with the goal.
        WalkDestination.Enabled = true;
        Walker walker = Player.Dropsy.walker;
        Vector3 goal = Scenes.DropsyStart + new Vector3(dx, dy, 0);
        Directions facedOnArrival = Directions.None;
        Vector3 arrivedAt = Vector3.zero;
        // Down is asked as the final facing, so finding Down in facedOnArrival shows that the
        // callback runs after the turn; None means it has not run yet.
        walker.WalkTo(goal, Directions.Down, () =>
        {
            facedOnArrival = walker.direction;
            arrivedAt = Player.Dropsy.transform.position;
        });

        Host.Run(0.5f);

        Assert.Equal(heading, walker.direction);
        Assert.Equal(speed, Player.Dropsy.GetComponent<PolyNavAgent>().maxSpeed);
        Vector3 marker = GameObject.Find("Walk Destination").transform.position;
        // Only x and y are compared, so the marker's depth does not matter.
        Assert.Equal(new Vector2(goal.x, goal.y), new Vector2(marker.x, marker.y));
        Assert.True(Host.RunUntil(() => facedOnArrival != Directions.None, 5));
        Assert.Equal(Directions.Down, facedOnArrival);
        Assert.Equal(goal, arrivedAt);
    }

    [Fact]
    public void WalkerFollowsEachPointOfAPathUntilANewWalkTakesOver()
    {
        Enter("Walk Room", null);
        Walker walker = Player.Dropsy.walker;
        Vector3 start = Scenes.DropsyStart;
        bool arrived = false;

        // A first point already within a unit is passed over, not taken for the end.
        walker.Follow(new Vector2[] { start + new Vector3(0.5f, 0, 0), start + new Vector3(60, 0, 0) }, Directions.None, () => arrived = true);
        Assert.True(Host.RunUntil(() => arrived, 5));
        Assert.Equal(start + new Vector3(60, 0, 0), Player.Dropsy.transform.position);

        // This second path leads back to the start and then up; 0.2 s later a WalkTo replaces it,
        // and Dropsy must end on the WalkTo goal.
        walker.Follow(new Vector2[] { start, start + new Vector3(0, 60, 0) });
        Host.Run(0.2f);
        walker.WalkTo(start + new Vector3(60, 30, 0));
        Assert.True(Host.RunUntil(walker.IsStopped, 5));
        // The extra second after stopping checks that no leftover path point pulls her on.
        Host.Run(1);
        Assert.Equal(start + new Vector3(60, 30, 0), Player.Dropsy.transform.position);
    }

    [Fact]
    public void ObstaclesBlockOnlyTheChosenCharacterAndTheGateOpensUnderThePlayer()
    {
        Eughh.IsAvailable = true;
        PolyNavObstacle fence = null, sideA = null, sideB = null;
        Enter("Fence Room", () =>
        {
            // The fence counts for Eughh only and is meant to be on only while Fence Down is off.
            fence = Scenes.Make<CompanionObstacle>("Fence", null, new Vector3(-100, 40, 0), o =>
            {
                Scenes.Box(o.gameObject, new Vector2(20, 20));
                o.obstacleForEughh = true;
                o.FlagsMustBeOff = new[] { "Fence Down" };
            }, typeof(PolyNavObstacle)).GetComponent<PolyNavObstacle>();
            sideA = Scenes.Make<PolyNavObstacle>("Side A", null, Scenes.DropsyStart, o => Scenes.Box(o.gameObject, new Vector2(20, 20)));
            sideB = Scenes.Make<PolyNavObstacle>("Side B", null, new Vector3(100, 40, 0), o => Scenes.Box(o.gameObject, new Vector2(20, 20)));
            Scenes.Make<ObstacleGate>("Gate", null, Vector3.zero, g =>
            {
                g.SideA = sideA;
                g.SideB = sideB;
                g.DisableBothFlag = "Gate Open";
            });
        });

        // With Dropsy in control, the Eughh-only fence is off; of the gate's sides, side A on
        // Dropsy's start is off and side B is on.
        Assert.False(fence.enabled);
        Assert.False(sideA.enabled);
        Assert.True(sideB.enabled);

        Player.Current = Player.Eughh;
        // Eughh becomes current and Gate Open is set, and one frame is run so both take effect
        // before the walk.
        Flags.Set("Gate Open", true);
        Host.Frame();
        Vector3 eughhAt = Player.Eughh.transform.position;
        // Sent at the fence's centre, Eughh does not move; half a second later the fence is on,
        // his walker is stopped and side B is off.
        Player.Eughh.walker.WalkTo(fence.transform.position);
        Host.Run(0.5f);

        Assert.True(fence.enabled);
        Assert.True(Player.Eughh.walker.IsStopped());
        Assert.Equal(eughhAt, Player.Eughh.transform.position);
        Assert.False(sideB.enabled);

        // Setting Fence Down turns the fence off within one frame, even with Eughh still in
        // control.
        Flags.Set("Fence Down", true);
        Host.Frame();
        Assert.False(fence.enabled);
    }

    [Fact]
    public void AClickWalksDropsyAroundAnObstacleAndAPointObstaclesWallInIsRefused()
    {
        // Four blocks placed 30 units out on each side, 80 by 20 and 20 by 80, overlap at the
        // corners and close the pen.
        var pen = new Vector3(-100, 120, 0);
        Collider2D wall = null;
        Enter("Detour Room", () =>
        {
            Func<Vector3, Vector2, Collider2D> block = (at, size) => Scenes.Make<PolyNavObstacle>("Block", null, at,
                o => Scenes.Box(o.gameObject, size)).GetComponent<Collider2D>();
            // The wall spans x 50 to 70 and y 10 to 90, and the walk to (120,40) must go around
            // it.
            wall = block(new Vector3(60, 50, 0), new Vector2(20, 80));
            block(pen + new Vector3(0, 30, 0), new Vector2(80, 20));
            block(pen + new Vector3(0, -30, 0), new Vector2(80, 20));
            block(pen + new Vector3(30, 0, 0), new Vector2(20, 80));
            block(pen + new Vector3(-30, 0, 0), new Vector2(20, 80));
        });

        ClickWorld(new Vector3(120, 40, 0));
        bool enteredWall = false;
        Assert.True(Host.RunUntil(() =>
        {
            // Every step ORs in whether Dropsy stands inside the wall, so even one frame inside
            // fails the later check.
            enteredWall |= wall.OverlapPoint(Player.Dropsy.transform.position);
            return Player.Dropsy.walker.IsStopped();
        }, 10));
        Assert.False(enteredWall);
        Assert.Equal(new Vector3(120, 40, 0), Player.Dropsy.transform.position);

        bool arrived = false;
        // A walk into the closed pen is refused: two seconds later she has not moved, the walker
        // is stopped and the callback never ran.
        Player.Dropsy.walker.WalkTo(pen, Directions.None, () => arrived = true);
        Host.Run(2);
        Assert.Equal(new Vector3(120, 40, 0), Player.Dropsy.transform.position);
        Assert.True(Player.Dropsy.walker.IsStopped());
        Assert.False(arrived);
    }

    [Fact]
    public void EughhMarksTheHydrantAndAHugThereHugsTheGnome()
    {
        Eughh.IsAvailable = true;
        // Hydrant flags 1 to 9 are already set, and the achievement check after this room's
        // hydrant is marked relies on that.
        for (int i = 1; i < 10; i++)
        {
            Flags.Set("Marked Hydrant " + i, true);
        }
        GameObject hydrant = null;
        Enter("Farm Main", () =>
        {
            hydrant = Scenes.Hotspot("Hydrant", new Vector3(-100, 60, 0), new Vector2(16, 24), typeof(Hydrant));
            Scenes.Make("GnomeHugPoint", null, new Vector3(100, 20, 0));
        });

        // Index 1 selects Eughh; clicking the hydrant marks it and leaves him at (-100,28), 32
        // units below its centre.
        ClickToolbar(1);
        ClickWorld(hydrant.transform.position);
        Assert.True(RunUntilIdle());

        Assert.True(Flags.Get("Marked Hydrant Farm Main"));
        Assert.Equal(new Vector3(-100, 28, 0), Player.Eughh.transform.position);
        Assert.True(Host.RunUntil(() => Achievements.Get("ACH_PISSUP"), 5));

        // Index 0 gives control back to Dropsy and index 4 picks the hug, which walks her to the
        // GnomeHugPoint at (100,20) and sets HuggedGnome.
        ClickToolbar(0);
        ClickToolbar(4);
        ClickWorld(hydrant.transform.position);
        Assert.True(RunUntilIdle());
        Assert.True(Host.RunUntil(() => Flags.HuggedGnome, 2));
        Assert.Equal(new Vector3(100, 20, 0), Player.Dropsy.transform.position);
    }

    [Fact]
    public void OnlyEughhDigsUpTheSpotAndItStaysGone()
    {
        Eughh.IsAvailable = true;
        GameObject spot = null;
        // DigFlag gets a room-specific name that the test reads back after each click.
        Enter("Dig Room", () => spot = Scenes.Hotspot("Dig Spot", new Vector3(-100, 60, 0), new Vector2(20, 20),
            go => go.GetComponent<Diggable>().DigFlag = "Dug Dig Room", typeof(Diggable)));
        // With Mousy current the spot's Clickable is disabled; Dropsy is made current again, a
        // frame apart, before the clicks.
        Player.Current = Player.Mousy;
        Host.Frame();
        Assert.True(spot.GetComponent<Clickable>().Disabled);
        Player.Current = Player.Dropsy;
        Host.Frame();

        // A plain click from Dropsy only brings her Shrug and Eughh's Bark, and the dig flag stays
        // off.
        Cursor.CursorAction = Messages.Click;
        ClickWorld(spot.transform.position);
        Assert.True(Host.RunUntil(() => Player.Dropsy.manager.customAnimationName == "Shrug", 10));
        Assert.True(Host.RunUntil(() => Player.Eughh.manager.customAnimationName == "Bark", 5));
        Assert.True(RunUntilIdle());
        Assert.False(Flags.Get("Dug Dig Room"));

        // With Eughh selected the same click sets the dig flag and deactivates the spot.
        ClickToolbar(1);
        ClickWorld(spot.transform.position);
        Assert.True(RunUntilIdle());
        Assert.True(Flags.Get("Dug Dig Room"));
        Assert.False(spot.activeSelf);
    }

    [Fact]
    public void EughhSniffsAndBarksAtThePointWhileDropsyIsNearAndFollowsWhenHeLeaves()
    {
        Eughh.IsAvailable = true;
        var point = new Vector3(-100, 40, 0);
        // Barker is set, so after sniffing at the point Eughh also barks.
        Enter("Sniff Room", () => Scenes.Make<SniffPoint>("Sniff Point", null, point, s =>
        {
            s.Barker = true;
        }));

        // Eughh reaches the point by himself and stops following while he sniffs there.
        Assert.True(Host.RunUntil(() => Player.Eughh.manager.customAnimationName == "Sniff", 10));
        Assert.Equal(point, Player.Eughh.transform.position);
        Assert.False(Player.Eughh.shouldFollow);
        Assert.True(Host.RunUntil(() => Player.Eughh.manager.customAnimationName == "Bark", 8));

        // The click sends Dropsy to (120,40); Eughh then follows again and settles within 40 units
        // of her.
        ClickWorld(new Vector3(120, 40, 0));
        Assert.True(RunUntilIdle());
        Assert.True(Player.Eughh.shouldFollow);
        Assert.True(Host.RunUntil(() => Player.Eughh.walker.IsStopped() &&
            Vector3.Distance(Player.Eughh.transform.position, Player.Dropsy.transform.position) <= 40, 10));
    }

    [Fact]
    public void BridgesPlaceArrivalsAndChangeSceneWithoutTheirOptionalPointsOrCharacters()
    {
        Eughh.IsAvailable = Birdy.IsAvailable = true;
        // A kennel with no Mousy, entered at Eughh's bridge: Birdy, not saved there, is sent away.
        Host.RegisterScene("Kennel", () =>
        {
            Scenes.Make("Stage", null, Vector3.zero);
            Scenes.Character<Dropsy>("Dropsy", Scenes.DropsyStart);
            Scenes.Character<Eughh>("Eughh", Scenes.DropsyStart + new Vector3(-24, 0, 0));
            Scenes.Character<Birdy>("Birdy", Scenes.DropsyStart + new Vector3(24, 0, 0));
            Scenes.Make("Room", null, Vector3.zero, typeof(RoomProperties));
            // The door's usableBy is Eughh, and after loading Eughh is the current player.
            Scenes.Exit("Kennel Door", "Porch", new Vector3(-140, 60, 0), new Vector2(40, 80),
                new Vector3(20, -20, 0), new Vector3(-30, -20, 0), true).GetComponent<SceneBridge>().usableBy = Players.Eughh;
        });
        Load("Kennel");
        Assert.True(RunUntilIdle());
        Assert.Same(Player.Eughh, Player.Current);
        Assert.False(Player.Birdy.Enabled);

        // A porch exit with only a walk-off point: the party arrives there and stays.
        Enter("Porch", () =>
        {
            // The WalkOffPoint child lies 20 right and 20 below the exit, at (120,40), which is
            // where Birdy is found after entering.
            Scenes.Make("Porch Exit", null, new Vector3(100, 60, 0), go =>
            {
                go.GetComponent<SceneBridge>().toScene = "Kennel";
                Scenes.Make("WalkOffPoint", go.transform, new Vector3(20, -20, 0));
            }, typeof(SceneBridge));
            // The gate gets a bridge point, event and action but no child points at all.
            Scenes.Make("Gate", null, new Vector3(-100, 60, 0), go =>
            {
                var gate = go.GetComponent<SceneBridge>();
                gate.toScene = "Kennel";
                gate.bridgePoint = "Gate";
                gate.onEvent = "Open";
                gate.withAction = "Key";
            }, typeof(SceneBridge));
        });
        Assert.Equal(new Vector3(120, 40, 0), Player.Birdy.transform.position);

        // The gate, with no walk-off point, changes the scene on its event.
        Clickable.FireEventOn(GameObject.Find("Gate"), "Open", "Key");
        // Kennel loading within five seconds shows the Open event with the Key action was enough.
        Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Kennel", 5));
    }

    [Fact]
    public void AnExitWalksOffSavesAndEntersTheNextRoomAtTheBridgeBackAnHourLater()
    {
        Flags.DadGoneToWork = Flags.DropsyHasDirtySock = true;
        Eughh.IsAvailable = true;
        Load(Scenes.FirstRoom);
        // The clock reads hour 1 before the exit and hour 2 after it, so passing through costs one
        // hour.
        Assert.Equal(1, Clock.TotalHours);

        ClickWorld(Scenes.ExitPosition);
        Assert.True(Host.RunUntil(() => Application.loadedLevelName == Scenes.Outside, 10));
        // The autosave file already exists by the time Outside has loaded.
        Assert.True(File.Exists("Save/auto.sav"));
        Assert.True(RunUntilIdle());
        Assert.True(Host.RunUntil(Player.Eughh.walker.IsStopped, 2));

        // Dropsy and Eughh both end at (-120,40), Eughh once his walker has stopped.
        Assert.Equal(new Vector3(-120, 40, 0), Player.Dropsy.transform.position);
        Assert.Equal(new Vector3(-120, 40, 0), Player.Eughh.transform.position);
        Assert.Equal(2, Clock.TotalHours);
        // Arriving at Outside also sets its map flag.
        Assert.True(Flags.Get("Map " + Scenes.Outside));

        // An unknown scene name leaves Outside loaded a second later.
        SceneBridge.ChangeToScene("Nowhere");
        Host.Run(1);
        Assert.Equal(Scenes.Outside, Application.loadedLevelName);
    }

    [Fact]
    public void TheMapButtonShowsTheMapAndAPointOnItDrivesThereByCar()
    {
        // The car is owned, Outside is flagged on the map, and ClownCarScene names the first room
        // before the trip.
        Flags.DropsyHasClownCar = true;
        Flags.Set("Map " + Scenes.Outside, true);
        Strings.ClownCarScene = Scenes.FirstRoom;
        Scenes.Room("Car Trip", null);
        // Outside's car stands at (-60,60) with a WalkToPoint 30 below, at (-60,30), where Dropsy
        // must be after the trip.
        Scenes.Room(Scenes.Outside, () => Scenes.Make("Clown Car", null, new Vector3(-60, 60, 0),
            go => Scenes.Make("WalkToPoint", go.transform, new Vector3(0, -30, 0)), typeof(ClownCar)));
        Load(Scenes.FirstRoom);

        ClickToolbar(6);
        Assert.True(WorldMap.IsOpen);
        // This UI point is the place clicked on the open map to choose Outside.
        Vector2 outside = Scenes.UIToScreen(new Vector3(40, 5000, 0));
        Click(outside.x, outside.y);
        // Choosing it loads Car Trip with Dropsy disabled, unwraps the car and sets ClownCarScene
        // to Outside; another second shows the trip does not end by itself.
        Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Car Trip" && !Player.Dropsy.Enabled, 10));
        Assert.True(Flags.DropsyHasUnwrappedCar);
        Assert.Equal(Scenes.Outside, Strings.ClownCarScene);
        Host.Run(1);
        Assert.Equal("Car Trip", Application.loadedLevelName);

        // A left-button press and release one frame apart ends the trip and loads Outside.
        Input.SetMouseButton(0, true);
        Host.Frame();
        Input.SetMouseButton(0, false);
        Assert.True(Host.RunUntil(() => Application.loadedLevelName == Scenes.Outside, 10));
        Assert.True(RunUntilIdle());
        Assert.Equal(new Vector3(-60, 30, 0), Player.Dropsy.transform.position);
        Assert.True(Player.Dropsy.Enabled);
    }

    [Fact]
    public void TheCarTakesAHugOpensTheMapAndRefusesWhileBirdysMomIsMissing()
    {
        Flags.DropsyHasClownCar = true;
        Strings.ClownCarScene = "Car Room";
        GameObject car = null;
        Enter("Car Room", () => car = Scenes.Hotspot("Clown Car", new Vector3(-100, 60, 0), new Vector2(40, 20), typeof(ClownCar)));

        // A hug is accepted first, then a plain click opens the map.
        Use(Messages.Hug, car);
        Assert.True(Host.RunUntil(() => Flags.HuggedClownCar, 2));
        Use(Messages.Click, car);
        Assert.True(WorldMap.IsOpen);

        // The map is hidden first, so the later check that it stays shut is meaningful.
        WorldMap.Hide();
        // With BirdyHasRejoined set, clicking the car brings Dropsy's No and the map stays closed.
        Flags.BirdyHasRejoined = true;
        Cursor.CursorAction = Messages.Click;
        ClickWorld(car.transform.position);
        Assert.True(Host.RunUntil(() => Player.Dropsy.manager.customAnimationName == "No", 10));
        Assert.False(WorldMap.IsOpen);
    }

    [Fact]
    public void SleepingUntilDawnReloadsTheRoomAndWakesDropsyByTheBedAtDawn()
    {
        // On the first waking at hour 12 the bed refuses with No and the sleep clock stays shut.
        Flags.FirstTimeWakingUp = true;
        Clock.TotalHours = 12;
        Load(Scenes.FirstRoom);
        ClickWorld(Scenes.BedPosition);
        Assert.True(Host.RunUntil(() => Player.Dropsy.manager.customAnimationName == "No", 10));
        Assert.True(RunUntilIdle());
        Assert.False(SleepClockWindow.IsOpen);

        // With DadGoneToWork and the flags below set, the same bed click opens the sleep clock.
        Flags.DadGoneToWork = true;
        // Birdy has come back from the mine, so waking up keeps Birdy in the party.
        Flags.TrainedMousy = Flags.BirdyHasRejoined = Birdy.IsAvailable = true;
        ClickWorld(Scenes.BedPosition);
        Assert.True(RunUntilIdle());
        Assert.True(SleepClockWindow.IsOpen);
        // This UI point is clicked as the dawn choice on the sleep clock.
        Vector2 dawn = Scenes.UIToScreen(new Vector3(-45, 5000, 0));
        Click(dawn.x, dawn.y);
        Assert.True(Host.RunUntil(() => Flags.DropsyHasWokenUp, 20));
        Assert.True(RunUntilIdle());

        // From hour 12 the sleep runs to hour 28, 16 hours on; Dropsy wakes 20 units below the bed
        // and Birdy is still active.
        Assert.Equal(28, Clock.TotalHours);
        Assert.Equal(TimeOfDay.Dawn, Clock.CurrentTime);
        Assert.Equal(Scenes.BedPosition + new Vector3(0, -20, 0), Player.Dropsy.transform.position);
        Assert.True(Birdy.IsAvailable && Player.Birdy.gameObject.activeSelf);
    }

    [Fact]
    public void ACassetteGoesIntoTheDeckLoopsWhenPlayedAndEjectsBackToTheInventory()
    {
        // The name is added only when absent, so the list never gets it twice.
        if (!Scenes.ItemNames.Contains("Cassette 1"))
        {
            Scenes.ItemNames.Add("Cassette 1");
        }
        Inventory.Add("Cassette 1", false);
        GameObject deck = null;
        Enter("Tape Room", () => deck = Scenes.Make("Tape Player", null, new Vector3(60, 100, 0), go =>
        {
            Scenes.Box(go, new Vector2(40, 20));
            // The deck animates through Playing, Stopped and Ejected strips.
            go.GetComponent<AnimationController>().Library = Scenes.Strips(true, "Playing", "Stopped", "Ejected");
            Scenes.Make("Tape Area", go.transform, Vector3.zero);
            string[] types = { "Play", "Stop", "Eject" };
            // The Play, Stop and Eject buttons sit at x -20, 0 and 20 from the deck, 20 below it
            // and one unit in front, each sending its own name as an event to the deck.
            for (int i = 0; i < 3; i++)
            {
                // type is a fresh variable each time round, so every button's lambda captures its
                // own name.
                string type = types[i];
                Scenes.Make<Button>(type + " Button", go.transform, new Vector3(20 * i - 20, -20, -1), b =>
                {
                    Scenes.Box(b.gameObject, new Vector2(16, 12));
                    b.targetObject = go;
                    b.targetEvent = type;
                });
            }
        }, typeof(Clickable), typeof(AnimationController), typeof(TapePlayer)));
        AudioSource music = Object.FindObjectOfType<MusicPlayer>().musicSource;

        // Using the cassette on the deck takes it out of the inventory into a state string keyed
        // by room, object name and Tape.
        Cursor.CursorAction = "Cassette 1";
        ClickWorld(deck.transform.position);
        Assert.False(Inventory.Has("Cassette 1"));
        Assert.Equal("Cassette 1", GameState.GetString("Tape Room Tape Player Tape"));

        // Play sets the deck's Playing flag and loops the cassette's clip on the music source.
        ClickWorld(deck.transform.FindChild("Play Button").position);
        Assert.True(Flags.Get("Tape Room Tape Player Playing"));
        Assert.Equal("Cassette 1", music.clip.name);
        Assert.True(music.loop);

        // Eject returns the cassette, clears the stored string and the Playing flag, and
        // deactivates the Play button.
        ClickWorld(deck.transform.FindChild("Eject Button").position);
        Assert.True(Inventory.Has("Cassette 1"));
        Assert.Equal("", GameState.GetString("Tape Room Tape Player Tape"));
        Assert.False(Flags.Get("Tape Room Tape Player Playing"));
        Assert.False(deck.transform.FindChild("Play Button").gameObject.activeSelf);
    }

    [Fact]
    public void TheCameraFollowsTheCurrentPlayerUpToTheBindersEdge()
    {
        Enter("Wide Room", null);
        // The binder is sized to 640 by 180 after the room has loaded.
        Scenes.Box(GameObject.Find("CameraBinder"), new Vector2(640, 180));
        Transform camera = CameraSystem.gameCamera.transform;

        Player.Dropsy.walker.WalkTo(new Vector3(300, 40, 0));
        Host.Run(1);
        // One second into the walk the camera's x lies between 1 and 159, so it is moving but not
        // yet at its limit.
        Assert.InRange(camera.position.x, 1, 159);
        Assert.True(RunUntilIdle());
        Host.Run(3);

        // After idling and three more seconds the camera rests at (160,90,-500), though Dropsy
        // stands at x 300.
        Assert.Equal(new Vector3(160, 90, -500), camera.position);
    }

    [Fact]
    public void AGroundClickOnTheWayToAHotspotCancelsItsArrival()
    {
        Load(Scenes.FirstRoom);
        ClickWorld(Scenes.PottyPosition);
        Host.Run(0.3f);
        // The ground click 0.3 s into the walk to the potty replaces that walk, so the potty stays
        // unused and Dropsy ends on the new point.
        ClickWorld(new Vector3(40, 20, 0));
        Assert.True(RunUntilIdle());
        Assert.False(BehaviourPotty.Used);
        Assert.Equal(new Vector3(40, 20, 0), Player.Dropsy.transform.position);
    }

    [Fact]
    public void TheDrummerTalksTakesTheCardForTheGigAndOnlyThenAHug()
    {
        GameObject drummer = null;
        Enter("City Nightclub", () => drummer = Scenes.Hotspot("Drummer", new Vector3(-100, 60, 0), new Vector2(30, 40),
            go => go.GetComponent<AnimationController>().Library = Scenes.Strips(false, "Idle", "Hug", "Hug Refuse"),
            typeof(SpriteRenderer), typeof(AnimationController), typeof(BehaviourDrummer)));

        // Talking sets DropsyTalkedToDrummer, but a hug before the card leaves HuggedDrummer off
        // even a second later.
        Use(Messages.Click, drummer);
        Assert.True(Flags.DropsyTalkedToDrummer);
        Use(Messages.Hug, drummer);
        Host.Run(1);
        Assert.False(Flags.HuggedDrummer);

        // The card sets BandHasJob and is used up; only after that does a hug set HuggedDrummer.
        Inventory.Add("Business Card", false);
        Use("Business Card", drummer);
        Assert.True(Flags.BandHasJob);
        Assert.False(Inventory.Has("Business Card"));
        Use(Messages.Hug, drummer);
        Assert.True(Host.RunUntil(() => Flags.HuggedDrummer, 2));
    }

    [Fact]
    public void TheBathroomToiletAfterThePottyMakesARegularClown()
    {
        // The potty is marked used beforehand; clicking the toilet then marks it used and grants
        // ACH_REGULARCLOWN.
        BehaviourPotty.Used = true;
        GameObject toilet = null;
        Enter("BigTop Bathroom", () => toilet = Scenes.Hotspot("Toilet", new Vector3(-100, 60, 0), new Vector2(30, 40), typeof(BehaviourBathroomToilet)));

        Use(Messages.Click, toilet);

        Assert.True(BehaviourBathroomToilet.Used);
        Assert.True(Achievements.Get("ACH_REGULARCLOWN"));
    }
}
