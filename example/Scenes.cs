using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Builds in code the scenes and prefabs the game loads by name, with just the objects its scripts
/// look up and blank placeholder art, and small helpers to build more.
/// The title camera and the room view both map the 1920x1080 screen to 320x180 units (6 pixels a
/// unit). Rooms are 320 units wide and 180 high, so the game camera stays at (0, 90): a world
/// point (x, y) in a room is the screen pixel ((x + 160) * 6, y * 6).
/// </summary>
public static class Scenes
{
    public const string Title = "Title";
    public const string Intro = "Video Intro";
    public const string FirstRoom = "BigTop Living Area";
    public const string Outside = "BigTop Outside";

    /// <summary>
    /// Where the first room's hotspots and its exit stand (the centre of their boxes).
    /// </summary>
    public static readonly Vector3 DropsyStart = new Vector3(0, 40, 0);
    public static readonly Vector3 PottyPosition = new Vector3(-120, 60, 0);
    public static readonly Vector3 BedPosition = new Vector3(-40, 110, 0);
    public static readonly Vector3 ExitPosition = new Vector3(140, 60, 0);

    /// <summary>
    /// A screen point on the title's Play button, with or without the Restart button shown.
    /// </summary>
    public static readonly Vector2 PlayButtonScreen = new Vector2(888, 240);

    /// <summary>
    /// The custom animations every character has (besides Idle, Walk and Talk); add names before a
    /// room is built to give the characters more.
    /// </summary>
    public static readonly List<string> PlayerAnimations = new List<string>
    {
        "Give", "Shrug", "No", "Scared", "Stunned", "Wake Up", "Hug", "Hug Refuse", "Hug Stumble",
        "Hug Success Low", "Hug Success Side", "Crouch", "Dance", "Potty Start", "Potty End",
        "ReachInPants", "Sad Sigh", "Show Drawing", "Sit Down", "Train Birdy", "Train Eughh",
        "Train Final", "Train Mousy", "Vampire", "Worried", "Bark", "Dig", "Pee", "Sniff", "Help"
    };

    /// <summary>
    /// The items the inventory window holds an object for; add names before the interface is built.
    /// </summary>
    public static readonly List<string> ItemNames = new List<string>
    {
        "Birthday Drawing", "Business Card", "Crystals", "Flower with Soil", "Live Fish", "Mine Crank 1",
        "Mine Crank 2", "Mine Crank Broken", "Miracle Cake", "Pearl Necklace", "Pendant", "Picture Half 1",
        "Picture Half 2", "Rare Album", "Retro Game 1", "Sandwich", "Shutter Key", "Snack Cakes",
        "Tome Page 1", "Tome Page 2", "Tome Page 3", "Tome Page 4", "Tome Page 5", "Tome Page 6"
    };

    static readonly string[] Markers = { "Megacircus Marker", "Mom Marker", "Shaman Marker", "Birdy's Mom Marker" };

    /// <summary>
    /// Registers every scene, prefab and asset below with the host.
    /// </summary>
    public static void RegisterAll()
    {
        Host.RegisterScene("Splash", BuildSplash);
        Host.RegisterScene(Title, BuildTitle);
        Host.RegisterScene(Intro, BuildIntro);
        Host.RegisterScene("Interface", BuildInterface);
        Host.RegisterScene("World Map", BuildWorldMap);
        Room(FirstRoom, BuildFirstRoom);
        Room(Outside, () => Exit("Exit to " + FirstRoom, FirstRoom, new Vector3(-140, 60, 0), new Vector2(40, 80),
            new Vector3(20, -20, 0), new Vector3(-30, -20, 0), true));

        Host.RegisterPrefab("Prefabs/System/Walk Destination", () =>
            Make("Walk Destination", null, Vector3.zero, typeof(SpriteRenderer), typeof(WalkDestination)));
        Host.RegisterPrefab("Prefabs/System/Skybox", () => Make("Skybox", null, Vector3.zero, go =>
        {
            Make("Sky", go.transform, Vector3.zero, typeof(SpriteRenderer));
            Make("Clouds", go.transform, Vector3.zero, typeof(SpriteRenderer));
            Make("Silhouette", go.transform, Vector3.zero, typeof(SpriteRenderer), typeof(Parallax));
        }));
        Host.RegisterPrefab("Prefabs/System/Audio", BuildAudio);
        Host.RegisterPrefab("Prefabs/System/Action Icon Popup", () => Make("Action Icon Popup", null, Vector3.zero,
            go => go.GetComponent<AnimationController>().Library = Strips(true, "Cross", "Hand", "Exit", "Hug"),
            typeof(SpriteRenderer), typeof(AnimationController), typeof(ActionIconPopup)));

        // The file window's digits 0-9, then the two separators.
        for (int i = 0; i < 12; i++)
        {
            Host.RegisterAsset("Graphics/Interface/File System/num-8pt/num-8pt_" + i, Blank("num-8pt_" + i));
        }
    }

    /// <summary>
    /// Makes an object as a scene load does: inactive, under parent at the local position, with the
    /// components (and what they require), then activated, so Awake runs with the fields set. An
    /// AnimationController gets a placeholder library of one looping "Idle" strip.
    /// </summary>
    public static GameObject Make(string name, Transform parent, Vector3 position, params Type[] components)
    {
        return Make(name, parent, position, null, components);
    }

    /// <summary>
    /// Make, with setup run on the inactive object after its components are added: set fields and
    /// build children there (they wake with it).
    /// </summary>
    public static GameObject Make(string name, Transform parent, Vector3 position, Action<GameObject> setup, params Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.parent = parent;
        go.transform.localPosition = position;
        foreach (Type type in components)
        {
            go.AddComponent(type);
        }
        foreach (AnimationController controller in go.GetComponents<AnimationController>())
        {
            if (controller.Library.Length == 0) controller.Library = Strips(true, "Idle");
        }
        if (setup != null)
        {
            setup(go);
        }
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// Make with one component of type T (plus the other components), set up through it.
    /// </summary>
    public static T Make<T>(string name, Transform parent, Vector3 position, Action<T> setup, params Type[] components) where T : Component
    {
        GameObject go = Make(name, parent, position, g =>
        {
            if (setup != null)
            {
                setup(g.GetComponent<T>());
            }
        }, components.Concat(new[] { typeof(T) }).ToArray());
        return go.GetComponent<T>();
    }

    /// <summary>
    /// A box collider of the size centred on the object.
    /// </summary>
    public static PolygonCollider2D Box(GameObject go, Vector2 size)
    {
        var box = go.GetComponent<PolygonCollider2D>() ?? go.AddComponent<PolygonCollider2D>();
        float x = size.x / 2, y = size.y / 2;
        box.points = new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) };
        return box;
    }

    /// <summary>
    /// A room hotspot: a box of the size, Clickable (Hand), UseWalkToPoint and the behaviours, with
    /// a "WalkToPoint" child 20 units below its box.
    /// </summary>
    public static GameObject Hotspot(string name, Vector3 position, Vector2 size, params Type[] behaviours)
    {
        return Hotspot(name, position, size, null, behaviours);
    }

    /// <summary>
    /// Hotspot, with setup run before it wakes (e.g. to move its "WalkToPoint" or set fields).
    /// </summary>
    public static GameObject Hotspot(string name, Vector3 position, Vector2 size, Action<GameObject> setup, params Type[] behaviours)
    {
        return Make(name, null, position, go =>
        {
            Box(go, size);
            go.GetComponent<Clickable>().cursorHoverAnimation = CursorHovers.Hand;
            Make("WalkToPoint", go.transform, new Vector3(0, -size.y / 2 - 20, 0));
            if (setup != null)
            {
                setup(go);
            }
        }, new[] { typeof(Clickable), typeof(UseWalkToPoint) }.Concat(behaviours).ToArray());
    }

    /// <summary>
    /// A scene exit for Dropsy to toScene: a box, Clickable (Exit) and SceneBridge, with
    /// "WalkToPoint" and "WalkOffPoint" children at the local offsets.
    /// </summary>
    public static GameObject Exit(string name, string toScene, Vector3 position, Vector2 size, Vector3 walkTo, Vector3 walkOff, bool defaultEntry)
    {
        return Make(name, null, position, go =>
        {
            Box(go, size);
            go.GetComponent<Clickable>().cursorHoverAnimation = CursorHovers.Exit;
            var bridge = go.GetComponent<SceneBridge>();
            bridge.toScene = toScene;
            bridge.isDefaultEntryPoint = defaultEntry;
            Make("WalkToPoint", go.transform, walkTo);
            Make("WalkOffPoint", go.transform, walkOff);
        }, typeof(Clickable), typeof(SceneBridge));
    }

    /// <summary>
    /// Registers a room: BuildRoom, then extra for its own objects.
    /// </summary>
    public static void Room(string scene, Action extra)
    {
        Host.RegisterScene(scene, () => BuildRoom(extra));
    }

    /// <summary>
    /// Builds a room's common objects: "Stage", the four characters ("Dropsy" at DropsyStart, the
    /// others beside him), "Room" with RoomProperties and Tracks, a 320x180 "CameraBinder" from
    /// (-160, 0), then extra.
    /// </summary>
    public static void BuildRoom(Action extra)
    {
        Make("Stage", null, Vector3.zero);
        Character<Dropsy>("Dropsy", DropsyStart);
        Character<Eughh>("Eughh", DropsyStart + new Vector3(-24, 0, 0));
        Character<Birdy>("Birdy", DropsyStart + new Vector3(24, 0, 0));
        Character<Mousy>("Mousy", DropsyStart + new Vector3(12, -6, 0));
        Make("Room", null, Vector3.zero,
            go => go.GetComponent<Tracks>().Music = new[] { Resources.Load<AudioClip>("Audio/Music/home") },
            typeof(Tracks), typeof(RoomProperties));
        Make("CameraBinder", null, new Vector3(0, 90, 10), go => Box(go, new Vector2(320, 180)), typeof(CameraBinder));
        if (extra != null)
        {
            extra();
        }
    }

    /// <summary>
    /// A character of type T: walker, navigation agent (60 units a second), animation manager
    /// (eight directions), audio source, and a "Body" child with its sprite and animations.
    /// </summary>
    public static T Character<T>(string name, Vector3 position) where T : Player
    {
        GameObject go = Make(name, null, position, g =>
        {
            g.GetComponent<PolyNavAgent>().maxSpeed = 60;
            g.GetComponent<AnimationManager>().animationDirections = AnimationManager.DirectionalAnimationType.Octodirectional;
            var library = new List<AnimationStrip>();
            foreach (string move in new[] { "Idle", "Walk", "Talk" })
            {
                library.AddRange(Strips(true, move, move + " Up", move + " Down", move + " Side"));
            }
            library.AddRange(Strips(false, PlayerAnimations.ToArray()));
            Make("Body", g.transform, Vector3.zero,
                body => body.GetComponent<AnimationController>().Library = library.ToArray(),
                typeof(SpriteRenderer), typeof(AnimationController));
        }, typeof(PolyNavAgent), typeof(Walker), typeof(AnimationManager), typeof(AudioSource), typeof(T));
        return go.GetComponent<T>();
    }

    /// <summary>
    /// Placeholder strips of one blank cel: looping ones show it for 1/6 second and repeat forever,
    /// the others show it for one second and end.
    /// </summary>
    public static AnimationStrip[] Strips(bool loop, params string[] names)
    {
        return names.Select(n => new AnimationStrip
        {
            Name = n,
            FramesPerSecond = loop ? 6 : 1,
            MaxLoops = loop ? -1 : 0,
            Cels = new[] { Blank(n) }
        }).ToArray();
    }

    /// <summary>
    /// A blank placeholder sprite.
    /// </summary>
    public static Sprite Blank(string name)
    {
        return new Sprite { name = name };
    }

    /// <summary>
    /// The screen pixel that the cursor maps to the world point, through the game camera (the
    /// origin where there is none).
    /// </summary>
    public static Vector2 ToScreen(Vector3 world)
    {
        Vector3 camera = CameraSystem.gameCamera != null ? CameraSystem.gameCamera.transform.position : Vector3.zero;
        return UIToScreen(new Vector3(world.x - camera.x, world.y - camera.y + 5000, 0));
    }

    /// <summary>
    /// The screen pixel that the cursor maps to the interface point (UI space lies 5000 units up).
    /// </summary>
    public static Vector2 UIToScreen(Vector3 ui)
    {
        float pixels = Screen.height / 180f;
        return new Vector2(((float)Math.Floor(ui.x) + Screen.width / pixels / 2 + 0.5f) * pixels,
            ((float)Math.Floor(ui.y - 5000) + 90 + 0.5f) * pixels);
    }

    /// <summary>
    /// One line: the scene, the current player, where it stands and what it plays, whether a scripted
    /// sequence holds control, the flags set, the inventory.
    /// </summary>
    public static string State()
    {
        Player current = Player.Current;
        string who = current == null ? "none" : current.name + " at " + Format(current.transform.position) +
            " playing " + current.controller.Playing + (Director.BlockControl ? " (scripted)" : "");
        IEnumerable<string> flags = GameState.Flags.Where(f => f.Value).Select(f => f.Key).OrderBy(k => k, StringComparer.Ordinal);
        return "scene: " + Application.loadedLevelName + " | current: " + who + " | flags: " + string.Join(", ", flags) +
            " | inventory: " + string.Join(", ", Inventory.Contents);
    }

    static string Format(Vector3 v)
    {
        return string.Format(CultureInfo.InvariantCulture, "({0:0.#}, {1:0.#})", v.x, v.y);
    }

    static void BuildSplash()
    {
        Object.Instantiate(Resources.Load("Prefabs/System/Audio")).name = "Audio";
        SpriteRenderer black = Make("Black", null, new Vector3(0, 0, -1), typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        Make<SplashScreen>("Splash", null, Vector3.zero, s =>
        {
            s.black = black;
            s.Ixvozo = Blank("logo-1");
            s.ADrateNix = Blank("logo-2");
            s.AlnoTra = Blank("logo-3");
        }, typeof(SpriteRenderer));
    }

    static void BuildTitle()
    {
        Make("Camera", null, new Vector3(0, 0, -10), typeof(Camera));
        Make("Logo", null, new Vector3(0, 40, 0), go =>
        {
            var logo = go.GetComponent<AnimationController>();
            logo.Library = Strips(true, "Idle").Concat(Strips(false, "Disappear")).ToArray();
        }, typeof(SpriteRenderer), typeof(AnimationController));
        // Without an autosave Restart hides and the row shifts 24 left; PlayButtonScreen hits Play
        // either way.
        Make("Buttons", null, new Vector3(0, -50, 0), go =>
        {
            string[] names = { "Play", "Restart", "Quit" };
            for (int i = 0; i < names.Length; i++)
            {
                Make(names[i], go.transform, new Vector3(48 * i, 0, 0), b => Box(b, new Vector2(48, 16)),
                    typeof(SpriteRenderer), typeof(PolygonCollider2D), typeof(ClickSprite));
            }
        });
        Make("Clicker", null, new Vector3(0, -50, 0), typeof(SpriteRenderer));
        Make("Cursor", null, Vector3.zero, typeof(SpriteRenderer));
        Make("Title Screen", null, Vector3.zero, typeof(TitleScreen));
    }

    static void BuildIntro()
    {
        Make<AutoVideo>("Video", null, Vector3.zero, v =>
        {
            v.filename = "intro";
            v.JumpToSceneOnFinish = FirstRoom;
        }, typeof(SpriteRenderer), typeof(AudioSource));
    }

    static void BuildFirstRoom()
    {
        Hotspot("Potty", PottyPosition, new Vector2(30, 40), go =>
            go.transform.FindChild("WalkToPoint").localPosition = new Vector3(25, -25, 0), typeof(BehaviourPotty));
        Hotspot("Bed", BedPosition, new Vector2(50, 30), go =>
        {
            Make("Wakeup Spot", go.transform, new Vector3(0, -20, 0));
            Make("Companion Spot", go.transform, new Vector3(30, -40, 0));
        }, typeof(Bed));
        Exit("Exit to " + Outside, Outside, ExitPosition, new Vector2(40, 80), new Vector3(-20, -20, 0), new Vector3(30, -20, 0), false);
    }

    static GameObject BuildAudio()
    {
        return Make("Audio", null, Vector3.zero, go =>
        {
            AudioSource[] sources = { go.AddComponent<AudioSource>(), go.AddComponent<AudioSource>(), go.AddComponent<AudioSource>(), go.AddComponent<AudioSource>() };
            var music = go.AddComponent<MusicPlayer>();
            music.musicSource = sources[0];
            music.ambience1Source = sources[1];
            music.ambience2Source = sources[2];
            go.AddComponent<SoundPlayer>().source = sources[3];
        });
    }

    /// <summary>
    /// The interface: "Game Camera" (CameraSystem), "Composite Camera", and "UI Camera" at (0, 5000)
    /// holding the toolbar, clock, item mitt, cursor and windows; all kept across scene loads. The
    /// toolbar opens while the cursor is above screen y 996; its buttons BtnDropsy, BtnEughh, BtnBirdy,
    /// BtnMousy, BtnHug, BtnInventory, BtnMap, BtnSettings then stand at UI (-140 + 25 i, 5086).
    /// </summary>
    static void BuildInterface()
    {
        Make("Game Camera", null, new Vector3(0, 90, -500), typeof(Camera), typeof(CameraSystem));
        Make("Composite Camera", null, Vector3.zero, typeof(Camera), typeof(Perpetuate));
        Make("UI Camera", null, new Vector3(0, 5000, 0), ui =>
        {
            Transform t = ui.transform;
            Make("Toolbar", t, new Vector3(0, 104, 0), toolbar =>
            {
                string[] actions = { "Dropsy", "Eughh", "Birdy", "Mousy", "Hug", "Inventory", "Map", "Settings" };
                for (int i = 0; i < actions.Length; i++)
                {
                    Button("Btn" + actions[i], toolbar.transform, new Vector3(-140 + 25 * i, -4, 0), new Vector2(20, 16), toolbar, "Click", actions[i]);
                }
            }, typeof(Toolbar));
            Make("Clock", t, new Vector3(132, 88, 0), typeof(SpriteRenderer), typeof(Clock));
            Make<ItemMitt>("Item Mitt", t, new Vector3(140, -104, 0), m =>
            {
                m.ItemController = m.GetComponent<AnimationController>();
                m.ItemController.Library = Strips(true, ItemNames.ToArray());
            }, typeof(SpriteRenderer), typeof(AnimationController));
            Make("Cursor", t, Vector3.zero, cursor =>
                Make("Sprite", cursor.transform, Vector3.zero,
                    s => s.GetComponent<AnimationController>().Library = Strips(true, "Cross", "Hand", "Arrow", "Exit", "Hug"),
                    typeof(SpriteRenderer), typeof(AnimationController)), typeof(Cursor));
            GameObject toolbarObject = t.FindChild("Toolbar").gameObject;
            Button("Close Map", t, new Vector3(140, 70, -60), new Vector2(20, 16), toolbarObject, "Click", "Close Map");
            BuildInventoryWindow(t);
            BuildOptionsWindow(t);
            BuildFileWindow(t);
            Make("Closeup Window", t, new Vector3(0, -1000, 100), typeof(SpriteRenderer), typeof(CloseupWindow));
            Make("Sleep Clock Window", t, new Vector3(0, -1000, 0), w =>
            {
                string[] times = { "Dawn", "Day", "Dusk", "Night" };
                for (int i = 0; i < times.Length; i++)
                {
                    Button(times[i], w.transform, new Vector3(-45 + 30 * i, 0, 0), new Vector2(24, 24), w, "Sleep", times[i]);
                }
            }, typeof(SleepClockWindow));
            Make("Large Item View", t, new Vector3(0, -44, -10), typeof(SpriteRenderer), typeof(LargeItemView));
            Make("Collect Item Animation", t, new Vector3(0, -2000, 0), typeof(SpriteRenderer), typeof(CollectItemAnimation));
            Make<ScreenFader>("Screen Fader", t, Vector3.zero, f =>
            {
                f.spriteRenderer = f.GetComponent<SpriteRenderer>();
                f.black = Blank("black");
                f.white = Blank("white");
            }, typeof(SpriteRenderer));
            Make("Hugger", t, new Vector3(0, 40, -20), typeof(SpriteRenderer), typeof(Hugger));
            Make("Eughh Mark", t, new Vector3(0, 40, -20), typeof(SpriteRenderer), typeof(EughhMark));
        }, typeof(Camera), typeof(Perpetuate));
    }

    /// <summary>
    /// A button with a box, sending targetEvent and targetAction to the target's handlers.
    /// </summary>
    static GameObject Button(string name, Transform parent, Vector3 position, Vector2 size, GameObject target, string targetEvent, string targetAction)
    {
        return Make(name, parent, position, go =>
        {
            Box(go, size);
            var button = go.GetComponent<Button>();
            button.cursorHoverAnimation = CursorHovers.Hand;
            button.targetObject = target;
            button.targetEvent = targetEvent;
            button.targetAction = targetAction;
            button.normalSprite = Blank(name);
            button.hoverSprite = Blank(name + " hover");
            button.clickSprite = Blank(name + " click");
            button.disabledSprite = Blank(name + " disabled");
        }, typeof(SpriteRenderer), typeof(Button));
    }

    static void BuildInventoryWindow(Transform ui)
    {
        Make("Inventory Window", ui, new Vector3(-640, 0, 0), w =>
        {
            Make("Item Container", w.transform, Vector3.zero, container =>
            {
                foreach (string item in ItemNames)
                {
                    Make<InventoryItem>(item, container.transform, new Vector3(-1000, -1000, -100), i =>
                    {
                        Box(i.gameObject, new Vector2(24, 24));
                        i.CursorSprite = Blank(item + " small");
                        i.LargeSprite = Blank(item + " large");
                    }, typeof(SpriteRenderer));
                }
            });
            Make("Suspenders Overlay", w.transform, new Vector3(0, 0, -2), typeof(SpriteRenderer), typeof(AnimationController));
            Button("Prev Page Button", w.transform, new Vector3(-120, 0, 0), new Vector2(16, 16), w, "Prev", "");
            Button("Next Page Button", w.transform, new Vector3(120, 0, 0), new Vector2(16, 16), w, "Next", "");
            Button("Close Button", w.transform, new Vector3(120, 70, 0), new Vector2(16, 16), w, "Close", "");
        }, typeof(InventoryWindow));
    }

    static void BuildOptionsWindow(Transform ui)
    {
        Make("Options Window", ui, new Vector3(0, -1000, 100), w =>
        {
            Make("Hovers", w.transform, Vector3.zero);
            string[] events = { "File", "Quit Game", "Restart Game", "Toggle Sound", "Toggle Music", "Toggle Clownshoes", "Toggle Hovers",
                "Smallscreen", "Medscreen", "Fullscreen" };
            for (int i = 0; i < events.Length; i++)
            {
                Button(events[i], w.transform, new Vector3(-135 + 30 * i, 0, 0), new Vector2(24, 24), w, events[i], "");
            }
            var options = w.GetComponent<OptionsWindow>();
            options.confirmWindow = Make("Options Confirm", w.transform, new Vector3(0, 0, -10), confirm =>
            {
                options.quitIcon = Make("Quit Icon", confirm.transform, new Vector3(0, 20, 0), typeof(SpriteRenderer));
                options.restartIcon = Make("Restart Icon", confirm.transform, new Vector3(0, 20, 0), typeof(SpriteRenderer));
                Button("Confirm", confirm.transform, new Vector3(-20, -20, 0), new Vector2(24, 16), w, "Confirm", "");
                Button("Cancel", confirm.transform, new Vector3(20, -20, 0), new Vector2(24, 16), w, "Cancel", "");
            });
        }, typeof(OptionsWindow));
    }

    static void BuildFileWindow(Transform ui)
    {
        Make("File Window", ui, new Vector3(0, -1000, 100), w =>
        {
            var file = w.GetComponent<FileWindow>();
            file.fileButtons = new SpriteRenderer[6];
            file.fileSprites = new Sprite[6];
            file.filePushedSprites = new Sprite[6];
            for (int i = 0; i < 6; i++)
            {
                file.fileButtons[i] = Button("File" + (i + 1), w.transform, new Vector3(-100 + 40 * i, 40, 0), new Vector2(32, 18), w, "File" + (i + 1), "")
                    .GetComponent<SpriteRenderer>();
                file.fileSprites[i] = Blank("file" + (i + 1));
                file.filePushedSprites[i] = Blank("file" + (i + 1) + " pushed");
                Make("Timestamp" + i, w.transform, new Vector3(-100 + 40 * i, 28, -1), typeof(Timestamp));
            }
            Make("Screenshot", w.transform, new Vector3(0, -10, 0), typeof(SpriteRenderer));
            Button("Save", w.transform, new Vector3(-40, -60, 0), new Vector2(32, 16), w, "Save", "");
            Button("Load", w.transform, new Vector3(40, -60, 0), new Vector2(32, 16), w, "Load", "");
            Button("Fart", w.transform, new Vector3(0, -60, 0), new Vector2(32, 16), w, "Fart", "");
            Make("Confirm Window", w.transform, new Vector3(0, 0, -10), confirm =>
            {
                Make("Save Icon", confirm.transform, new Vector3(0, 20, 0), typeof(SpriteRenderer));
                Make("Load Icon", confirm.transform, new Vector3(0, 20, 0), typeof(SpriteRenderer));
                Button("Confirm", confirm.transform, new Vector3(-20, -20, 0), new Vector2(24, 16), w, "Confirm", "");
                Button("Cancel", confirm.transform, new Vector3(20, -20, 0), new Vector2(24, 16), w, "Cancel", "");
            });
        }, typeof(FileWindow));
    }

    /// <summary>
    /// The world map: root "World Map" (kept across loads) with a map point for each room and the
    /// markers the scripts show.
    /// </summary>
    static void BuildWorldMap()
    {
        Make("World Map", null, new Vector3(0, 5000, -50), map =>
        {
            foreach (string scene in new[] { FirstRoom, Outside })
            {
                Make<MapPoint>(scene, map.transform, new Vector3(scene == FirstRoom ? -40 : 40, 0, 0), p =>
                {
                    Box(p.gameObject, new Vector2(12, 12));
                    p.SceneName = scene;
                    p.ShownOnMap = true;
                    p.CarTravel = true;
                }, typeof(SpriteRenderer));
            }
            foreach (string marker in Markers)
            {
                Make(marker, map.transform, new Vector3(0, 20, -1), typeof(SpriteRenderer));
            }
        }, typeof(SpriteRenderer), typeof(Perpetuate));
    }
}
