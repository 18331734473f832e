/*
 * Checks the scene behaviours that hotspots are built from. Each test makes small objects with
 * Scenes.Make or InterfaceTests.Spot and fires events in one of two ways: directly through
 * Clickable.FireEventOn, or by clicking through the real cursor. It then runs frames with Host
 * until the expected flags, phrases, animations or positions appear, or a time limit passes.
 * GameTest's constructor resets the statics, so flags, clock and players start at their defaults
 * in every test. Tests that click reuse InterfaceTests.Enter and SpotPosition, so after the room's
 * SceneStart a click yields Click and then, after the walk, Arrive.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The scene triggers hotspots are made of: event relays, dialogue and chatter, animation and flag
/// triggers, blockers, objects shown by flags, events or regions.
/// </summary>
public class InteractionTests : GameTest
{
    /// <summary>
    /// Shared with InterfaceTests, so ClickWorld here lands on the hotspot that InterfaceTests.Spot
    /// places.
    /// </summary>
    static readonly Vector3 SpotPosition = InterfaceTests.SpotPosition;

    /// <summary>
    /// Each row sets only the first EventLog's answer, and the second keeps Unhandled. Blocked or
    /// Completed from the first stops the loop, so the second never sees the event. Handled lets it
    /// go on, and the second's Unhandled leaves the total at Handled. Unhandled from both gives
    /// Unhandled.
    /// </summary>
    [Theory]
    [InlineData(EventResponse.Blocked, EventResponse.Blocked, false)]
    [InlineData(EventResponse.Completed, EventResponse.Completed, false)]
    [InlineData(EventResponse.Handled, EventResponse.Handled, true)]
    [InlineData(EventResponse.Unhandled, EventResponse.Unhandled, true)]
    public void FireEventOnStopsAtTheFirstBlockedOrCompletedElseSaysHandledIfAny(EventResponse first, EventResponse result, bool laterAsked)
    {
        // The test takes logs[0] to be the component asked first, so its Response decides whether
        // logs[1] is reached.
        GameObject go = Scenes.Make("Target", null, Vector3.zero, typeof(EventLog), typeof(EventLog));
        EventLog[] logs = go.GetComponents<EventLog>();
        logs[0].Response = first;

        Assert.Equal(result, Clickable.FireEventOn(go, "Use", "Key"));
        // A count of one means the second component received Use/Key.
        Assert.Equal(laterAsked, logs[1].Seen.Count == 1);
    }

    [Fact]
    public void RelaysPassAClickOnToOtherObjectsAndTheArrivalToThePlayer()
    {
        EventLog lamp = null, relay = null;
        // The chain under test: the click on the spot is forwarded to Relay, whose
        // FireEventOnTarget (onEvent Any) sends Lit/On to Lamp. After the walk-up, FirePlayerEvent
        // turns Arrive with action Click into the player's Shrug animation.
        InterfaceTests.Enter(() =>
        {
            lamp = Scenes.Make<EventLog>("Lamp", null, Vector3.zero, null);
            relay = Scenes.Make<EventLog>("Relay", null, Vector3.zero, r =>
            {
                var fire = r.GetComponent<FireEventOnTarget>();
                fire.targetObject = lamp.gameObject;
                fire.onEvent = "Any";
                fire.eventToSend = "Lit";
                fire.actionToSend = "On";
            }, typeof(FireEventOnTarget));
            InterfaceTests.Spot(go =>
            {
                var forward = go.GetComponent<ForwardEventToTarget>();
                forward.onEvent = "Click";
                forward.target = relay.gameObject;
                var player = go.GetComponent<FirePlayerEvent>();
                player.onEvent = "Arrive";
                player.withAction = "Click";
                player.firedEventName = "Shrug";
            }, typeof(ForwardEventToTarget), typeof(FirePlayerEvent));
        });

        ClickWorld(SpotPosition);
        // The forwarded event keeps both its type and its action.
        Assert.Equal(new[] { "Click/Click" }, relay.Seen);
        Assert.Equal(new[] { "Lit/On" }, lamp.Seen);
        // Arrive only comes after the walk, so frames are polled for up to 10 seconds.
        Assert.True(Host.RunUntil(() => Player.Dropsy.manager.customAnimationName == "Shrug", 10));
    }

    [Fact]
    public void ADialoguePlaysItsPhrasesInOrderAClickSkipsAndTheEndFiresDialogueFinished()
    {
        Phrase hello = null, bye = null;
        // SetGameFlag listens for Dialogue Finished with the dialogue's name Greeting as action,
        // so Greeted is set only when this dialogue ends.
        InterfaceTests.Enter(() => InterfaceTests.Spot(go =>
        {
            hello = Scenes.Make<Phrase>("Hello", go.transform, new Vector3(0, 30, 0), null);
            bye = Scenes.Make<Phrase>("Bye", go.transform, new Vector3(0, 30, 0), null);
            var dialogue = go.GetComponent<Dialogue2>();
            dialogue.name = "Greeting";
            dialogue.onEvent = "Arrive";
            dialogue.phrases = new[] { hello, bye };
            var flag = go.GetComponent<SetGameFlag>();
            flag.onEvent = "Dialogue Finished";
            flag.withAction = "Greeting";
            flag.flagName = "Greeted";
            flag.on = true;
        }, typeof(Dialogue2), typeof(SetGameFlag)));

        ClickWorld(SpotPosition);
        // Arrive starts the dialogue and only the first phrase plays.
        Assert.True(Host.RunUntil(() => hello.IsPlaying, 10));
        Assert.False(bye.IsPlaying);
        Host.Run(0.5f);
        // After half a second of Hello, a click at screen centre (960, 540 of 1920x1080) skips to
        // the next phrase.
        Click(960, 540);
        Host.Run(0.1f);
        Assert.True(bye.IsPlaying);
        // Skipping into Bye does not count as the end, so the flag is still off.
        Assert.False(hello.IsPlaying || Flags.Get("Greeted"));
        // Idle is reached only after Bye has finished and Dialogue Finished has set Greeted.
        Assert.True(RunUntilIdle());
        Assert.False(bye.IsPlaying);
        Assert.True(Flags.Get("Greeted"));
    }

    [Fact]
    public void AnOldDialogueKeepsItsIconsAtItsObjectAndShrunkUntilPlayedEvenWithAnEmptyLoop()
    {
        // A loop with no cels checks the empty case. After one frame the icon loop must still be
        // scaled to zero.
        var loop = new SpriteLoop { cels = new Sprite[0] };
        GameObject speaker = Scenes.Make("Speaker", null, new Vector3(50, 60, 0), go =>
            go.GetComponent<Dialogue>().iconSprites = new[] { loop }, typeof(Dialogue));

        Host.Frame();
        // The DialoguePoint child must sit at the speaker's own position, (50, 60, 0).
        Assert.Equal(new Vector3(50, 60, 0), speaker.transform.FindChild("DialoguePoint").position);
        Assert.Equal(Vector3.zero, loop.transform.localScale);
    }

    [Fact]
    public void FindTakesTheNamedDialogueElseMakesOneFromAChildPhraseElseNull()
    {
        GameObject speaker = Scenes.Make("Speaker", null, Vector3.zero, go =>
        {
            Scenes.Make<Phrase>("Bye", go.transform, Vector3.zero, null);
            go.GetComponent<Dialogue2>().name = "Greeting";
        }, typeof(Dialogue2));

        // A dialogue whose name matches is found first.
        Assert.Same(speaker.GetComponent<Dialogue2>(), Dialogue2.Find("Greeting", speaker));
        // With no dialogue named Bye, Find builds one whose first phrase is the child Phrase
        // called Bye.
        Dialogue2 made = Dialogue2.Find("Bye", speaker);
        Assert.Equal("Bye", made.phrases[0].name);
        // A second lookup returns the dialogue made the first time rather than building another.
        Assert.Same(made, Dialogue2.Find("Bye", speaker));
        // Null when neither a dialogue nor a child phrase is named Hello.
        Assert.Null(Dialogue2.ScriptPlay("Hello", speaker));
    }

    [Fact]
    public void TheDefaultLineShowsUntilBanterPlaysAndBanterWaitsForItsFlag()
    {
        Phrase idle = null, joke = null;
        Scenes.Make("Clerk", null, Vector3.zero, go =>
        {
            idle = Scenes.Make<Phrase>("Idle Line", go.transform, Vector3.zero, null);
            joke = Scenes.Make<Phrase>("Joke", go.transform, Vector3.zero, null);
            go.GetComponent<DialogueDefault>().phrase = idle;
            var dialogue = go.GetComponent<Dialogue2>();
            dialogue.phrases = new[] { joke };
            var banter = go.GetComponent<DialogueRandomBanter>();
            banter.options = new[] { dialogue };
            banter.EnabledByFlag = "Chatty";
        }, typeof(Dialogue2), typeof(DialogueDefault), typeof(DialogueRandomBanter));

        // Two seconds with Chatty off: the default line plays in manual mode with its icon tag
        // shown, and the banter stays silent.
        Host.Run(2);
        Assert.True(idle.IsPlaying && idle.ManualPlay);
        Assert.True(idle.transform.FindChild("Icon Tag").GetComponent<SpriteRenderer>().enabled);
        Assert.False(joke.IsPlaying);
        Flags.Set("Chatty", true);
        // Once the flag is on, the banter must start within 1.2 seconds.
        Assert.True(Host.RunUntil(() => joke.IsPlaying, 1.2f));
        Host.Frame();
        // One frame later the default line has given way to the joke.
        Assert.False(idle.IsPlaying);
        // After the joke ends, the default line comes back within 4 seconds.
        Assert.True(Host.RunUntil(() => idle.IsPlaying, 4));
        Assert.False(joke.IsPlaying);
    }

    [Fact]
    public void AnimationTriggersPlayOnTheirEventOrOnceOnTheirFlagAndReportTheEnd()
    {
        AnimationController door = Scenes.Make<AnimationController>("Door", null, Vector3.zero,
            c => c.Library = Scenes.Strips(false, "Idle", "Open", "Wave"), typeof(SpriteRenderer));
        GameObject lever = Scenes.Make("Lever", null, Vector3.zero, go =>
        {
            var play = go.GetComponent<PlayAnimationOnTarget>();
            play.onEvent = "Pull";
            play.animationName = "Wave";
            play.target = door;
            var flag = go.GetComponent<SetGameFlag>();
            flag.onEvent = "Animation Finished";
            flag.withAction = "Wave";
            flag.flagName = "Waved";
            flag.on = true;
            var onFlag = go.GetComponent<GameFlagPlayAnimation>();
            onFlag.target = door.gameObject;
            onFlag.flagName = "Unlocked";
            onFlag.animationName = "Open";
        }, typeof(PlayAnimationOnTarget), typeof(SetGameFlag), typeof(GameFlagPlayAnimation));

        // Fired directly with no click, so PlayAnimationOnTarget starts Wave at once.
        Clickable.FireEventOn(lever, "Pull");
        Assert.Equal("Wave", door.Playing);
        // Waved turns on when Wave ends, because the flag's action is the animation's name. The
        // door then still reports Wave rather than being switched away.
        Assert.True(Host.RunUntil(() => Flags.Get("Waved"), 2));
        Assert.Equal("Wave", door.Playing);

        Flags.Set("Unlocked", true);
        Host.Frame();
        // GameFlagPlayAnimation reacts to Unlocked on the next frame.
        Assert.Equal("Open", door.Playing);
        door.Play("Idle");
        Host.Run(1);
        // Unlocked stays on, yet Open is not replayed after Idle, so the flag trigger plays only
        // once.
        Assert.Equal("Idle", door.Playing);
    }

    [Fact]
    public void SetGameFlagSetsOrClearsItsFlagOnTheMatchingEventOnly()
    {
        // Open starts on, so the second component, whose on is left unset, can be seen clearing
        // it.
        Flags.Set("Open", true);
        GameObject box = Scenes.Make("Box", null, Vector3.zero, go =>
        {
            SetGameFlag[] flags = go.GetComponents<SetGameFlag>();
            flags[0].onEvent = "SceneStart";
            flags[0].flagName = "Seen";
            flags[0].on = true;
            flags[1].onEvent = "Arrive";
            flags[1].withAction = "Click";
            flags[1].flagName = "Open";
        }, typeof(Clickable), typeof(SetGameFlag), typeof(SetGameFlag));

        // SceneStart arrives with the first frame, not when the component is made.
        Assert.False(Flags.Get("Seen"));
        Host.Frame();
        Assert.True(Flags.Get("Seen"));
        // Arrive with the action Hug matches neither component, leaves Open on and gives
        // Unhandled.
        Assert.Equal(EventResponse.Unhandled, Clickable.FireEventOn(box, "Arrive", "Hug"));
        Assert.True(Flags.Get("Open"));
        // The matching Arrive/Click clears Open and reports Handled.
        Assert.Equal(EventResponse.Handled, Clickable.FireEventOn(box, "Arrive", "Click"));
        Assert.False(Flags.Get("Open"));
    }

    [Fact]
    public void FlagsShowAndHideObjectsSpritesAndConditionalItems()
    {
        GameObject lamp = Scenes.Make("Lamp", null, Vector3.zero);
        Scenes.Make<FlagEnabler>("Enabler", null, Vector3.zero, e =>
        {
            e.target = lamp;
            e.FlagsMustBeOn = new[] { "Power" };
            e.FlagsMustBeOff = new[] { "Broken" };
        });
        SpriteRenderer glow = Scenes.Make<FlagHider>("Glow", null, Vector3.zero, h =>
        {
            h.FlagsMustBeOn = new[] { "Power" };
        }, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        GameObject key = Scenes.Make("Key", null, Vector3.zero, go =>
        {
            Scenes.Box(go, new Vector2(10, 10));
            Scenes.Make("Sprite", go.transform, Vector3.zero, typeof(SpriteRenderer));
            var item = go.GetComponent<ConditionalItem>();
            item.AppearCondition = "Power";
            item.DestroyCondition = "Taken";
        }, typeof(Clickable), typeof(ConditionalItem));
        SpriteRenderer keySprite = key.transform.FindChild("Sprite").GetComponent<SpriteRenderer>();

        // With Power off, lamp is inactive and glow's renderer is off even before the first frame.
        Assert.False(lamp.activeSelf || glow.enabled);
        Host.Frame();
        Assert.True(key.GetComponent<Clickable>().Disabled);
        // After a frame, the key's unmet appear condition disables its Clickable, its collider and
        // its child sprite.
        Assert.False(key.GetComponent<PolygonCollider2D>().enabled || keySprite.enabled);

        Flags.Set("Power", true);
        Host.Frame();
        // Power on meets both the enabler's and the hider's conditions and brings the key back.
        Assert.True(lamp.activeSelf && glow.enabled && keySprite.enabled);
        Assert.False(key.GetComponent<Clickable>().Disabled);

        Flags.Set("Broken", true);
        Flags.Set("Taken", true);
        Host.Frame();
        Assert.False(lamp.activeSelf);
        // Broken must be off for the enabler, so lamp goes off again. Taken meets the destroy
        // condition, and Unity's == reports the destroyed key as null.
        Assert.True(key == null);
    }

    [Fact]
    public void AFlagBlockerStopsTheWalkUpUntilItsFlagIsSet()
    {
        EventLog gate = null;
        // While GateOpen is unset, only SceneStart gets past the blocker. The Click that would
        // start the walk-up is blocked.
        InterfaceTests.Enter(() => gate = Scenes.Make<EventLog>("Gate", null, SpotPosition, go =>
        {
            Scenes.Box(go.gameObject, new Vector2(30, 40));
            var blocker = go.GetComponent<GameFlagBlocker>();
            blocker.gameCondition = "GateOpen";
            blocker.blockIfConditionNotMet = true;
            blocker.allowedEvents = new[] { "SceneStart" };
        }, typeof(Clickable), typeof(GameFlagBlocker), typeof(UseWalkToPoint)));

        ClickWorld(SpotPosition);
        Assert.True(RunUntilIdle());
        Assert.Equal(new[] { "SceneStart/" }, gate.Seen);
        // Only SceneStart was logged, and Dropsy never left the start point.
        Assert.Equal(Scenes.DropsyStart, Player.Dropsy.transform.position);

        Flags.Set("GateOpen", true);
        ClickWorld(SpotPosition);
        Assert.True(RunUntilIdle());
        Assert.Equal(new[] { "SceneStart/", "Click/Click", "Arrive/Click" }, gate.Seen);
        // With the flag set, Click and Arrive reach the log. Dropsy ends exactly at SpotPosition
        // here, unlike the plain spot in InterfaceTests, which stops 40 units below it.
        Assert.Equal(SpotPosition, Player.Dropsy.transform.position);
    }

    [Fact]
    public void ClockAndCompanionBlockersBlockByTimeOfDayAndCurrentCharacter()
    {
        // Loads a room so the players exist before Player.Current is changed below.
        InterfaceTests.Enter(null);
        GameObject door = Scenes.Make("Door", null, Vector3.zero, go =>
        {
            var clock = go.GetComponent<ClockBlocker>();
            clock.blockDuringNight = true;
            clock.blockedEvents = new[] { "Arrive" };
            var companion = go.GetComponent<CompanionBlocker>();
            companion.eughhIsBlocked = true;
            companion.allowedEvents = new[] { "SceneStart" };
        }, typeof(ClockBlocker), typeof(CompanionBlocker));

        Clock.TotalHours = 12;
        // At hour 12 nothing blocks Arrive.
        Assert.Equal(EventResponse.Unhandled, Clickable.FireEventOn(door, "Arrive", "Click"));
        Clock.TotalHours = 22;
        // At hour 22 the clock blocker blocks its listed Arrive event, while Click still passes.
        Assert.Equal(EventResponse.Blocked, Clickable.FireEventOn(door, "Arrive", "Click"));
        Assert.Equal(EventResponse.Unhandled, Clickable.FireEventOn(door, "Click", "Click"));
        Player.Current = Player.Eughh;
        // With Eughh current, the companion blocker blocks events outside allowedEvents.
        Assert.Equal(EventResponse.Blocked, Clickable.FireEventOn(door, "Click", "Eughh"));
        // SceneStart is allowed by the companion blocker and is not in the clock's list, so it
        // passes even at night with Eughh.
        Assert.Equal(EventResponse.Unhandled, Clickable.FireEventOn(door, "SceneStart"));
    }

    [Fact]
    public void ABlockedReactionWalksTheBlockedPlayerElsewhereToShrug()
    {
        EventLog shelf = null;
        InterfaceTests.Enter(() => shelf = Scenes.Make<EventLog>("Shelf", null, SpotPosition, go =>
        {
            Scenes.Box(go.gameObject, new Vector2(30, 40));
            var reaction = go.GetComponent<BlockedReaction>();
            // Dropsy is the blocked player, so his click plays Worried, walks him to Look Point
            // and ends with a shrug instead of reaching the shelf.
            reaction.BlockedPlayer = Players.Dropsy;
            reaction.WalkTo = Scenes.Make("Look Point", null, new Vector3(-60, 30, 0)).transform;
            reaction.AnimationToPlay = "Worried";
        }, typeof(Clickable), typeof(BlockedReaction), typeof(UseWalkToPoint)));

        ClickWorld(SpotPosition);
        Assert.True(Host.RunUntil(() => Player.Dropsy.manager.customAnimationName == "Worried", 10));
        Assert.True(Host.RunUntil(() => Player.Dropsy.manager.customAnimationName == "Shrug", 10));
        Assert.True(RunUntilIdle());
        Assert.Equal(new Vector3(-60, 30, 0), Player.Dropsy.transform.position);
        Assert.Equal(Directions.Down, Player.Dropsy.walker.direction);
        // Dropsy ends at the look point facing down, and the shelf saw nothing after SceneStart.
        Assert.Equal(new[] { "SceneStart/" }, shelf.Seen);
    }

    [Fact]
    public void EnableAndDisableTargetSwitchTheirTargetsOnTheMatchingEvent()
    {
        GameObject light = Scenes.Make("Light", null, Vector3.zero);
        // Light starts inactive and Dark active, so each switch shows.
        light.SetActive(false);
        GameObject dark = Scenes.Make("Dark", null, Vector3.zero);
        GameObject lever = Scenes.Make("Lever", null, Vector3.zero, go =>
        {
            var enable = go.GetComponent<EnableTarget>();
            enable.onEvent = "Arrive";
            enable.withAction = "Click";
            enable.target = light;
            var disable = go.GetComponent<DisableTarget>();
            disable.onEvent = "Any";
            disable.target = dark;
        }, typeof(EnableTarget), typeof(DisableTarget));

        // Pull/Hug matches only DisableTarget's Any, which turns Dark off and makes the result
        // Handled; Light stays off.
        Assert.Equal(EventResponse.Handled, Clickable.FireEventOn(lever, "Pull", "Hug"));
        Assert.False(light.activeSelf || dark.activeSelf);
        // Arrive/Click matches the EnableTarget.
        Clickable.FireEventOn(lever, "Arrive", "Click");
        Assert.True(light.activeSelf);
    }

    [Fact]
    public void RegionsOverlaysAndTheViewholeFollowWhereTheCurrentPlayerStands()
    {
        GameObject roof = null;
        SpriteRenderer overlay = null, hole = null;
        InterfaceTests.Enter(() =>
        {
            roof = Scenes.Make("Roof", null, Vector3.zero);
            // A 40x40 region around (-100, 40); while the current player stands in it, the objects
            // in Selection are active.
            var porch = Scenes.Make<RegionEnabler>("Porch", null, new Vector3(-100, 40, 0), r =>
            {
                Scenes.Box(r.gameObject, new Vector2(40, 40));
                r.Selection = new[] { roof };
            });
            hole = Scenes.Make("Viewhole", null, Vector3.zero, typeof(SpriteRenderer), typeof(Viewhole)).GetComponent<SpriteRenderer>();
            // The overlay is hidden while the player is inside one of its listed colliders.
            overlay = Scenes.Make<OverlayHider>("Overlay", null, Vector3.zero,
                o => o.colliders = new[] { porch.Collider }, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        });
        // At the room's start Dropsy is outside the porch, so roof and viewhole are off and the
        // overlay is shown.
        Assert.False(roof.activeSelf || hole.enabled);
        Assert.True(overlay.enabled);

        ClickWorld(new Vector3(-100, 40, 0));
        Assert.True(RunUntilIdle());
        // One more frame after idle runs the region behaviours at the final position.
        Host.Frame();
        Assert.True(roof.activeSelf && hole.enabled);
        Assert.False(overlay.enabled);
        // The viewhole follows the player's x and y, at z -600.
        Assert.Equal(new Vector3(-100, 40, -600), hole.transform.position);

        // A later hider whose colliders are elsewhere leaves the viewhole shown.
        Scenes.Make<OverlayHider>("Far Overlay", null, Vector3.zero, o => o.colliders = new[]
            { Scenes.Make<RegionEnabler>("Yard", null, new Vector3(200, 40, 0), r => Scenes.Box(r.gameObject, new Vector2(40, 40))).Collider },
            typeof(SpriteRenderer));
        Host.Frame();
        Assert.True(hole.enabled);

        // While no player is current, as during a scene change, the viewhole, hiders and walk
        // marker run their frame without faults.
        WalkDestination.Enabled = true;
        Player.Current = null;
        // FrameLog catches what the frame writes, and a stack-trace line naming one of these
        // classes would mean it threw.
        string log = FrameLog();
        Assert.DoesNotContain("at Viewhole", log);
        Assert.DoesNotContain("at OverlayHider", log);
        Assert.DoesNotContain("at WalkDestination", log);
    }
}
