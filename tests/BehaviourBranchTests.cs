/*
 * Each test sets story flags, the inventory or the clock, builds a room through Enter with the
 * characters it needs, then drives the player by a world click, an item use or a fired event and
 * lets the host run frames. It then checks flags, Heard results, the loaded level, animation names
 * and positions. Flags and the inventory are set before Enter or Use, because the behaviours built
 * inside Enter or triggered by Use may read them. Each Theory runs one setup with the flag or time
 * values from its InlineData.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static BehaviourTestsB;

/// <summary>
/// The behaviours' later branches, each where one flag or item changes what the player meets.
/// </summary>
public class BehaviourBranchTests : GameTest
{
    /// <summary>
    /// Spot where the tests place the character under test; the positions asserted later are other
    /// fixed points, so they come from the behaviours and not from At.
    /// </summary>
    static readonly Vector3 At = new Vector3(100, 60, 0);

    /// <summary>
    /// A property, so each use reads the player's transform again after the frames that have run
    /// since the last check.
    /// </summary>
    static Vector3 DropsyAt => Player.Dropsy.transform.position;

    /// <summary>
    /// Adds one-pass strips of the names to the controller's library.
    /// </summary>
    static void AddStrips(AnimationController controller, params string[] names)
    {
        // Concat appends, so strips the controller already had stay playable; it must run after
        // Enter has made the controller.
        controller.Library = controller.Library.Concat(Scenes.Strips(false, names)).ToArray();
    }

    [Fact]
    public void DadFaintsOnceBackFromTheJunkyardAndDropsyWakesByHimIndoors()
    {
        // Every earlier step of the dad's story is marked done, so that DadOutside reaches the
        // branch after the junkyard.
        Flags.MetDad = Flags.DadGoneToWork = Flags.DropsyHasPlacedDrawing = Flags.DadTyreHasBeenStolen = true;
        Flags.DadTyreHasBeenReturned = Flags.DadGoneToWorkAgain = Flags.DadLeftJunkyard = true;

        BehaviourTestsA.DadOutside();

        Assert.True(Flags.DadHasFainted && Flags.DadSickInside && Flags.DropsyHasWokenUp && Flags.TVIsOn);
        Assert.Equal("SnackAd", Strings.TVChannel);
        Assert.Equal(Scenes.FirstRoom, Application.loadedLevelName);
        // Assert.Equal goes through Vector3.Equals, which compares each component exactly, unlike
        // the tolerant == used elsewhere.
        Assert.Equal(new Vector3(486, 15, 0), DropsyAt);
    }

    [Theory]
    [InlineData(false, "Sit Down")]
    [InlineData(true, "Scared")]
    public void SickDadRetellsHisIllnessFromTheChairUntilTheCakeMakesHimScary(bool sicker, string reaction)
    {
        Flags.DadSickInside = Flags.DropsyHasWokenUp = Flags.DadSickCutsceneFinished = true;
        Flags.DadIsSicker = sicker;
        GameObject dad = null;
        Enter(Scenes.FirstRoom, () => dad = Npc<BehaviourDadSick>("Dad", At, new[] { "Sick", "Sicker", "Sick Talk" }, false, "I Am Sick"));

        Cursor.CursorAction = "Click";
        ClickWorld(dad.transform.position);

        // The reaction is read from Dropsy's manager, not Dad's; Assert.True fails if RunUntil
        // returns false because the name was not reached within the bound of 30.
        Assert.True(Host.RunUntil(() => Player.Dropsy.manager.customAnimationName == reaction, 30));
        Assert.True(RunUntilIdle());
        // With sicker false, Dad says I Am Sick and Dropsy ends at (486, 15, 0); with sicker true,
        // neither happens, so both checks flip with the flag. == here passes when the squared
        // difference is below about 1e-10.
        Assert.Equal(!sicker, Heard("I Am Sick"));
        Assert.Equal(!sicker, DropsyAt == new Vector3(486, 15, 0));
    }

    [Fact]
    public void PreacherCountsTheSermonWhenDropsyStandsUpAndLeavesItToFixTheRadio()
    {
        Clock.SkipForwardTo(TimeOfDay.Day);
        GameObject preacher = null;
        Enter("City Church", () =>
        {
            preacher = Church();
            Scenes.Make("Radio", null, new Vector3(140, 100, 0), go => Scenes.Box(go, new Vector2(10, 10)));
        });
        // Both additions come after Enter, because the preacher's controller and the player's are
        // only reachable once the scene is built.
        AddStrips(preacher.GetComponentInChildren<AnimationController>(), "Confused", "Fix Tape");
        AddStrips(Player.Dropsy.controller, "Sit Down Church");

        Player.Dropsy.manager.PlayCustom("Sit Down Church");
        // One frame after the sit animation starts, the sermon flag is still false; it is true
        // after two more, so it is set some frames later and not by the call itself.
        Host.Frame();
        Assert.False(Flags.DropsyHasListenedToSermon);
        Host.Run(2);
        Assert.True(Flags.DropsyHasListenedToSermon);

        // After Play is fired on the tape player, the preacher is expected to play Fix Tape, be
        // distracted, have his preach audio and the radio's collider off, and stand at a fixed
        // spot.
        Clickable.FireEventOn(GameObject.Find("Tape Player"), "Play");
        var manager = preacher.GetComponent<AnimationManager>();
        Assert.True(Host.RunUntil(() => manager.customAnimationName == "Fix Tape", 30));
        var behaviour = preacher.GetComponent<BehaviourPreacher>();
        Assert.True(behaviour.IsDistracted);
        Assert.False(behaviour.preachAudioSource.enabled);
        Assert.False(GameObject.Find("Radio").GetComponent<PolygonCollider2D>().enabled);
        Assert.Equal(new Vector3(312, 25, 0), preacher.transform.position);
        Assert.Equal(new Vector3(212, 24, 0), DropsyAt);
    }

    [Fact]
    public void ForemanPointsToTheTomeAndTakesBothPictureHalvesOnABoatToHisBrother()
    {
        Flags.ShamanIsScared = true;
        foreach (string item in new[] { "Tome Page 3", "Picture Half 1", "Picture Half 2" }) Inventory.Add(item, false);
        // Red Clay Boat Trip is registered as a room so that the second item use can load it.
        Scenes.Room("Red Clay Boat Trip", null);
        GameObject foreman = null;
        Enter("City North", () =>
        {
            foreman = Npc<BehaviourRCVForeman>("Red Clay Foreman", At, null, true, "Go To RCV", "Take Me To My Brother");
            Scenes.Exit("Exit to City Main", "City Main", new Vector3(150, 60, 0), new Vector2(20, 80),
                new Vector3(-10, -20, 0), new Vector3(20, -20, 0), false);
        });

        // The tome page only brings the Go To RCV line: the page stays in the inventory and the
        // level does not change.
        Use("Tome Page 3", foreman);
        Assert.True(Heard("Go To RCV") && Inventory.Has("Tome Page 3"));
        Assert.Equal("City North", Application.loadedLevelName);

        // One picture half is used, yet both halves leave the inventory and the scared flag is
        // cleared.
        Use("Picture Half 1", foreman);
        Assert.Equal("Red Clay Boat Trip", Application.loadedLevelName);
        Assert.True(Heard("Take Me To My Brother") && Flags.GeneratorIsOn && Flags.ForemanBoatTrip);
        Assert.False(Flags.ShamanIsScared || Inventory.Has("Picture Half 1") || Inventory.Has("Picture Half 2"));
    }

    /// <summary>
    /// The generator and first crank flags are set before Enter, so the shaman is built in that
    /// state; callers set any other flags first for the same reason.
    /// </summary>
    static GameObject LitShaman()
    {
        Flags.GeneratorIsOn = Flags.DropsyHasCrank1 = true;
        GameObject shaman = null;
        Enter("Red Clay Island", () => shaman = Shaman("Need The Key?", "Here's Crank 2", "What", "Brother is Dead", "Get Out", "Crazy About Vampires"));
        return shaman;
    }

    /// <summary>
    /// Traced cases: reunited gives Here's Crank 2 with crank 2 in the inventory and no Get Out;
    /// shown alone gives Brother is Dead and Get Out; neither gives Crazy About Vampires.
    /// </summary>
    [Theory]
    [InlineData(true, false, "Here's Crank 2")]
    [InlineData(false, true, "Brother is Dead")]
    [InlineData(false, false, "Crazy About Vampires")]
    public void ShamanClickedGivesCrankTwoOnceReunitedOrMournsOnceShownThePicture(bool reunited, bool shown, string answer)
    {
        Flags.BrothersReunited = reunited;
        Flags.DropsyHasShownShamanPicture = shown;

        Use("Click", LitShaman());

        Assert.True(Heard(answer));
        Assert.Equal(reunited, Flags.DropsyHasCrank2 && Inventory.Has("Mine Crank 2"));
        Assert.Equal(shown, Heard("Get Out"));
    }

    [Fact]
    public void ShamanShownPictureHalfTwoLearnsHisBrotherIsDead()
    {
        Inventory.Add("Picture Half 2", false);
        GameObject shaman = LitShaman();

        Use("Picture Half 2", shaman);

        Assert.True(Flags.DropsyHasShownShamanPicture);
        Assert.True(Heard("What") && Heard("Brother is Dead") && Heard("Get Out"));
        Assert.Equal(new Vector3(-80, 80, 0), shaman.transform.position);
        // The half stays in the inventory here, unlike when it is used on the foreman.
        Assert.True(Inventory.Has("Picture Half 2"));
    }

    [Fact]
    public void RecordClerkYellsWhenDropsyTouchesTheTapes()
    {
        GameObject tapes = null;
        Enter("City Record Store", () =>
        {
            GameObject clerk = Npc<BehaviourRecordClerk>("Record Clerk", At, null, true, "No Touching!");
            // The hotspot's FireEventOnTarget is set to send Yell About Tapes to the clerk on
            // Arrive, so the clerk's line is expected after Dropsy's click.
            tapes = Scenes.Hotspot("Tapes", new Vector3(-60, 60, 0), new Vector2(20, 20), go =>
            {
                var fire = go.GetComponent<FireEventOnTarget>();
                fire.targetObject = clerk;
                fire.onEvent = "Arrive";
                fire.eventToSend = "Yell About Tapes";
            }, typeof(FireEventOnTarget));
        });

        Use("Click", tapes);

        Assert.True(Heard("No Touching!"));
        Assert.Equal(Directions.DownRight, Player.Dropsy.walker.direction);
    }

    [Theory]
    [InlineData(TimeOfDay.Day, "Open")]
    [InlineData(TimeOfDay.Night, "Idle")]
    public void OpenedShutterLockStaysUnlockedOnReturnWithTheShutterOpenByDay(TimeOfDay time, string shutter)
    {
        // With the flag set before entering, the lock comes up Unlocked with its collider off;
        // only the shutter depends on the time, Open by day and Idle by night.
        Flags.ChurchShutterOpened = true;
        Clock.SkipForwardTo(time);
        GameObject shutterLock = null;
        Enter("City Church Outside", () =>
        {
            Body("Shutter", new Vector3(0, 150, 0), "Idle", "Opening", "Open");
            shutterLock = Npc<BehaviourShutterLock>("Shutter Lock", At, new[] { "Unlocked" }, false);
        });

        Assert.Equal("Unlocked", shutterLock.GetComponent<AnimationController>().Playing);
        Assert.False(shutterLock.GetComponent<PolygonCollider2D>().enabled);
        Assert.Equal(shutter, GameObject.Find("Shutter").GetComponent<AnimationController>().Playing);
    }
}
