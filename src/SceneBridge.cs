/*
 * Links a scene to a target scene for the one character named by usableBy. HandleEvent decides
 * whether an event starts an exit, usually walking the character to the WalkOffPoint child and
 * then calling ChangeToTargetScene, which records positions and scenes in GameState and queues a
 * fade-out before the static ChangeToScene. ChangeToScene keeps the bridge point name in a static
 * field, which outlives the old scene's objects, and then loads the level. PlacePlayersHere places
 * characters at this bridge after arrival and relies on the child points found in Awake.
 */
using UnityEngine;
using System;

public class SceneBridge : MonoBehaviour, IHandleEvents
{
	public Players usableBy;
	public bool isDefaultEntryPoint = true;
	public Directions entryFacing;
	public string toScene = string.Empty;
	public string bridgePoint = string.Empty;
	public Directions exitFacing;
	
	public string onEvent = string.Empty;
	public string withAction = string.Empty;
										 
	private Transform walkto;
	private Transform walkoff;
										 
	/// <summary>
	/// Optional veto, checked before any autosave on every exit path except the ChangeToTargetScene
	/// event; returning true cancels the exit and HandleEvent reports Handled.
	/// </summary>
	public Func<bool> ExitHook;
	public static bool BlockPlacement;
	
	public static string BridgePointToUse = string.Empty;

	private bool UsableByCurrentPlayer
	{
		get { return Player.Current != null && Player.Current.PlayerType == usableBy; }
	}
	
	public void Awake()
	{
		// Both points are optional direct children; their renderers are hidden so they serve only
		// as position markers.
		walkto = transform.FindChild("WalkToPoint");
		if (walkto != null && walkto.GetComponent<Renderer>() != null)
			walkto.GetComponent<Renderer>().enabled = false;
		walkoff = transform.FindChild("WalkOffPoint");
		if (walkoff != null && walkoff.GetComponent<Renderer>() != null)
			walkoff.GetComponent<Renderer>().enabled = false;
	}

	private void Update()
	{
		var col = gameObject.GetComponent<PolygonCollider2D>();
		if (col != null)
		{
			// Checked every frame because the current character can change, so the collider is on
			// only while usableBy is being controlled.
			col.enabled = UsableByCurrentPlayer;
		}
	}
										 
	public EventResponse HandleEvent(string type, string action)
	{
		// This event is accepted even when usableBy is not the current character, and ExitHook is
		// not consulted.
		if (type == "ChangeToTargetScene")
		{
			Debug.Log("-ChangeToTargetScene event");
			if (!Flags.PoliceChase)
			{
				Storage.Autosave();
			}
			ChangeToTargetScene();
			return EventResponse.Handled;
		}

		if (!UsableByCurrentPlayer)
		{
			return EventResponse.Unhandled;
		}

		if (!string.IsNullOrEmpty(onEvent))
		{
			// With onEvent set, the Click and Arrive branches below are never reached, and only a
			// matching type and action starts the exit.
			if (ExitHook != null && ExitHook())
			{
				return EventResponse.Handled;
			}

			Debug.Log("-onEvent walkto scene change");
			if (!Flags.PoliceChase)
			{
				Storage.Autosave();
			}

			if (type == onEvent && withAction == action)
			{
				if (walkoff == null)
					ChangeToTargetScene();
				else
					Player.Current.walker.WalkTo(walkoff.transform.position, Directions.None, ChangeToTargetScene);
			}
		}
		else if (!Director.BlockControl && type == "Click" && walkoff != null)
		{
			// Click needs a WalkOffPoint, so on this path the character always walks out before
			// the change.
			if (ExitHook != null && ExitHook())
			{
				return EventResponse.Handled;
			}

			Debug.Log("-onEvent click scene change");
			if (!Flags.PoliceChase)
			{
				Storage.Autosave();
			}

			Player.Current.walker.WalkTo(walkoff.transform.position, Directions.None, ChangeToTargetScene);
			return EventResponse.Handled;
		}
		else if (!Director.BlockControl && type == "Arrive")
		{
			// Arrive works like Click but also accepts a bridge without a WalkOffPoint.
			if (ExitHook != null && ExitHook())
			{
				return EventResponse.Handled;
			}

			Debug.Log("-onEvent arrive scene change");
			if (!Flags.PoliceChase)
			{
				Storage.Autosave();
			}

			if (walkoff == null)
			{
				ChangeToTargetScene();
			}
			else
			{
				Player.Current.walker.WalkTo(walkoff.transform.position, Directions.None, ChangeToTargetScene);
			}
			return EventResponse.Handled;
		}

		return EventResponse.Unhandled;
	}

	private void ChangeToTargetScene()
	{
		Debug.Log("-ChangeToTargetScene()");
		// Save current player positions to the game state
		foreach (Player p in new[] { Player.Dropsy, Player.Eughh, Player.Mousy, Player.Birdy })
		{
			if (p != null && p.Enabled)
			{
				GameState.Positions[p.PlayerType] = p.transform.position;
			}
		}

		// Save target scene in game state
		if (usableBy == Players.Dropsy)
		{
			// A Dropsy bridge to scene S records S for all four characters, while a Birdy bridge
			// records S for Birdy alone.
			GameState.Scenes[Players.Dropsy] =
				GameState.Scenes[Players.Eughh] =
				GameState.Scenes[Players.Mousy] =
				GameState.Scenes[Players.Birdy] = toScene;
		}
		else
		{
			GameState.Scenes[usableBy] = toScene;
		}

		Director.Enqueue
		(
			ScreenFader.ScriptFadeOut(),
			1,
			ScriptEvent.Do(() => { ChangeToScene(toScene, bridgePoint); ScreenFader.FadeIn(); })
		);
	}

	public static void ChangeToScene(string sceneName)
	{
		ChangeToScene(sceneName, string.Empty);
	}

	public static void ChangeToScene(string sceneName, string bridgePoint)
	{
		Achievements.CheckAchievements();

		BridgePointToUse = bridgePoint;
		// Cleared so that UsableByCurrentPlayer reads false and nothing acts on an old-scene
		// character until PlacePlayersHere sets one again.
		Player.Current = null;

		CloseupWindow.Close();
		FileWindow.Close();
		OptionsWindow.Close();
		
		Resources.UnloadUnusedAssets();
		GC.Collect(1);

		Debug.Log("-LoadLevel: " + sceneName);
		Application.LoadLevel(sceneName);
		Debug.Log("-Done LoadLevel: " + sceneName);
	}

	public void PlacePlayersHere()
	{
		// Needs WalkOffPoint or WalkToPoint; with both, the character starts at the walk-off point
		// and walks in to the walk-to point.
		Vector3 position = walkoff != null ? walkoff.position : walkto.position;
		Player selected =
			usableBy == Players.Dropsy ? Player.Dropsy :
			usableBy == Players.Eughh ? Player.Eughh :
			usableBy == Players.Mousy ? Player.Mousy :
			usableBy == Players.Birdy ? Player.Birdy : Player.Dropsy;
		Player.Current = selected;

		Player[] all = new[] { Player.Dropsy, Player.Eughh, Player.Mousy, Player.Birdy };
		Player[] companions = new[] { Player.Eughh, Player.Mousy, Player.Birdy };

		Player.Current.transform.position = position;
		Player.Current.walker.SetDirection(entryFacing);

		if (walkto != null)
		{
			Player.Current.walker.WalkTo(walkto.transform.position, entryFacing, null);
		}
		// Dropsy brings the party: this level becomes every character's recorded scene, and each
		// available companion starts at the same spot.
		if (Player.Current == Player.Dropsy)
		{
			GameState.Scenes[Players.Dropsy] =
				GameState.Scenes[Players.Eughh] =
				GameState.Scenes[Players.Mousy] =
				GameState.Scenes[Players.Birdy] = Application.loadedLevelName;
			foreach (Player p in companions)
			{
				bool available =
					p == Player.Eughh ? Eughh.IsAvailable :
					p == Player.Mousy ? Mousy.IsAvailable :
					p == Player.Birdy ? Birdy.IsAvailable : false;
				if (available && p != null)
				{
					p.transform.position = position;
					// Walks in only where a walk-to point exists, as the current player does.
					if (walkto != null)
						p.walker.WalkTo(walkto.transform.position, entryFacing, null);
				}
			}
		}
		else
		{
			// Each other character recorded in this level, compared case-insensitively, and
			// available keeps its saved position, with Dropsy counted as available; the rest are
			// disabled, except the current one and Mousy in junkyard junk piles before
			// OpeningNight. Entering as Birdy with Dropsy recorded here restores Dropsy, while
			// Mousy recorded elsewhere is disabled.
			string levelName = Application.loadedLevelName.ToLower();
			foreach (Player p in all)
			{
				// A character with no object in this scene is passed over.
				if (p == null)
					continue;
				if (GameState.Scenes[p.PlayerType].ToLower() == levelName && p != Player.Current)
				{
					bool available =
						p == Player.Eughh ? Eughh.IsAvailable :
						p == Player.Mousy ? Mousy.IsAvailable :
						p == Player.Birdy ? Birdy.IsAvailable : true;
					if (available)
					{
						p.transform.position = GameState.Positions[p.PlayerType];
						continue;
					}
				}
				if (p == Player.Mousy && !Flags.OpeningNight && Application.loadedLevelName.ToLower() == "junkyard junk piles")
					continue;
				if (p != Player.Current)
					p.Enabled = false;
			}
		}
	}
}
