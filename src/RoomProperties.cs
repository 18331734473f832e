/*
 * Sets up each room as it loads and drives per-frame systems. Awake records itself as the static
 * instance and loads the interface scenes if they are absent. It increments the clock's hour
 * unless the room or a game load prevents it, then shifts the current scene name into the previous
 * one and switches to any requested player. Start begins music, marks the room on the map and
 * places the characters at the car or bridge matching the scene they came from. Update pumps
 * Director and Timeout and keeps buddies disabled in rooms that ask for it.
 */
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class RoomProperties : MonoBehaviour
{
    public bool dontAdvanceTime;
    public bool noInventory;
	public bool noMap;
    public bool noSwitchingBuddies;
    public bool noBuddiesFollowing;
    public bool noHug;
    public bool noClock;
    public bool noUsingCar;
	public string SkyboxSilhouette = "generic";
    public static RoomProperties inst;

	public static string PreviousSceneName { get; set; }
    public static string CurrentSceneName { get; set; }
	public static string DesiredPlayer { get; set; }

	void Awake()
	{
        inst = this;
        CreateUI();

        if (!dontAdvanceTime && !GameState.IsLoading)
        {
            Clock.IncrementHour();
        }

        Skybox.SetSilhouette(SkyboxSilhouette);
        CreateWalkDestination();

        // This must happen before Start, whose placement reads PreviousSceneName to find the entry
        // bridge.
        PreviousSceneName = CurrentSceneName;
        CurrentSceneName = Application.loadedLevelName;

        if (!string.IsNullOrEmpty(DesiredPlayer))
        {
            // Any name other than Eughh, Birdy or Mousy selects Dropsy, and the request is cleared
            // after one use.
            Player player = DesiredPlayer == "Eughh" ? Player.Eughh :
                DesiredPlayer == "Birdy" ? Player.Birdy :
                DesiredPlayer == "Mousy" ? Player.Mousy :
                /* else */               Player.Dropsy;
            Player.Current = player;
            DesiredPlayer = string.Empty;
        }
    }

    void Start()
    {
		DebugHelper.started = true;
        CameraSystem.ActiveInCutscene = true;
        MusicPlayer.PlayRoomTracks();
		Flags.Set("Map " + Application.loadedLevelName, true);
		Achievements.CheckClownographer();

        PlaceAtBridge();
    }

	void Update()
	{
        if (noBuddiesFollowing)
        {
            if(Player.Eughh != null) Player.Eughh.Enabled = false;
            if (Player.Mousy != null) Player.Mousy.Enabled = false;
            if (Player.Birdy != null) Player.Birdy.Enabled = false;
        }

		Director.Update();

		Skybox.SetSilhouette(SkyboxSilhouette);

		Timeout.Update();
    }

	void CreateWalkDestination()
	{
		if (GameObject.Find("Walk Destination") == null)
		{
			Object.Instantiate(Resources.Load("Prefabs/System/Walk Destination") as GameObject);
		}
	}

    private void PlaceAtBridge()
    {
        if (SceneBridge.BlockPlacement || GameState.IsLoading) return;
        // A null previous scene, as when no room has loaded yet, becomes an empty string before
        // lower-casing.
        string sceneName = (PreviousSceneName ?? string.Empty).ToLower();

        var car = FindObjectOfType<ClownCar>();
        if (SceneBridge.BridgePointToUse == "Car" && car != null)
        {
            PlaceAtCar(car.walkToPoint);
        }
        else
        {
            var bridges = FindObjectsOfType<SceneBridge>();
            // For example, coming from a scene named Farm Main, the chosen bridge is one whose
            // toScene lower-cases to "farm main" and whose bridgePoint equals BridgePointToUse.
            // Without such a bridge, the first default entry point is used, and with neither the
            // players stay where they are.
            var targetBridge = bridges.FirstOrDefault(b =>
                b.toScene.ToLower() == sceneName &&
                b.bridgePoint == SceneBridge.BridgePointToUse);
            if (targetBridge == null)
            {
                targetBridge = bridges.FirstOrDefault(b => b.isDefaultEntryPoint);
            }
            if (targetBridge != null)
            {
                targetBridge.PlacePlayersHere();
            }
        }
        CameraSystem.Follow(Player.Current.transform, true);
    }

    void PlaceAtCar(Vector3 carpoint)
    {
        Player.Dropsy.transform.position = carpoint;
        Player.Dropsy.walker.SetDirection(Directions.Down);
        Player.Dropsy.walker.Stop();

        // Dropsy is always moved to the car, while each buddy is moved only when available.
        if(Eughh.IsAvailable)
        { 
            Player.Eughh.transform.position = carpoint;
            Player.Eughh.walker.Stop();
        }

        if (Mousy.IsAvailable)
        { 
            Player.Mousy.walker.Stop();
            Player.Mousy.transform.position = carpoint;
        }

        if (Birdy.IsAvailable)
        { 
            Player.Birdy.transform.position = carpoint;
            Player.Birdy.walker.Stop();
        }

        CameraSystem.Follow(Player.Dropsy.transform, true);
    }

    private static void CreateUI()
    {
		var uiCam = GameObject.Find("UI Camera");
        // A UI Camera means the interface scenes are already loaded, so none of the following
        // steps run.
        if (uiCam != null) return;

		var gameCam = GameObject.Find("Game Camera");
        // Cameras left in the room are destroyed before the interface scenes are loaded
        // additively.
        if (gameCam != null) Object.Destroy(gameCam);
		var textureCam = GameObject.Find("Texture Camera");
        if (textureCam != null) Object.Destroy(textureCam);

		Application.targetFrameRate = 60;
		Time.timeScale = 0f;
        Application.LoadLevelAdditive("Interface");
        Application.LoadLevelAdditive("World Map");
		Time.timeScale = 1f;
    }
}
