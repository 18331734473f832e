/*
 * Exercises the game's core rules through a simulated host. Each test drives Host frames, scene
 * loads and input, then checks the state left by the Atom save format, GameState flags, the
 * Director script queue, the Clock, the Util helpers and scene components. Static state such as
 * Flags, Strings, Clock and Settings is set directly before the code under test runs, so each
 * assertion reads what the components made of it. Pump and TimeWhen tie simulated time to results:
 * Pump advances one frame and then one Director step, and TimeWhen runs frames until a condition
 * holds and reports the clock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CoreRulesTests : GameTest
{
    /// <summary>
    /// Covers each value kind the parser handles here: a bool, an int, a float, a bracketed list
    /// with one item per line, and a bracketed dictionary whose entries are tab-indented name:value
    /// pairs. AsString must rebuild this exact text, newlines and tab included, for the round-trip
    /// assertion below to pass.
    /// </summary>
    const string SaveText = "Music:yes\nTime:42\nSpeed:1.5\nInventory:\n[\nBanana\nCassette 1\n]\nFlags:\n[\n\tHuggedCop:true\n]";

    [Fact]
    public void AtomTextParsesConvertsAndWritesBack()
    {
        // The parsed atom is indexed by name and cast to plain types. An absent name yields null
        // rather than throwing, and Has looks inside a list's items.
        var atom = Atom.Parse(SaveText);

        Assert.True((bool)atom["Music"]);
        Assert.Equal(42, (int)atom["Time"]);
        Assert.Equal(1.5f, (float)atom["Speed"]);
        Assert.Equal(new List<string> { "Banana", "Cassette 1" }, (List<string>)atom["Inventory"]);
        Assert.True(((Dictionary<string, bool>)atom["Flags"])["HuggedCop"]);
        Assert.True(atom["Inventory"].Has("Banana"));
        Assert.Null(atom["Missing"]);
        Assert.Equal(SaveText, atom.AsString());

        // A list on the last line, with no newline after it, belongs to the name before it.
        var flags = (Dictionary<string, Atom>)Atom.Parse("Flags:\n[HuggedCop:true]")["Flags"];
        Assert.True((bool)flags["HuggedCop"]);
        // An empty list writes as an empty string, and an Atom made with no value converts to
        // false.
        Assert.Equal("", new Atom(new List<Atom>()).AsString());
        Assert.False((bool)new Atom());
    }

    [Fact]
    public void AtomHoldingAVectorConvertsBackToIt()
    {
        // Vectors survive a wrap-and-cast. A named Vector2 writes as the name, a colon, then its
        // components separated by a space.
        Assert.Equal(new Vector3(1, 2, 3), (Vector3)new Atom(new Vector3(1, 2, 3)));
        Assert.Equal(new Vector2(4, 5), (Vector2)new Atom(new Vector2(4, 5)));
        Assert.Equal("At:4 5", new Atom(new List<Atom> { new Atom("At", new Vector2(4, 5)) }).AsString());
    }

    [Fact]
    public void HasAnswersFalseOnASaveAtom()
    {
        // A save-shaped atom is a list of named atoms. Has answers false for a name not among its
        // entries and true for one that is.
        var save = new Atom(new List<Atom>
        {
            new Atom("Time", 7),
            new Atom("Flags", new Dictionary<string, bool> { { "HuggedCop", true } })
        });

        Assert.False(save.Has("ClownSteps"));
        Assert.True(save.Has("Flags"));
    }

    [Fact]
    public void GameStateKeepsStoryStateByName()
    {
        // Story state can be reached both through named properties and through string lookups, and
        // the two views must agree. An unknown flag reads false, and an unset string reads empty.
        Flags.HuggedCop = true;
        Flags.Set("Map Farm Main", true);
        Strings.ClownCarScene = "Farm Main";

        Assert.True(Flags.Get("HuggedCop") && Flags.Get("Map Farm Main"));
        Assert.False(Flags.Get("Map Nowhere"));
        Assert.Equal("Farm Main", GameState.GetString("ClownCarScene"));
        Assert.Equal("", Strings.SleepScene);

        // A load replaces the dictionaries wholesale.
        GameState.Flags = new Dictionary<string, bool> { { "PoliceChase", true } };
        // After the replacement the properties read from the new dictionary, so a flag set before
        // the load reads false again.
        Assert.True(Flags.PoliceChase);
        Assert.False(Flags.HuggedCop);

        // Clear removes flags entirely rather than setting them false, and resets strings to
        // empty.
        GameState.Clear();
        Assert.False(Flags.PoliceChase || GameState.FlagExists("PoliceChase"));
        Assert.Equal("", Strings.ClownCarScene);
    }

    [Fact]
    public void AchievementsAreGrantedByTheirConditions()
    {
        // Sets the conditions for three achievements, including ten Marked Hydrant flags numbered
        // 0 to 9 for ACH_PISSUP. The two false checks show that CheckAchievements grants only
        // achievements whose conditions hold.
        Flags.MousyRescued = true;
        Flags.HuggedCop = true;
        Flags.DropsyHasPlacedDrawing = true;
        for (int i = 0; i < 10; i++) Flags.Set("Marked Hydrant " + i, true);

        Achievements.CheckAchievements();

        Assert.True(Achievements.Get("ACH_STORY2"));
        Assert.True(Achievements.Get("ACH_GOODSAMARICLOWN"));
        Assert.True(Achievements.Get("ACH_PISSUP"));
        Assert.False(Achievements.Get("ACH_STORY1"));
        Assert.False(Achievements.Get("ACH_STORY9"));
    }

    [Fact]
    public void DirectorRunsOneItemPerUpdateAndWaitsAddUp()
    {
        var log = new List<string>();
        // The queue mixes numbers and events: each number is a wait in seconds before the event
        // after it. BlockControl stays true while anything is queued.
        Director.Enqueue(null, 0.5, ScriptEvent.Do(() => log.Add("a")), 1,
            ScriptEvent.Do(() => log.Add("b")), ScriptEvent.Do(() => log.Add("c")));
        Assert.True(Director.BlockControl);
        Assert.Empty(log);

        // Trace: after pumps of 0.3 and 0.3 seconds, a has still not run. The third pump brings
        // the total to 0.7, and a runs. Only one item is handled per Update call, so the queue
        // needs several pumps even when enough time has passed.
        Pump(0.3f);
        Pump(0.3f);
        Assert.Empty(log);
        Pump(0.1f);
        Assert.Equal(new[] { "a" }, log);

        // The one-second wait: 0.6 plus 0.3 gives 0.9, short of 1, so b has not run. b appears
        // after two more pumps. c needs one pump after that, because even with no wait before it,
        // c still takes its own Update.
        Pump(0.6f);
        Pump(0.3f);
        Assert.Equal(new[] { "a" }, log);
        Pump(0.2f);
        Pump(0.1f);
        Assert.Equal(new[] { "a", "b" }, log);
        Pump(0.1f);
        Assert.Equal(new[] { "a", "b", "c" }, log);
        // With the queue drained, control is handed back.
        Assert.False(Director.BlockControl);

        bool go = false;
        int runs = 0;
        // A chained event: wait until go is true, run start once, repeat the body until runs
        // reaches 2, then run Finally once.
        Director.Enqueue(ScriptEvent.WaitFor(() => go).ThenDo(() => log.Add("start"))
            .ThenRepeat(() => runs++).Until(() => runs == 2).Finally(() => log.Add("end")));
        // While go is false, the chain stays on WaitFor and the repeat body never runs.
        Pump(0.1f);
        Assert.Equal(0, runs);
        go = true;
        // Two pumps after go flips are enough. The log shows start and end once each, and the body
        // has run exactly twice.
        Pump(0.1f);
        Pump(0.1f);
        Assert.Equal(new[] { "a", "b", "c", "start", "end" }, log);
        Assert.Equal(2, runs);

        // Cancel drops the queued items, including one stuck on a wait that never ends, and
        // releases BlockControl.
        Director.Enqueue(ScriptEvent.WaitFor(() => false), ScriptEvent.Do(() => log.Add("never")));
        Director.Cancel();
        Pump(0.1f);
        Assert.False(Director.BlockControl);
        Assert.DoesNotContain("never", log);
    }

    /// <summary>
    /// Advances the host by one frame of the given length and then steps the Director once. The
    /// frame comes first, so each Director step follows the time that frame added.
    /// </summary>
    static void Pump(float seconds)
    {
        Host.Frame(seconds);
        Director.Update();
    }

    /// <summary>
    /// Angles run clockwise from Up, as 270 reading Left below shows. With eight directions, 40
    /// rounds to UpRight at 45 and 300 to UpLeft at 315. With four, 40 rounds to Up, 200 to Down at
    /// 180 and 260 to Left at 270. 350 wraps round to Up.
    /// </summary>
    [Theory]
    [InlineData(0f, true, Directions.Up)]
    [InlineData(40f, true, Directions.UpRight)]
    [InlineData(40f, false, Directions.Up)]
    [InlineData(350f, true, Directions.Up)]
    [InlineData(200f, false, Directions.Down)]
    [InlineData(300f, true, Directions.UpLeft)]
    [InlineData(260f, false, Directions.Left)]
    public void DirectionFromAngleTakesTheNearestDirection(float angle, bool eight, Directions expected)
    {
        Assert.Equal(expected, Util.DirectionFromAngle(angle, eight));
    }

    [Fact]
    public void UtilAnglesEasingAndVectorStrings()
    {
        // Directions.None maps to 180, the same angle Down takes in the table above. AngleDistance
        // takes the short way round: 350 to 10 is 20, not 340.
        Assert.Equal(270f, Util.AngleFromDirection(Directions.Left));
        Assert.Equal(180f, Util.AngleFromDirection(Directions.None));
        Assert.Equal(20f, Util.AngleDistance(350, 10));

        // Each easing maps progress 0.5 over a range of 10. Linear gives 5. In gives 1.25, which
        // equals 10 × 0.5³. Out mirrors it as 10 − 1.25 = 8.75. Ends meets Linear at the midpoint,
        // and EaseEnds at progress 1 reaches the full 10.
        Assert.Equal(5f, Util.Ease(Util.EasingType.Linear, 0.5f, 10));
        Assert.Equal(1.25f, Util.Ease(Util.EasingType.In, 0.5f, 10));
        Assert.Equal(8.75f, Util.Ease(Util.EasingType.Out, 0.5f, 10));
        Assert.Equal(5f, Util.Ease(Util.EasingType.Ends, 0.5f, 10));
        Assert.Equal(10f, Util.EaseEnds(1, 10));

        // Vector strings round-trip exactly, and missing trailing components read as zero: "3 4"
        // gives z 0, and "7" gives y 0.
        var v = new Vector3(1.5f, -2f, 0.25f);
        Assert.Equal(v, Util.Vector3FromString(Util.StringFromVector3(v)));
        Assert.Equal(new Vector3(3, 4, 0), Util.Vector3FromString("3 4"));
        Assert.Equal(new Vector2(7, 0), Util.Vector2FromString("7"));
    }

    [Fact]
    public void SplashShowsTheLogosOnScheduleThenLoadsTheTitle()
    {
        // The splash runs on its own schedule once the scene loads. Each check waits for the next
        // change and requires the moment it happened, read from Time.time, to fall in a narrow
        // window: logo-1 near 0.5, logo-2 near 2.2, logo-3 near 4.9, the black cover near 7.5 and
        // the Title scene near 9.5.
        Host.LoadScene("Splash");
        var splash = GameObject.Find("Splash").GetComponent<SpriteRenderer>();
        var black = GameObject.Find("Black").GetComponent<SpriteRenderer>();

        Assert.InRange(TimeWhen(() => splash.sprite != null && splash.sprite.name == "logo-1"), 0.5f, 0.6f);
        Assert.False(black.enabled);
        Assert.InRange(TimeWhen(() => splash.sprite.name == "logo-2"), 2.15f, 2.3f);
        Assert.InRange(TimeWhen(() => splash.sprite.name == "logo-3"), 4.8f, 4.95f);
        Assert.InRange(TimeWhen(() => black.enabled), 7.4f, 7.55f);
        Assert.InRange(TimeWhen(() => Application.loadedLevelName == "Title"), 9.4f, 9.6f);
    }

    /// <summary>
    /// Runs frames until the condition holds, failing the test if it does not hold within the limit
    /// of 12, and returns the simulated clock at that moment.
    /// </summary>
    static float TimeWhen(Func<bool> done)
    {
        Assert.True(Host.RunUntil(done, 12));
        return Time.time;
    }

    [Fact]
    public void AnimationPlaysItsStripLoopsThenCallsBackOnce()
    {
        // Wave plays at ten frames a second, loops back to cel 1 rather than cel 0, and allows one
        // loop. Sampled every 0.1, the sprites run 1 and 2, then 1 and 2 again for the loop, then
        // the last cel holds. The first sample already shows cel 1 because a full frame interval
        // has passed, and the finish callback fires just once.
        var wave = new AnimationStrip { Name = "Wave", FramesPerSecond = 10, LoopToFrame = 1, MaxLoops = 1,
            Cels = new[] { Scenes.Blank("0"), Scenes.Blank("1"), Scenes.Blank("2") } };
        // A strip with no cels, used to check that playing it logs an error naming the strip and
        // the object, without throwing.
        var empty = new AnimationStrip { Name = "Empty", Cels = new Sprite[0] };
        var anim = Scenes.Make<AnimationController>("Sign", null, Vector3.zero,
            a => a.Library = Scenes.Strips(true, "Idle").Concat(new[] { wave, empty }).ToArray(), typeof(SpriteRenderer));
        // The controller starts on Idle from its library before anything is played.
        Assert.Equal("Idle", anim.Playing);

        int finished = 0;
        anim.Play("Wave", () => finished++);
        var shown = new List<string>();
        for (int i = 0; i < 6; i++)
        {
            Host.Frame(0.1f);
            shown.Add(anim.spriteRenderer.sprite.name);
        }
        Assert.Equal(new[] { "1", "2", "1", "2", "2", "2" }, shown);
        Assert.Equal(1, finished);
        Assert.True(anim.HasFinished());

        // An unknown name throws, and the message names it.
        Assert.Contains("no animation named 'Missing'", Assert.Throws<Exception>(() => anim.Play("Missing")).Message);
        anim.Play("Empty");
        Assert.Contains("'Empty' on object named 'Sign' has no cels", FrameLog());
    }

    [Fact]
    public void EnteringARoomAdvancesTheClockOnlyWhenTheStoryAllows()
    {
        // Entering FirstRoom at the start leaves the clock at hour 0. With DadGoneToWork and
        // DropsyHasDirtySock set, entering Outside moves it to hour 1, and the Clock sprite shows
        // clock1.
        Load(Scenes.FirstRoom);
        Assert.Equal(0, Clock.TotalHours);

        Flags.DadGoneToWork = true;
        Flags.DropsyHasDirtySock = true;
        Load(Scenes.Outside);
        Assert.Equal(1, Clock.TotalHours);
        Assert.Equal("clock1", GameObject.Find("Clock").GetComponent<SpriteRenderer>().sprite.name);

        // Neither PauseTime nor PoliceChase lets the hour advance: the clock still reads 1 after
        // both room changes.
        Clock.PauseTime = true;
        Load(Scenes.FirstRoom);
        Clock.PauseTime = false;
        Flags.PoliceChase = true;
        Load(Scenes.Outside);
        Assert.Equal(1, Clock.TotalHours);
    }

    /// <summary>
    /// Hours map to a time of day: up to 3 is Night, 4 to 6 Dawn, 7 to 17 Day, 18 to 20 Dusk and 21
    /// onwards Night again. The count runs past a day, so 60 reads as hour 12 of a later day, which
    /// is Day.
    /// </summary>
    [Theory]
    [InlineData(3, TimeOfDay.Night)]
    [InlineData(4, TimeOfDay.Dawn)]
    [InlineData(6, TimeOfDay.Dawn)]
    [InlineData(7, TimeOfDay.Day)]
    [InlineData(17, TimeOfDay.Day)]
    [InlineData(18, TimeOfDay.Dusk)]
    [InlineData(20, TimeOfDay.Dusk)]
    [InlineData(21, TimeOfDay.Night)]
    [InlineData(48 + 12, TimeOfDay.Day)]
    public void TimeOfDayFollowsTheHour(int hours, TimeOfDay expected)
    {
        Clock.TotalHours = hours;
        Assert.Equal(expected, Clock.CurrentTime);
    }

    [Fact]
    public void SkippingStopsAtTheNearestHourOfThatTime()
    {
        // From hour 22, skipping forward to Day lands on 31, the first Day hour of the next day.
        // Skipping back to Dusk from 31 lands on 20, the latest Dusk hour before it. From hour 2
        // there is no earlier Dusk, and the clock stops at 0.
        Clock.TotalHours = 22;
        Clock.SkipForwardTo(TimeOfDay.Day);
        Assert.Equal(24 + 7, Clock.TotalHours);
        Clock.SkipBackwardTo(TimeOfDay.Dusk);
        Assert.Equal(20, Clock.TotalHours);
        Clock.TotalHours = 2;
        Clock.SkipBackwardTo(TimeOfDay.Dusk);
        Assert.Equal(0, Clock.TotalHours);
    }

    [Fact]
    public void TintFollowsTheTimeOfDayUntilAFlagTintTakesOver()
    {
        // At hour 22, DayNightTint applies its night colour. Once the named flag is set,
        // GameFlagTint takes over with its own colour and disables DayNightTint. Moving the clock
        // to noon afterwards therefore no longer changes the tint.
        Clock.TotalHours = 22;
        var night = new Color(0.2f, 0.2f, 0.5f, 1);
        var marked = new Color(1, 0.9f, 0.1f, 1);
        var tree = Scenes.Make("Tree", null, Vector3.zero, go =>
        {
            go.GetComponent<DayNightTint>().nightColor = night;
            go.GetComponent<GameFlagTint>().flag = "Marked Hydrant Tree";
            go.GetComponent<GameFlagTint>().color = marked;
        }, typeof(SpriteRenderer), typeof(DayNightTint), typeof(GameFlagTint));
        var sprite = tree.GetComponent<SpriteRenderer>();

        Host.Frame();
        Assert.Equal(night, sprite.color);

        Flags.Set("Marked Hydrant Tree", true);
        Host.Frame();
        Clock.TotalHours = 12;
        Host.Frame();
        Assert.Equal(marked, sprite.color);
        Assert.False(tree.GetComponent<DayNightTint>().enabled);
    }

    [Fact]
    public void RoomMusicFollowsTheTimeOfDayAndTheStoryOverrides()
    {
        // Registers a room whose setup gives Tracks a day and a night ambience clip. At hour 22
        // the night clip, crickets, plays, with home as the music.
        Scenes.Room("Plains Obelisks", () =>
        {
            var tracks = GameObject.Find("Room").GetComponent<Tracks>();
            tracks.Ambience1Day = new[] { Resources.Load<AudioClip>("Audio/Ambience/birds") };
            tracks.Ambience1Night = new[] { Resources.Load<AudioClip>("Audio/Ambience/crickets") };
        });
        Clock.TotalHours = 22;
        Load("Plains Obelisks");
        var music = GameObject.Find("Audio").GetComponent<MusicPlayer>();
        Assert.True(Host.RunUntil(() => music.ambience1Source.isPlaying, 2));
        Assert.Equal("crickets", music.ambience1Source.clip.name);
        Assert.Equal("home", music.musicSource.clip.name);

        // OpeningNight overrides FirstRoom's music with the distant track.
        Flags.OpeningNight = true;
        Load(Scenes.FirstRoom);
        Assert.True(Host.RunUntil(() => music.musicSource.clip.name == "SnackCakeComplex-distant", 2));

        // During PoliceChase the room's music list is empty, and within half a second of loading
        // nothing is playing.
        Flags.PoliceChase = true;
        Load("Plains Obelisks");
        Assert.Empty(Tracks.current.Music);
        Host.Run(0.5f);
        Assert.False(music.musicSource.isPlaying);
    }

    [Fact]
    public void SoundsPlayOnlyWhenSoundIsOn()
    {
        Load(Scenes.FirstRoom);
        Host.Run(1.5f);
        AudioSource source = SoundPlayer.inst.source;

        // With Sound off the call leaves the source silent; once Sound is turned on, the same call
        // starts it.
        Settings.Sound = false;
        Dropsy.SoundSad();
        Assert.False(source.isPlaying);

        Settings.Sound = true;
        Dropsy.SoundSad();
        Assert.True(source.isPlaying);
    }

    [Fact]
    public void ScreenFadesOutAndInAtItsPace()
    {
        // The fader is hidden once the room has settled. A scripted fade-out shows it, with alpha
        // partway up at 0.4 and fully at 1 by 0.9. FadesToWhite swaps its sprite at once, and
        // FadeIn hides it again within 0.9.
        Load(Scenes.FirstRoom);
        Assert.True(RunUntilIdle());
        var fader = GameObject.Find("Screen Fader").GetComponent<SpriteRenderer>();
        Assert.False(fader.enabled);

        Director.Enqueue(ScreenFader.ScriptFadeOut());
        Host.Run(0.4f);
        Assert.True(fader.enabled);
        Assert.InRange(fader.material.color.a, 0.3f, 0.7f);
        Host.Run(0.5f);
        Assert.Equal(1f, fader.material.color.a);

        ScreenFader.FadesToWhite = true;
        Assert.Equal("white", fader.sprite.name);
        ScreenFader.FadeIn();
        Host.Run(0.9f);
        Assert.False(fader.enabled);
    }

    [Fact]
    public void ScreenFuzzShowsOnlyInPlainsObelisksDuringTheChase()
    {
        // Both rooms are registered empty, so only the fuzz logic runs. The two TV effects are
        // enabled while PoliceChase is set in Plains Obelisks, with static at 0.05 and radial
        // distortion at -0.1 for FuzzerIntensity 1. Leaving for Plains South turns both off.
        Host.RegisterScene("Plains Obelisks", () => { });
        Host.RegisterScene("Plains South", () => { });
        Host.LoadScene("Plains Obelisks");
        var fx = Scenes.Make<RenderSettings>("Render Settings", null, Vector3.zero, r =>
        {
            r.tvScreen = r.GetComponent<OLDTVScreen>();
            r.tvTube = r.GetComponent<OLDTVTube>();
        }, typeof(OLDTVScreen), typeof(OLDTVTube));
        RenderSettings.FuzzerIntensity = 1;

        Host.Frame();
        Assert.False(fx.tvScreen.enabled || fx.tvTube.enabled);

        Flags.PoliceChase = true;
        Host.Frame();
        Assert.True(fx.tvScreen.enabled && fx.tvTube.enabled);
        Assert.Equal(0.05f, fx.tvScreen.staticMagnetude);
        Assert.Equal(-0.1f, fx.tvTube.radialDistortion);

        Host.LoadScene("Plains South");
        Host.Frame();
        Assert.False(fx.tvScreen.enabled || fx.tvTube.enabled);
    }

    [Fact]
    public void DepthFollowsHeightAndHiddenRenderersStayHidden()
    {
        // ZSort sets depth from height: at y 200 the z comes out as 0.2. DisableRenderer keeps the
        // sprite hidden after a frame.
        var sign = Scenes.Make("Sign", null, new Vector3(10, 200, 0), typeof(SpriteRenderer), typeof(ZSort), typeof(DisableRenderer));

        Host.Frame();

        Assert.Equal(0.2f, sign.transform.position.z, 5);
        Assert.False(sign.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void ClickSpriteShowsHoverAndPressOnlyUnderTheCursor()
    {
        Load(Scenes.FirstRoom);
        // Two signs at the same height, 200 apart. The mouse is placed over Under only, with the
        // point converted from UI to screen coordinates. Hover shows on the first frame, and
        // pressing the left button swaps to pressed while Other keeps its normal sprite. The
        // button is released at the end so the input state does not carry over.
        ClickSprite under = Sign("Under", new Vector3(-100, 5020, 0));
        ClickSprite other = Sign("Other", new Vector3(100, 5020, 0));
        Vector2 screen = Scenes.UIToScreen(new Vector3(-100, 5020, 0));

        Input.SetMousePosition(screen.x, screen.y);
        Host.Frame();
        Assert.Equal("Under hovered", under.renderer.sprite.name);

        Input.SetMouseButton(0, true);
        Host.Frame();
        Assert.Equal("Under pressed", under.renderer.sprite.name);
        Assert.Equal("Other normal", other.renderer.sprite.name);
        Input.SetMouseButton(0, false);
    }

    /// <summary>
    /// Builds a clickable sign with a 30 by 20 box and three sprites named after the sign and the
    /// state, so assertions read the state from the sprite name.
    /// </summary>
    static ClickSprite Sign(string name, Vector3 position)
    {
        return Scenes.Make<ClickSprite>(name, null, position, c =>
        {
            Scenes.Box(c.gameObject, new Vector2(30, 20));
            c.normal = Scenes.Blank(name + " normal");
            c.hovered = Scenes.Blank(name + " hovered");
            c.pressed = Scenes.Blank(name + " pressed");
        }, typeof(SpriteRenderer));
    }

    [Fact]
    public void FileWindowShowsEachSlotsOwnDate()
    {
        Load(Scenes.FirstRoom);
        // Writes two save files holding only a Date entry. game1 shows in slot 0 and auto in slot
        // 5, while slot 1, which has no file, shows no digits.
        Directory.CreateDirectory("Save");
        File.WriteAllText("Save/game1.sav", "Date:" + new DateTime(2016, 3, 27, 14, 5, 0));
        File.WriteAllText("Save/auto.sav", "Date:" + new DateTime(2016, 11, 9, 21, 48, 0));

        FileWindow.Open();

        Assert.Equal("27031405", Shown(0));
        Assert.Equal("09112148", Shown(5));
        Assert.Equal("", Shown(1));
    }

    /// <summary>
    /// Reads a slot's timestamp by visiting only the digit children at positions 0, 1, 3, 4, 5, 6,
    /// 8 and 9. Each enabled sprite contributes its name after the last underscore, and disabled
    /// digits add nothing, so an empty slot yields an empty string.
    /// </summary>
    static string Shown(int slot)
    {
        Transform stamp = GameObject.Find("Timestamp" + slot).transform;
        string digits = "";
        foreach (int i in new[] { 0, 1, 3, 4, 5, 6, 8, 9 })
        {
            var digit = stamp.FindChild(i.ToString()).GetComponent<SpriteRenderer>();
            if (digit.enabled) digits += digit.sprite.name.Substring(digit.sprite.name.LastIndexOf('_') + 1);
        }
        return digits;
    }

    [Fact]
    public void LookAtFacesThePoint()
    {
        Load(Scenes.FirstRoom);
        // Starting faced Up, the walker looks at a point 50 units to the right and has turned to
        // Right within two seconds.
        Walker walker = Player.Dropsy.walker;
        walker.SetDirection(Directions.Up);

        walker.LookAt(walker.transform.position + new Vector3(50, 0, 0));
        Host.Run(2f);

        Assert.Equal(Directions.Right, walker.direction);
    }

    [Fact]
    public void AtomGivesZeroForAMissingVector()
    {
        // Indexing a missing name and casting to either vector type yields the zero vector rather
        // than throwing.
        var atom = Atom.Parse("Rooms:[attic, cellar]");

        Assert.Equal(Vector2.zero, (Vector2)atom["nope"]);
        Assert.Equal(Vector3.zero, (Vector3)atom["nope"]);
    }

    [Fact]
    public void AtomWrittenWithANestedListReadsBackTheSame()
    {
        // A list nested in a list, once written by AsString, must parse back to the same items,
        // found by indexing Map and then Rooms.
        var written = Atom.Parse("Map:[Rooms:[attic, cellar]]").AsString();

        Assert.Equal(new List<string> { "attic", "cellar" }, (List<string>)Atom.Parse(written)["Map"]["Rooms"]);
    }

    [Fact]
    public void AGrantedItemWithNoObjectStillCountsForAchievements()
    {
        Load(Scenes.FirstRoom);
        // Twenty-four items plus one added with no object make 25, and the unlisted one must still
        // count towards ACH_TIGHTPANTS.
        for (int i = 0; i < 24; i++) Inventory.Add("Thing " + i, false);

        Inventory.Add("Unlisted Thing");

        Assert.True(Achievements.Get("ACH_TIGHTPANTS"));
    }
}
