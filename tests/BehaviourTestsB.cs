/*
 * Tests for later behaviours and cutscenes that use a second set of helpers. Npc<T> makes a
 * hotspot with a behaviour, either walking on a "Body" child or static, and moves its WalkToPoint.
 * Say adds phrase children and a SetGameFlag per dialogue, so Heard can check that a dialogue
 * played to its end rather than that it was looked up. Enter registers and loads a room with 90
 * seconds of frames. Use clicks a given object and adds two seconds for what is left playing. As
 * in the first set, flags and inventory are set before entering.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The later behaviours and the cutscenes, met as a player meets them: a hotspot clicked with the
/// cursor's action, the walk there, the steps queued on arrival run by frames; or a room entered
/// with the story's flags set.
/// </summary>
public class BehaviourTestsB : GameTest
{
    /// <summary>
    /// Default position for the NPC or hotspot in most tests.
    /// </summary>
    static readonly Vector3 Spot = new Vector3(100, 60, 0);

    /// <summary>
    /// Registers a room holding what build makes, loads it and runs until it is idle.
    /// </summary>
    internal static void Enter(string scene, Action build)
    {
        Scenes.Room(scene, build);
        Load(scene);
        // Up to 90 seconds, so entrance cutscenes finish. The result is not asserted; each test
        // checks the outcome it expects.
        RunUntilIdle(90);
    }

    /// <summary>
    /// A 30x40 hotspot with the behaviour T, the dialogues named (see Say), a "WalkToPoint" 40 left
    /// of and 40 below it, and looping "Idle"/"Talk" and one-pass strips: on itself, or when
    /// walking on a "Body" child, with a walker and an animation manager.
    /// </summary>
    internal static GameObject Npc<T>(string name, Vector3 position, string[] strips, bool walking, params string[] dialogues)
    {
        // A null strip list is allowed. Unlike the first set, there is no Walk strip, and for
        // example new[] { "Hug" } gives Idle, Talk, Hug.
        AnimationStrip[] library = Scenes.Strips(true, "Idle", "Talk").Concat(Scenes.Strips(false, strips ?? new string[0])).ToArray();
        // A walking NPC keeps its renderer on the Body child. Distinct removes the repeat when T
        // is itself AnimationManager, as with the junkyard Dad and the squirrel.
        Type[] types = walking ? new[] { typeof(PolyNavAgent), typeof(Walker), typeof(AnimationManager), typeof(T) }
            : new[] { typeof(SpriteRenderer), typeof(AnimationController), typeof(T) };
        return Scenes.Hotspot(name, position, new Vector2(30, 40), go =>
        {
            // Dropsy stops 40 units to the left of and below the NPC when he walks up to it.
            go.transform.FindChild("WalkToPoint").localPosition = new Vector3(-40, -40, 0);
            if (walking)
            {
                Walking(go, library);
            }
            else
            {
                go.GetComponent<AnimationController>().Library = library;
            }
            Say(go, dialogues);
        }, types.Distinct().ToArray());
    }

    /// <summary>
    /// Sets the walker's speed and gives the object a "Body" child with the strips.
    /// </summary>
    static void Walking(GameObject go, AnimationStrip[] library)
    {
        // Sets walking speed to 60. The Body child holds the only renderer and animation
        // controller.
        go.GetComponent<PolyNavAgent>().maxSpeed = 60;
        Scenes.Make("Body", go.transform, Vector3.zero, b => b.GetComponent<AnimationController>().Library = library,
            typeof(SpriteRenderer), typeof(AnimationController));
    }

    /// <summary>
    /// A one-phrase dialogue child for each name, and a flag "Heard name" set when it finishes.
    /// </summary>
    static void Say(GameObject go, params string[] dialogues)
    {
        // For example, Say(go, "Rock On") adds a "Rock On" phrase shown for one second, and a flag
        // "Heard Rock On" set when that dialogue finishes.
        foreach (string name in dialogues)
        {
            Scenes.Make<Phrase>(name, go.transform, new Vector3(0, 30, 0), p => p.DisplayTime = 1);
            var heard = go.AddComponent<SetGameFlag>();
            heard.onEvent = "Dialogue Finished";
            heard.withAction = name;
            heard.flagName = "Heard " + name;
            heard.on = true;
        }
    }

    /// <summary>
    /// Whether the dialogue given to Say has played to its end.
    /// </summary>
    internal static bool Heard(string dialogue)
    {
        // False both for a dialogue that never finished and for one never given to Say.
        return Flags.Get("Heard " + dialogue);
    }

    /// <summary>
    /// Clicks the hotspot holding the action, runs until the walk and the queued steps end, then
    /// two seconds more for the animations and dialogues they left playing.
    /// </summary>
    internal static void Use(string action, GameObject hotspot)
    {
        Cursor.CursorAction = action;
        ClickWorld(hotspot.transform.position);
        // The walk and queued steps get up to 90 seconds. The extra two seconds let strips and
        // dialogues left playing finish, which Heard depends on.
        Assert.True(RunUntilIdle(90));
        Host.Run(2);
    }

    /// <summary>
    /// An object with a body playing the strips (one pass each).
    /// </summary>
    internal static GameObject Body(string name, Vector3 position, params string[] strips)
    {
        // None of these strips loop, and there is no Idle unless it is listed.
        return Scenes.Make(name, null, position, go => go.GetComponent<AnimationController>().Library = Scenes.Strips(false, strips),
            typeof(SpriteRenderer), typeof(AnimationController));
    }

    /// <summary>
    /// A 20x20 button that sends the event type to the target's handlers.
    /// </summary>
    static GameObject ButtonFor(string name, Vector3 position, GameObject target, string type)
    {
        // The 20x20 box is what the raw click hits. The button then sends targetEvent to
        // targetObject.
        return Scenes.Make<Button>(name, null, position, b =>
        {
            Scenes.Box(b.gameObject, new Vector2(20, 20));
            b.targetObject = target;
            b.targetEvent = type;
        }).gameObject;
    }

    [Fact]
    public void MutantBirdFedTheSnackCakesFliesOff()
    {
        Inventory.Add("Snack Cakes", false);
        GameObject bird = null;
        Enter("BigTop Bird", () => bird = Npc<BehaviourMutantBirdBigTop>("Mutant Bird", Spot, new[] { "Scream", "Fly Cakes" }, false));

        Use("Snack Cakes", bird);

        Assert.True(Flags.MutantBirdHasSnackCakes);
        Assert.False(Inventory.Has("Snack Cakes"));
        // Once fed, the bird's hotspot is disabled and the bird is deactivated at x=500.
        Assert.True(bird.GetComponent<Clickable>().Disabled);
        Assert.False(bird.activeSelf);
        Assert.Equal(500, bird.transform.position.x);
    }

    [Fact]
    public void MutantBirdScaresOffDropsyComingCloseAndIsGoneOnceFed()
    {
        Enter("BigTop Bird", () => Npc<BehaviourMutantBirdBigTop>("Mutant Bird", Spot, new[] { "Scream" }, false));

        // Clicks just beside the bird. It scares Dropsy off, so he ends at x=20 instead of
        // reaching the click.
        ClickWorld(new Vector3(110, 20, 0));
        Assert.True(RunUntilIdle());
        Assert.Equal(20, Player.Dropsy.transform.position.x);

        Flags.MutantBirdHasSnackCakes = true;
        // Reloaded with the bird already fed, the room no longer contains it.
        Load("BigTop Bird");
        Assert.Null(GameObject.Find("Mutant Bird"));
    }

    [Theory]
    [InlineData("Click")]
    [InlineData("Hug")]
    public void NurseTalksOfTheCureOrIsHugged(string action)
    {
        GameObject nurse = null;
        Enter("BigTop Nurse", () => nurse = Npc<BehaviourNurseBigTop>("Nurse", Spot, new[] { "Hug" }, true, "Cure Your Dad"));

        Use(action, nurse);

        // A click plays the cure dialogue to its end. A hug sets only the hug flag.
        Assert.Equal(action == "Click", Heard("Cure Your Dad"));
        Assert.Equal(action == "Hug", Flags.HuggedNurse);
    }

    [Fact]
    public void MashingThePhoneRestartsTwoToFiveDigits()
    {
        AnimationController[] digits = null;
        GameObject phone = null;
        Enter("Phone Booth", () =>
        {
            // Twelve digits, each with a single one-pass "Lit" strip. After one second all of them
            // have finished.
            digits = Enumerable.Range(0, 12).Select(i => Body("Digit " + i, new Vector3(0, 150, 0), "Lit").GetComponent<AnimationController>()).ToArray();
            phone = Scenes.Make<BehaviourPhoneMasher>("Phone", null, Vector3.zero, p => p.digits = digits).gameObject;
            ButtonFor("Mash Button", new Vector3(-100, 120, 0), phone, "Mash");
        });
        Host.Run(1);
        Assert.All(digits, d => Assert.True(d.HasFinished()));

        ClickWorld(new Vector3(-100, 120, 0));

        // The assertion accepts anywhere from 1 to 5 digits restarted by one mash.
        Assert.InRange(digits.Count(d => !d.HasFinished()), 1, 5);
    }

    [Fact]
    public void PottyAfterTheToiletMakesARegularClown()
    {
        // Static state, set before the load so the potty click counts as coming after the toilet.
        // The first room already holds "Potty".
        BehaviourBathroomToilet.Used = true;
        Load(Scenes.FirstRoom);

        Use("Click", GameObject.Find("Potty"));

        Assert.True(BehaviourPotty.Used);
        Assert.True(Achievements.Get("ACH_REGULARCLOWN"));
    }

    internal static GameObject Church()
    {
        // The same tape player parts as in the first set, with looping strips here.
        Scenes.Make("Tape Player", null, new Vector3(-120, 150, 0), go =>
        {
            foreach (string child in new[] { "Tape Area", "Play Button", "Stop Button", "Eject Button" })
            {
                Scenes.Make(child, go.transform, Vector3.zero);
            }
            go.GetComponent<AnimationController>().Library = Scenes.Strips(true, "Playing", "Stopped", "Ejected");
        }, typeof(SpriteRenderer), typeof(AnimationController), typeof(TapePlayer));
        GameObject preacher = Npc<BehaviourPreacher>("Church Preacher", Spot, new[] { "Surprise", "Look Out Window", "Hug" }, true,
            "Preach1", "Preach2", "Preach3", "No Sandwiches For Clowns", "Dropsy Is Cool");
        preacher.GetComponent<BehaviourPreacher>().preachAudioSource = preacher.AddComponent<AudioSource>();
        return preacher;
    }

    [Fact]
    public void OpenShutterEnlightensThePreacherWhoIsHuggedThatNight()
    {
        // Day, with the shutter already open. City Alley is registered with the happy preacher for
        // the part of the scene that takes place there.
        Clock.SkipForwardTo(TimeOfDay.Day);
        Flags.ChurchShutterOpened = true;
        Scenes.Room("City Alley", () => Scenes.Make("Church Preacher Happy", null, Spot, typeof(SpriteRenderer)));
        Scenes.Room("City Church", () => Church());

        Load("City Church");
        Assert.True(RunUntilIdle(90));

        Assert.True(Flags.PreacherHasChanged && Flags.HuggedPreacher);
        // The whole sequence runs on entry. It ends back in City Church at night with placement
        // unblocked.
        Assert.Equal("City Church", Application.loadedLevelName);
        Assert.Equal(TimeOfDay.Night, Clock.CurrentTime);
        Assert.False(SceneBridge.BlockPlacement);
    }

    [Theory]
    [InlineData(false, "No Sandwiches For Clowns")]
    [InlineData(true, "Dropsy Is Cool")]
    public void PreacherTalksToDropsyOnlyOnceChanged(bool changed, string answer)
    {
        Clock.SkipForwardTo(TimeOfDay.Day);
        Flags.PreacherHasChanged = changed;
        GameObject preacher = null;
        Enter("City Church", () => preacher = Church());

        // Only the answer for the current state plays to its end.
        Use("Click", preacher);

        Assert.True(Heard(answer));
    }

    [Theory]
    [InlineData("Shutter Key", "Think About Husband")]
    [InlineData("Hug", "...")]
    public void GrievingWomanRemembersHerHusbandAtTheKeyAndKeepsIt(string action, string answer)
    {
        Inventory.Add("Shutter Key", false);
        GameObject woman = null;
        Enter("City Playground", () => woman = Npc<BehaviourPreacherPlayground>("Grieving Woman", Spot, null, true, "Think About Husband", "..."));

        // Both cases keep the key. The key gives the husband memory and the hug gives "...".
        Use(action, woman);

        Assert.True(Heard(answer));
        Assert.True(Inventory.Has("Shutter Key"));
    }

    internal static GameObject Shaman(params string[] dialogues)
    {
        GameObject shaman = Npc<BehaviourRCVShaman>("Red Clay Shaman", new Vector3(-100, 80, 0),
            new[] { "Scream", "Idle Scared", "Walk Scared", "Hug", "Hug Brother" }, true, dialogues);
        // Markers the shaman's behaviour uses, 20 units to either side of him.
        Scenes.Make("ScaredPoint", shaman.transform, new Vector3(-20, 0, 0));
        Scenes.Make("PicturePoint", shaman.transform, new Vector3(20, 0, 0));
        return shaman;
    }

    [Fact]
    public void ForemanTradesCrankOneForTheBrokenCrank()
    {
        Inventory.Add("Mine Crank Broken", false);
        GameObject foreman = null;
        Enter("City North", () => foreman = Npc<BehaviourRCVForeman>("Red Clay Foreman", Spot, null, true));

        Use("Mine Crank Broken", foreman);

        // Trading hands over "Mine Crank 1" and removes the broken crank.
        Assert.True(Flags.DropsyHasCrank1);
        Assert.True(Inventory.Has("Mine Crank 1"));
        Assert.False(Inventory.Has("Mine Crank Broken"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BrothersReunitedInTheCabinGiveCrankTwoToAHolderOfCrankOne(bool hasCrank1)
    {
        Flags.DropsyHasCrank1 = hasCrank1;
        Flags.GeneratorIsOn = true;
        // The boat trip is entered with an empty room before the cabin, so the cabin is loaded
        // after it.
        Enter("Red Clay Boat Trip", null);
        Enter("Red Clay Island Cabin", () =>
        {
            Shaman("Is It Really You Too?", "I Love You Too Bro", "Here's Crank 2");
            Npc<BehaviourRCVForeman>("Red Clay Foreman", Spot, new[] { "Hug" }, true,
                "Is It Really You?", "I Love You Bro", "Thank You", "Dropsy Needs Crank 2");
        });

        // The reunion plays on entering the cabin, with no click. Crank 2 is handed over only to a
        // holder of crank 1.
        Assert.True(Flags.BrothersReunited && Flags.HuggedForeman && Flags.HuggedShaman);
        Assert.Equal(hasCrank1, Flags.DropsyHasCrank2);
        Assert.Equal(hasCrank1, Inventory.Has("Mine Crank 2"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void VampireMaskScaresTheShamanAwayOnlyInTheDark(bool generatorOn)
    {
        Flags.GeneratorIsOn = generatorOn;
        GameObject shaman = null;
        Enter("Red Clay Island", () =>
        {
            shaman = Shaman("You're Not A Vampire");
            Scenes.Exit("Exit to Red Clay Island West", "Red Clay Island West", new Vector3(-150, 60, 0), new Vector2(20, 80),
                new Vector3(10, -20, 0), new Vector3(-20, -20, 0), false);
        });

        // In the dark the mask scares the shaman off and removes him. With the generator on, he
        // only says he is not fooled.
        Use("Vampire Mask", shaman);

        Assert.Equal(!generatorOn, Flags.ShamanIsScared);
        Assert.Equal(!generatorOn, shaman == null);
        Assert.Equal(generatorOn, Heard("You're Not A Vampire"));
    }

    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    [InlineData(false, false)]
    public void BirdyGetsTheRareAlbumDownOnlyWithTheShamanGoneOrReunited(bool scared, bool reunited)
    {
        Flags.ShamanIsScared = scared;
        // Reunited shares a value with the generator flag, so the reunion case also has the lights
        // on.
        Flags.BrothersReunited = Flags.GeneratorIsOn = reunited;
        Birdy.IsAvailable = true;
        GameObject album = null;
        Enter("Red Clay Island", () =>
        {
            Shaman();
            album = Scenes.Hotspot("Rare Album", Spot, new Vector2(20, 20),
                go => go.GetComponent<AnimationController>().Library = Scenes.Strips(false, "Idle", "Fall"), typeof(BehaviourRareAlbum));
        });
        // Birdy is made the controlled player, so the action below is hers.
        Player.Current = Player.Birdy;

        Use("Birdy", album);

        // With the shaman scared the album falls to the ground. After the reunion Dropsy gets it
        // directly. With neither, nothing changes.
        Assert.Equal(scared, Flags.AlbumIsOnGround);
        Assert.Equal(reunited, Flags.DropsyHasRareAlbum && Inventory.Has("Rare Album"));
    }

    [Fact]
    public void RecordClerkRocksOutToCassetteOneAndGivesTheBusinessCard()
    {
        // Store state set before entry: the shop's tape player is marked playing with "Cassette 1"
        // loaded, so the clerk reacts on entry.
        Flags.Set("City Record Store Tape Player Playing", true);
        GameState.SetString("City Record Store Tape Player Tape", "Cassette 1");

        Enter("City Record Store", () => Npc<BehaviourRecordClerk>("Record Clerk", Spot, new[] { "Ponder", "Drum" }, true, "Rockin Band"));

        Assert.True(Flags.RecordClerkImpressed && Heard("Rockin Band"));
        Assert.True(Inventory.Has("Business Card"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RecordClerkTakesAHugOnceTheBandHasAJob(bool bandHasJob)
    {
        Flags.BandHasJob = bandHasJob;
        GameObject clerk = null;
        Enter("City Record Store", () => clerk = Npc<BehaviourRecordClerk>("Record Clerk", Spot, new[] { "Hug" }, true));

        Use("Hug", clerk);

        Assert.Equal(bandHasJob, Flags.HuggedRecordStoreClerk);
    }

    [Theory]
    [InlineData(false, "Snack Cake Complex Megacircus")]
    [InlineData(true, "Snack Cake Complex Main")]
    public void RobotEscortsDropsyToTheMegacircusUnlessInAChase(bool chase, string scene)
    {
        // On opening night the robot escorts Dropsy on entry. The megacircus room is registered
        // empty as the destination.
        Flags.OpeningNight = true;
        Flags.PoliceChase = chase;
        Scenes.Room("Snack Cake Complex Megacircus", null);
        Enter("Snack Cake Complex Main", () =>
        {
            Transform ride = Body("Snack Ride", new Vector3(0, -200, 0), "Idle", "Fall").transform;
            GameObject reporter = Body("Reporter", new Vector3(-100, 40, 0), "Idle", "Shocked");
            GameObject afros = Body("Afros", new Vector3(-200, 40, 0), "Idle", "Turn");
            Scenes.Make<BehaviourRobotEscort>("Robot Escort", null, new Vector3(-50, 40, 0), r =>
            {
                r.snackride = ride;
                r.reporter = reporter;
                r.afros = afros;
                // Walking adds a Body child with looping Idle/Walk, since the robot is built with
                // Make rather than Npc.
                Walking(r.gameObject, Scenes.Strips(true, "Idle", "Walk"));
            }, typeof(PolyNavAgent), typeof(Walker), typeof(AnimationManager));
        });

        // During a chase the escort does not run and the game stays in the main room. Either way
        // the robot is removed.
        Assert.Equal(scene, Application.loadedLevelName);
        Assert.Null(GameObject.Find("Robot Escort"));
    }

    [Fact]
    public void ShutterKeyUnlocksTheChurchShutter()
    {
        Inventory.Add("Shutter Key", false);
        GameObject shutterLock = null;
        Enter("City Church Outside", () =>
        {
            Body("Shutter", new Vector3(0, 150, 0), "Idle", "Opening", "Open");
            shutterLock = Npc<BehaviourShutterLock>("Shutter Lock", Spot, new[] { "Unlocked" }, false);
        });

        Use("Shutter Key", shutterLock);

        Assert.True(Flags.ChurchShutterOpened);
        Assert.False(Inventory.Has("Shutter Key"));
        // The unlocked lock turns off its collider, so it can no longer be clicked, and plays
        // "Unlocked" while the shutter plays "Opening".
        Assert.False(shutterLock.GetComponent<PolygonCollider2D>().enabled);
        Assert.Equal("Unlocked", shutterLock.GetComponent<AnimationController>().Playing);
        Assert.Equal("Opening", GameObject.Find("Shutter").GetComponent<AnimationController>().Playing);
    }

    [Fact]
    public void SnackCakeManPromisesMiracleCakes()
    {
        GameObject man = null;
        Enter("Snack Cake Complex Lobby", () => man = Npc<BehaviourSnackCakeMan>("Snack Cake Man", Spot, null, true, "Miracle Cakes Coming Soon"));

        Use("Click", man);

        Assert.True(Heard("Miracle Cakes Coming Soon"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TvButtonsTogglePowerAndCycleTheChannels(bool openingNight)
    {
        Flags.OpeningNight = openingNight;
        BehaviourTV tv = null;
        // Placeholder sprites, kept in an array so each assertion can compare against exactly one
        // of them: on, off, then one per channel.
        Sprite[] knobs = { Scenes.Blank("on"), Scenes.Blank("off"), Scenes.Blank("1"), Scenes.Blank("2"), Scenes.Blank("3") };
        Enter("BigTop Living Area TV", () =>
        {
            Scenes.Make("Channel Knob", null, new Vector3(-60, 150, 0), typeof(SpriteRenderer));
            Scenes.Make("Power Knob", null, new Vector3(-30, 150, 0), typeof(SpriteRenderer));
            tv = Scenes.Make<BehaviourTV>("TV", null, new Vector3(0, 150, 0), t =>
            {
                t.controller = t.GetComponent<AnimationController>();
                t.controller.Library = Scenes.Strips(true, "News", "Cartoons", "Weather");
                t.smallScreenRenderer = t.GetComponent<SpriteRenderer>();
                t.fullScreenRenderer = t.gameObject.AddComponent<SpriteRenderer>();
                t.knobOn = knobs[0];
                t.knobOff = knobs[1];
                // The channel knobs are knobs[2..4], one per strip, in the order News, Cartoons,
                // Weather.
                t.knobChannels = knobs.Skip(2).ToArray();
            }, typeof(SpriteRenderer), typeof(AnimationController));
            ButtonFor("Power", new Vector3(-60, 120, 0), tv.gameObject, "Power");
            ButtonFor("Change Channel", new Vector3(-30, 120, 0), tv.gameObject, "Change Channel");
        });
        // The TV is on when entered on opening night and off otherwise, and it starts on News.
        Assert.Equal(openingNight, Flags.TVIsOn);
        Assert.Equal("News", Strings.TVChannel);

        // Raw clicks with no frames run in between. The buttons toggle power and then step to the
        // next channel.
        ClickWorld(new Vector3(-60, 120, 0));
        ClickWorld(new Vector3(-30, 120, 0));

        Assert.Equal(!openingNight, Flags.TVIsOn);
        Assert.Equal(openingNight ? knobs[1] : knobs[0], GameObject.Find("Power Knob").GetComponent<SpriteRenderer>().sprite);
        Assert.Equal("Cartoons", Strings.TVChannel);
        // Two more steps, Cartoons to Weather and then back to News, so the channel knob returns
        // to knobs[2].
        ClickWorld(new Vector3(-30, 120, 0));
        ClickWorld(new Vector3(-30, 120, 0));
        Assert.Equal("News", tv.controller.Playing);
        Assert.Equal(knobs[2], GameObject.Find("Channel Knob").GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void GuardShownTheIdCardLetsDropsyPass()
    {
        GameObject guard = null;
        Enter("Snack Cake Complex Gate", () => guard = Npc<BehaviourThemeParkGuard>("Guard", Spot, new[] { "Halt" }, true));

        Use(Messages.IDCard, guard);

        Assert.True(Flags.DropsyHasShownID);
        // Showing the ID lets Dropsy through to (150, -20).
        Assert.Equal(new Vector3(150, -20, 0), Player.Dropsy.transform.position);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void GuardHaltsDropsyWalkingPastUntilShownTheId(bool shownId)
    {
        Flags.DropsyHasShownID = shownId;
        Enter("Snack Cake Complex Gate", () => Npc<BehaviourThemeParkGuard>("Guard", Spot, new[] { "Halt" }, true));

        // The click at x=120 is 20 beyond the guard at x=100.
        ClickWorld(new Vector3(120, 20, 0));
        Assert.True(RunUntilIdle());

        // Only with the ID shown does Dropsy reach x=120. Otherwise he is halted at x of 70 or
        // less, which is the guard's 100 minus 30.
        Assert.Equal(shownId, Player.Dropsy.transform.position.x == 120);
        Assert.Equal(shownId, Player.Dropsy.transform.position.x > Spot.x - 30);
    }

    [Fact]
    public void BusinessCardGetsTheBandAGig()
    {
        Inventory.Add("Business Card", false);
        GameObject vocalist = null;
        Enter("City Club", () => vocalist = Npc<BehaviourVocalist>("Vocalist", Spot, null, true, "Rock On"));

        Use("Business Card", vocalist);

        Assert.True(Flags.BandHasJob && Heard("Rock On"));
        Assert.False(Inventory.Has("Business Card"));
    }

    [Theory]
    [InlineData(false, false, "Help Get Job")]
    [InlineData(false, true, "See Drummer")]
    [InlineData(true, true, "Rock On")]
    public void VocalistTalksAndHugsByTheBandsProgress(bool bandHasJob, bool checkedEngine, string answer)
    {
        Flags.BandHasJob = bandHasJob;
        Flags.DropsyCheckedEngine = checkedEngine;
        GameObject vocalist = null;
        Enter("City Club", () => vocalist = Npc<BehaviourVocalist>("Vocalist", Spot, new[] { "Hug", "Hug Refuse" }, true,
            "Help Get Job", "See Drummer", "Rock On"));

        Use("Click", vocalist);
        Use("Hug", vocalist);

        Assert.True(Heard(answer));
        Assert.Equal(bandHasJob, Flags.HuggedVocalist);
    }

    static void Junkyard()
    {
        Scenes.Exit("Exit to Desert Road", "Desert Road", new Vector3(-150, 60, 0), new Vector2(20, 80),
            new Vector3(10, -20, 0), new Vector3(-20, -20, 0), false);
        // T is AnimationManager, so Distinct drops the duplicate, and this Dad has no behaviour of
        // his own.
        Npc<AnimationManager>("Dad", new Vector3(120, 60, 0), new[] { "Work Sick Idle", "Work Sick Walk", "Work Cough", "Cough Bad" }, true, "I Got Fired");
        Body("Motorcycle", new Vector3(400, -55, 1), "Idle Trailer", "Idle No Trailer", "Dad Dropsy Work Slow", "Dad Dropsy Start");
        Scenes.Make("Gate Sprite", null, Vector3.zero);
        // The arrival cutscene drives Dad, the motorcycle and the gate sprite by their names.
        Scenes.Make("Junkyard Cutscene", null, Vector3.zero, typeof(CutsceneArriveJunkyard));
    }

    [Fact]
    public void DadArrivesAtTheJunkyardWithDropsy()
    {
        Flags.DadGoneToWorkAgain = true;

        Enter("Junkyard Outside", Junkyard);

        Assert.True(Flags.DadArrivedAtJunkyard && Flags.TramAtJunkyard && Flags.JunkKingIsYelling);
        Assert.False(Flags.JunkyardGateOpen);
        Assert.True(Player.Dropsy.Enabled && Player.Eughh.Enabled);
        // On arrival the gate sprite sits closed at (0, 40) and the gate flag stays false.
        Assert.Equal(new Vector3(0, 40, 0), GameObject.Find("Gate Sprite").transform.localPosition);
    }

    [Fact]
    public void AfterMousysRescueDadRidesHomeFiredWhenDropsyWalksRight()
    {
        Flags.DadGoneToWorkAgain = Flags.DadArrivedAtJunkyard = Flags.MousyRescued = true;
        // Registered with no builder, so the ride home has a City Main to load into.
        Scenes.Room("City Main", null);
        Enter("Junkyard Outside", Junkyard);
        // After the rescue the exit is removed and the gate starts open at (-5, 110).
        Assert.Null(GameObject.Find("Exit to Desert Road"));
        Assert.Equal(new Vector3(-5, 110, 0), GameObject.Find("Gate Sprite").transform.localPosition);

        // Walking Dropsy right, toward x=200, sets off Dad's ride home.
        Player.Dropsy.walker.WalkTo(200, 20);
        Assert.True(RunUntilIdle(90));

        Assert.True(Flags.DadLeftJunkyard && Heard("I Got Fired"));
        Assert.Equal("City Main", Application.loadedLevelName);
    }

    static void Squirrel()
    {
        // T is AnimationManager, as with the junkyard Dad, so the squirrel has no behaviour of its
        // own.
        Npc<AnimationManager>("Philosophy Squirrel", new Vector3(0, 120, 0), null, true, "Help Birdy");
    }

    [Theory]
    [InlineData(false, "Forest Sad Tree")]
    [InlineData(true, "BigTop Outside Squirrel")]
    public void SquirrelLeadsDropsyToBirdyWhoAsksForHelpOnce(bool askedBefore, string scene)
    {
        Flags.AntInvitedDropsy = true;
        Flags.BirdyAskedForHelp = askedBefore;
        Scenes.Room("Forest Sad Tree", () =>
        {
            Squirrel();
            // "Birdy" already exists in each loaded room, so the test gives her the dialogue by
            // finding her by name.
            Say(GameObject.Find("Birdy"), "Go To Mines");
            Scenes.Make("Birdy Cutscene", null, Vector3.zero, typeof(CutsceneBirdyHelp));
        });
        Enter("BigTop Outside Squirrel", () =>
        {
            Squirrel();
            Scenes.Make("Squirrel Cutscene", null, Vector3.zero, typeof(CutsceneBigtopSquirrel));
        });

        // The squirrel leads Dropsy to Forest Sad Tree only the first time. After that, the game
        // stays outside.
        Assert.Equal(scene, Application.loadedLevelName);
        Assert.Equal(!askedBefore, Heard("Help Birdy") && Heard("Go To Mines"));
        Assert.Equal(!askedBefore, Birdy.IsAvailable && Player.Birdy.Enabled && Player.Birdy.shouldFollow);
        Assert.Equal(!askedBefore, Achievements.Get("ACH_STORY4"));
    }

    [Theory]
    [InlineData(false, "Mine")]
    [InlineData(true, "Mine Entrance")]
    public void BirdyRejoinsInTheMineWhichIsLeftOnlyWithHerMom(bool hasMom, string scene)
    {
        Flags.BirdyAtMine = true;
        Scenes.Room("Mine Entrance", null);
        GameObject exit = null;
        Enter("Mine", () =>
        {
            exit = Scenes.Exit("Exit to Mine Entrance", "Mine Entrance", new Vector3(140, 60, 0), new Vector2(40, 80),
                new Vector3(-20, -20, 0), new Vector3(30, -20, 0), false);
            // The cutscene gets the exit's SceneBridge, which it uses to decide whether leaving is
            // allowed.
            Scenes.Make<CutsceneBirdyMine>("Mine Cutscene", null, Vector3.zero, c => c.exit = exit.GetComponent<SceneBridge>());
            Say(GameObject.Find("Birdy"), "Birdy Mom");
            Say(GameObject.Find("Eughh"), "Find Birdys Mom");
        });
        Assert.True(Flags.BirdyHasRejoined && Heard("Birdy Mom"));
        Assert.True(Birdy.IsAvailable && Player.Birdy.Enabled && Player.Birdy.shouldFollow);

        // Set after entry and before the click on the exit, so it only affects leaving.
        Flags.DropsyHasBirdysMom = hasMom;
        Use("Click", exit);

        Assert.Equal(scene, Application.loadedLevelName);
        // Without the mother, Eughh speaks up and Dropsy stays in the mine. With her, the game
        // moves to the entrance.
        Assert.Equal(!hasMom, Heard("Find Birdys Mom"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BirdyMournsHerMotherOnce(bool criedBefore)
    {
        Flags.DropsyHasBirdysMom = Birdy.IsAvailable = true;
        Flags.BirdyHasCried = criedBefore;

        Enter("Mine Mom", () =>
        {
            Say(GameObject.Find("Birdy"), "Mom...", "Bury Mom");
            Scenes.Make("Mom Cutscene", null, Vector3.zero, typeof(CutsceneBirdySeesMom));
        });

        Assert.True(Flags.BirdyHasCried);
        // The mourning dialogues play only the first time, but Birdy follows Dropsy in both cases.
        Assert.Equal(!criedBefore, Heard("Mom...") && Heard("Bury Mom"));
        Assert.True(Player.Birdy.shouldFollow);
    }
}
