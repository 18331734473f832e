/*
 * Defines EventLog, a recording event handler used throughout the tests, and the interface tests,
 * which drive the game only through simulated mouse input and frames. The helpers build on one
 * another. Enter loads a test room holding the built objects and waits for idle. Spot adds a
 * logged 30x40 hotspot. ClickOn maps an active object's position to screen pixels through the UI
 * or world mapping. ClickToolbar hovers the toolbar open before clicking one of its buttons. Tests
 * then check statics such as Settings, Flags, Inventory and Cursor, the windows, and files under
 * Save/ in GameTest's temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Records the events fired on its object and answers them with Response.
/// </summary>
public class EventLog : MonoBehaviour, IHandleEvents
{
    /// <summary>
    /// Each entry is type/action, such as Click/Pendant. An event with an empty or null action ends
    /// in a slash, as in SceneStart/.
    /// </summary>
    public List<string> Seen = new List<string>();
    /// <summary>
    /// Unhandled by default, so the log neither stops later behaviours nor changes the total
    /// result.
    /// </summary>
    public EventResponse Response = EventResponse.Unhandled;

    public EventResponse HandleEvent(string type, string action)
    {
        Seen.Add(type + "/" + action);
        return Response;
    }
}

/// <summary>
/// The interface as a player uses it: the toolbar, the cursor, the inventory, the options and file
/// windows, the closeup window and the hug tally.
/// </summary>
public class InterfaceTests : GameTest
{
    /// <summary>
    /// InteractionTests uses the same point, so both suites click the same hotspot.
    /// </summary>
    internal static readonly Vector3 SpotPosition = new Vector3(-100, 60, 0);

    /// <summary>
    /// Enters a room holding the objects build makes and runs until it is idle.
    /// </summary>
    internal static void Enter(Action build)
    {
        // Registers the room with build as its contents; the assert fails the test if entering
        // does not settle within 30 seconds.
        Scenes.Room("Test Room", build);
        Load("Test Room");
        Assert.True(RunUntilIdle());
    }

    /// <summary>
    /// A 30x40 hotspot at SpotPosition with an EventLog after the behaviours, set up by setup.
    /// </summary>
    internal static EventLog Spot(Action<GameObject> setup, params Type[] behaviours)
    {
        // EventLog goes last, after the listed behaviours, and its Unhandled answer records events
        // without stopping them.
        var types = new List<Type>(behaviours) { typeof(EventLog) };
        return Scenes.Hotspot("Spot", SpotPosition, new Vector2(30, 40), setup, types.ToArray()).GetComponent<EventLog>();
    }

    /// <summary>
    /// Clicks the active object of that name, in the interface (5000 units up) or in the room.
    /// </summary>
    internal static void ClickOn(string name)
    {
        Vector3 position = GameObject.Find(name).transform.position;
        // Interface objects sit about 5000 units up, so a y above 2500 selects the UI mapping.
        Vector2 screen = position.y > 2500 ? Scenes.UIToScreen(position) : Scenes.ToScreen(position);
        Click(screen.x, screen.y);
    }

    /// <summary>
    /// Hovers the toolbar open, then clicks its button of that name.
    /// </summary>
    internal static void ClickToolbar(string button)
    {
        // A point over the toolbar in interface space. The second of hovering lets it open before
        // ClickOn looks up the button, since GameObject.Find only finds active objects.
        Vector2 screen = Scenes.UIToScreen(new Vector3(0, 5086, 0));
        Input.SetMousePosition(screen.x, screen.y);
        Host.Run(1);
        ClickOn(button);
    }

    [Fact]
    public void SettingsStartAtDefaultsAndOptionTogglesAreSavedAndReadBack()
    {
        Settings.Music = false;
        Storage.LoadSettings();
        // The fresh folder holds no settings file, so LoadSettings brings back the defaults,
        // turning Music on again, and the file exists afterwards.
        Assert.True(Settings.Music && Settings.Sound && !Settings.Clownshoes);
        Assert.Equal(Settings.ScreenSizes.Full, Settings.ScreenSize);
        Assert.True(File.Exists("Save/settings.cfg"));

        Enter(null);
        ClickToolbar("BtnSettings");
        Assert.True(OptionsWindow.IsOpen);
        ClickOn("Toggle Music");
        ClickOn("Toggle Clownshoes");
        // The toggles show up as flags of the same names.
        Assert.False(Flags.Get("Music"));
        Assert.True(Flags.Get("Clownshoes"));

        Settings.SetDefaults();
        // Going back to defaults and reloading shows the toggles were written to the file.
        Storage.LoadSettings();
        Assert.False(Settings.Music);
        Assert.True(Settings.Clownshoes && Settings.Sound);
    }

    [Fact]
    public void AScreenSizeChosenInTheOptionsIsSavedAndTheSplashAppliesIt()
    {
        Enter(null);
        ClickToolbar("BtnSettings");
        ClickOn("Medscreen");
        // Choosing Medscreen writes Medium to the file at once.
        Assert.Contains("Medium", File.ReadAllText("Save/settings.cfg"));

        // The program starts again with that settings file.
        Host.Reset();
        // Reset and RegisterAll rebuild the world as at program start. ScreenSize is forced to
        // Full, so only the file can bring back Medium.
        Settings.ScreenSize = Settings.ScreenSizes.Full;
        Scenes.RegisterAll();
        var log = new StringWriter();
        TextWriter previous = Console.Out;
        // Console output is captured so the splash can be checked for exceptions.
        Console.SetOut(log);
        try
        {
            Host.LoadScene("Splash");
            Host.Run(0.55f);
        }
        finally
        {
            Console.SetOut(previous);
        }
        // Medium means a 1280x720 window, not full screen.
        Assert.True(Screen.width == 1280 && Screen.height == 720 && !Screen.fullScreen);
        Assert.Equal("logo-1", GameObject.Find("Splash").GetComponent<SpriteRenderer>().sprite.name);
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void RestartConfirmedInTheOptionsClearsTheGameAndLoadsTheSplash()
    {
        Enter(null);
        // State is set first so the restart can be seen clearing it.
        Flags.MetDad = true;
        Inventory.Add("Pendant", false);
        ClickToolbar("BtnSettings");
        ClickOn("Restart Game");
        // Restart acts only after Confirm.
        ClickOn("Confirm");

        Assert.Equal("Splash", Application.loadedLevelName);
        Assert.False(Flags.MetDad);
        Assert.Empty(Inventory.Contents);
        Assert.False(OptionsWindow.IsOpen);
        // None of these objects remains active once the splash is loaded.
        foreach (string name in new[] { "UI Camera", "Game Camera", "Composite Camera", "Stage" })
        {
            Assert.Null(GameObject.Find(name));
        }
    }

    [Fact]
    public void SaveStateWritesTheSlotAndLoadStatePutsTheGameBack()
    {
        Enter(null);
        Flags.MetDad = true;
        Strings.ChurchFloorCassette = "Cassette 2";
        Inventory.Add("Pendant", false);
        Clock.TotalHours = 30;
        Player.Dropsy.transform.position = new Vector3(-50, 30, 0);
        Storage.SaveState("game2");
        // A save writes a .sav file and a .png beside it under Save/.
        Assert.True(File.Exists("Save/game2.sav") && File.Exists("Save/game2.png"));

        // The values are changed before loading, so each restored value must come from the file.
        GameState.Clear();
        Inventory.Clear();
        Clock.TotalHours = 5;
        Storage.LoadState("game2");
        Assert.True(RunUntilIdle());

        Assert.True(Flags.MetDad);
        Assert.Equal("Cassette 2", Strings.ChurchFloorCassette);
        Assert.Equal(new List<string> { "Pendant" }, Inventory.Contents);
        Assert.Equal(30, Clock.TotalHours);
        Assert.Equal(new Vector3(-50, 30, 0), Player.Dropsy.transform.position);
        Assert.Same(Player.Dropsy, Player.Current);
        Assert.False(GameState.IsLoading);
        // Dropsy is current again, loading has finished, and ReadAtom gives null for a slot never
        // saved.
        Assert.Null(Storage.ReadAtom("game4.sav"));
    }

    [Fact]
    public void TheFileWindowSavesIntoTheChosenSlotAndLoadsItBack()
    {
        Enter(null);
        ClickToolbar("BtnSettings");
        ClickOn("File");
        Assert.True(FileWindow.IsOpen);
        ClickOn("File3");
        GameObject load = GameObject.Find("File Window").transform.FindChild("Load").gameObject;
        // Load is hidden while the chosen slot is empty.
        Assert.False(load.activeSelf);

        Flags.MetDad = true;
        ClickOn("Save");
        ClickOn("Confirm");
        Assert.True(File.Exists("Save/game3.sav"));
        // Saving also needs a Confirm; afterwards the slot has a file and Load is shown.
        Assert.True(load.activeSelf);

        Flags.MetDad = false;
        ClickToolbar("BtnSettings");
        ClickOn("File");
        ClickOn("File3");
        ClickOn("Load");
        ClickOn("Confirm");
        Assert.True(RunUntilIdle());
        Assert.True(Flags.MetDad);
    }

    [Fact]
    public void InventoryPagesHoldTwentyFourItemsWithCassettesLast()
    {
        Enter(null);
        Transform container = GameObject.Find("Item Container").transform;
        // (-1000, -1000, -100) is where the test expects an item to stay while it is not on the
        // page shown.
        Scenes.Make("Cassette 1", container, new Vector3(-1000, -1000, -100), typeof(InventoryItem));
        Inventory.Add("Cassette 1", false);
        // The cassette is added before these items, yet it sorts after them and so opens the
        // second page.
        foreach (string item in Scenes.ItemNames)
        {
            Inventory.Add(item, false);
        }
        Transform first = container.FindChild(Scenes.ItemNames[0]);
        Transform cassette = container.FindChild("Cassette 1");

        ClickToolbar("BtnInventory");
        Assert.True(RunUntilIdle());
        Assert.True(InventoryWindow.IsOpen);
        // (-80, 56, -1) is the first slot's position.
        Assert.Equal(new Vector3(-80, 56, -1), first.localPosition);
        Assert.Equal(new Vector3(-1000, -1000, -100), cassette.localPosition);

        ClickOn("Next Page Button");
        Assert.Equal(new Vector3(-80, 56, -1), cassette.localPosition);
        Assert.Equal(new Vector3(-1000, -1000, -100), first.localPosition);
        ClickOn("Next Page Button");
        // A second Next wraps back to the first page.
        Assert.Equal(new Vector3(-80, 56, -1), first.localPosition);
    }

    [Fact]
    public void AnEmptyInventoryShowsUnplacedTomePagesWithoutPageButtonsAndAnUnknownItemThrows()
    {
        Enter(null);
        Flags.DropsyHasTomePage2 = true;
        // Page 2 is held and not placed. Page 3 is held but placed, so only page 2 becomes an
        // item.
        Flags.DropsyHasTomePage3 = Flags.TomePage3Placed = true;
        InventoryWindow.Open();
        Assert.True(RunUntilIdle());

        Assert.Equal(new List<string> { "Tome Page 2" }, Inventory.Contents);
        Assert.Equal(new Vector3(-80, 56, -1), GameObject.Find("Tome Page 2").transform.localPosition);
        // A single item fits on one page, so no page button is made.
        Assert.Null(GameObject.Find("Next Page Button"));
        Inventory.Add("Nothing Like It", false);
        // An item name with no matching object makes Open throw.
        Assert.Throws<Exception>(() => InventoryWindow.Open());
    }

    [Fact]
    public void ArrivingAtAHotspotGrantsAndRemovesItemsWithThePickupZoom()
    {
        EventLog spot = null;
        Enter(() => spot = Spot(go =>
        {
            var grant = go.GetComponent<GrantInventoryItem>();
            grant.onEvent = "Arrive";
            grant.withAction = "Click";
            grant.ItemToGrant = "Cassette 3";
            var remove = go.GetComponent<RemoveInventoryItem>();
            remove.onEvent = "Any";
            remove.itemName = "Pendant";
        }, typeof(GrantInventoryItem), typeof(RemoveInventoryItem)));
        Scenes.Make<InventoryItem>("Cassette 3", GameObject.Find("Item Container").transform, Vector3.zero,
            i => i.LargeSprite = Scenes.Blank("tape large"));
        Inventory.Add("Pendant", false);
        Strings.ChurchFloorCassette = "Cassette 3";

        ClickWorld(SpotPosition);
        // RemoveInventoryItem's Any acts on the Click before the walk, so Pendant is gone at once.
        Assert.False(Inventory.Has("Pendant"));
        Assert.True(RunUntilIdle());

        Assert.Equal(new[] { "SceneStart/", "Click/Click", "Arrive/Click" }, spot.Seen);
        Assert.Equal(new List<string> { "Cassette 3" }, Inventory.Contents);
        // On arrival Cassette 3 is granted. ChurchFloorCassette named that cassette, so it is
        // emptied, and the pickup zoom shows the item's large sprite.
        Assert.Equal("", Strings.ChurchFloorCassette);
        Assert.Equal("tape large", GameObject.Find("Collect Item Animation").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void AnItemPickedFromTheInventoryIsUsedOnTheNextHotspotClicked()
    {
        EventLog spot = null;
        Enter(() => spot = Spot(null));
        Inventory.Add("Pendant", false);
        ClickToolbar("BtnInventory");
        Assert.True(RunUntilIdle());

        ClickOn("Pendant");
        // Picking an item makes it the cursor action and closes the inventory.
        Assert.Equal("Pendant", Cursor.CursorAction);
        Assert.False(InventoryWindow.IsOpen);
        Host.Frame();
        // The next frame shows the item in the item mitt.
        Assert.Equal("Pendant", GameObject.Find("Item Mitt").GetComponent<ItemMitt>().ItemController.Playing);
        ClickWorld(SpotPosition);
        Assert.True(RunUntilIdle());

        // Both events carry the item as their action. Afterwards the cursor is back to Click and
        // the item is still held.
        Assert.Equal(new[] { "SceneStart/", "Click/Pendant", "Arrive/Pendant" }, spot.Seen);
        Assert.Equal("Click", Cursor.CursorAction);
        Assert.True(Inventory.Has("Pendant"));
    }

    [Fact]
    public void TheCursorClicksHotspotsWalksOnTheGroundAndRightClickClearsTheActionAndMap()
    {
        EventLog spot = null;
        Enter(() => spot = Spot(null));
        ClickWorld(SpotPosition);
        Assert.Equal(new[] { "SceneStart/", "Click/Click" }, spot.Seen);
        Assert.True(RunUntilIdle());
        // Dropsy stops 40 units below SpotPosition.
        Assert.Equal(SpotPosition + new Vector3(0, -40, 0), Player.Dropsy.transform.position);

        ClickWorld(new Vector3(60, 40, 0));
        Assert.True(RunUntilIdle());
        Assert.Equal(new Vector3(60, 40, 0), Player.Dropsy.transform.position);
        // A click on open ground walks there, and the spot logs no new event.
        Assert.Equal(3, spot.Seen.Count);

        ClickToolbar("BtnMap");
        Assert.True(WorldMap.IsOpen);
        Cursor.CursorAction = "Pendant";
        Input.SetMouseButton(1, true);
        Host.Frame();
        // One right-button frame with an item in hand and the map open resets the cursor to Click
        // and closes the map.
        Assert.Equal("Click", Cursor.CursorAction);
        Assert.False(WorldMap.IsOpen);
    }

    [Fact]
    public void AClickOnAHotspotPopsItsIconThatSoonGoes()
    {
        Load(Scenes.FirstRoom);

        ClickWorld(Scenes.PottyPosition);

        GameObject popup = GameObject.Find("Action Icon Popup(Clone)");
        Assert.Equal("Hand", popup.GetComponent<AnimationController>().CurrentName);
        Host.Run(1.5f);
        Assert.Null(GameObject.Find("Action Icon Popup(Clone)"));
    }

    [Fact]
    public void ToolbarButtonsSwitchTheCharacterTheCameraFollows()
    {
        Eughh.IsAvailable = true;
        // CameraBinder gets a 640x180 box, and the assert below expects the camera to reach x -150
        // within it.
        Enter(() => Scenes.Box(GameObject.Find("CameraBinder"), new Vector2(640, 180)));
        // With shouldFollow off, Eughh is placed at x -150 for the camera to move toward.
        Player.Eughh.shouldFollow = false;
        Player.Eughh.transform.position = new Vector3(-150, 40, 0);

        ClickToolbar("BtnEughh");
        Assert.Same(Player.Eughh, Player.Current);
        Assert.Equal("Eughh", Cursor.CursorAction);
        Host.Run(3);
        // After three seconds the camera is centred on Eughh to within one unit.
        Assert.InRange(CameraSystem.gameCamera.transform.position.x, -150, -149);

        ClickToolbar("BtnDropsy");
        Assert.Same(Player.Dropsy, Player.Current);
        // Switching back to Dropsy also brings the cursor back to Click.
        Assert.Equal("Click", Cursor.CursorAction);
    }

    [Fact]
    public void HuggingInHugModePopsTheTallyOnceThenChecksHugAchievements()
    {
        Enter(() => Spot(go =>
        {
            var flag = go.GetComponent<SetGameFlag>();
            flag.onEvent = "Arrive";
            flag.withAction = "Hug";
            flag.flagName = "HuggedBassist";
            flag.on = true;
        }, typeof(SetGameFlag)));
        SpriteRenderer pop = GameObject.Find("Hugger").GetComponent<SpriteRenderer>();
        Flags.HuggedDrummer = Flags.HuggedVocalist = true;
        Hugger.ForceAdd(true);
        Host.Frame();
        // With two hug flags set and ForceAdd called but no hug clicked, the tally sprite stays
        // hidden after a frame.
        Assert.False(pop.enabled);

        ClickToolbar("BtnHug");
        Assert.Equal("Hug", Cursor.CursorAction);
        ClickWorld(SpotPosition);
        // Hugging the spot sets HuggedBassist and pops the tally.
        Assert.True(Host.RunUntil(() => pop.enabled, 10));
        Assert.True(Flags.HuggedBassist);
        Assert.False(Achievements.Get("ACH_HUGGALO"));
        Host.Run(3);
        Assert.False(pop.enabled);
        // The achievement is granted only after the tally has gone, within three seconds.
        Assert.True(Achievements.Get("ACH_HUGGALO"));
    }

    [Fact]
    public void ShowCloseupOpensItsChildInTheWindowAndAClickOutsideClosesIt()
    {
        EventLog spot = null;
        Enter(() => spot = Spot(go =>
        {
            go.GetComponent<ShowCloseup>().onEvent = "Arrive";
            // The closeup child starts inactive; ShowCloseup shows it on Arrive.
            Scenes.Make("Closeup", go.transform, Vector3.zero).SetActive(false);
        }, typeof(ShowCloseup)));
        GameObject closeup = spot.transform.FindChild("Closeup").gameObject;

        ClickWorld(SpotPosition);
        Assert.True(RunUntilIdle());
        Assert.True(CloseupWindow.IsOpen && closeup.activeSelf);
        // When shown, the closeup is moved onto the UI layer.
        Assert.Equal(LayerMask.NameToLayer("UI"), closeup.layer);

        ClickWorld(SpotPosition);
        Assert.False(CloseupWindow.IsOpen || closeup.activeSelf);
        // The second click closes the window and hides the child. Three logged events means that
        // click sent no new Click to the spot.
        Assert.Equal(3, spot.Seen.Count);
    }
}
