/*
 * Runs a cassette player whose tape and playing state are kept in GameState and Flags under keys
 * prefixed with the scene name, so each scene has its own player. HandleEvent changes the stored
 * state and calls Update at once. Update compares it with the private playing field and switches
 * music between the tape and the room tracks only when they differ. The buttons are shown only
 * with a tape in, and the tape area only without one.
 */
using UnityEngine;

public class TapePlayer : MonoBehaviour, IHandleEvents
{
	private AnimationController controller;

	private bool playing;
	
	private GameObject TapeArea;
	private GameObject PlayButton;
	private GameObject StopButton;
	private GameObject EjectButton;
	
	private string prefix
	{
		// A scene named Shop gives the keys "Shop Tape Player Tape" and "Shop Tape Player
		// Playing".
		get { return Application.loadedLevelName + " Tape Player "; }
	}

	public string Tape
	{
		get { return GameState.GetString(prefix + "Tape"); }
		set { GameState.SetString(prefix + "Tape", value); }
	}

	public bool Playing
	{
		get { return Flags.Get(prefix + "Playing"); }
		set { Flags.Set(prefix + "Playing", value); }
	}

	public bool HasTape
	{
		get { return !string.IsNullOrEmpty(Tape); }
	}

	private void Start()
	{
		TapeArea = transform.FindChild("Tape Area").gameObject;
		PlayButton = transform.FindChild("Play Button").gameObject;
		StopButton = transform.FindChild("Stop Button").gameObject;
		EjectButton = transform.FindChild("Eject Button").gameObject;

		controller = transform.GetComponent<AnimationController>();
	}

	private void Update()
	{
		bool hasTape = HasTape;
		bool isPlaying = Playing;

		TapeArea.SetActive(!hasTape);
		PlayButton.SetActive(hasTape);
		StopButton.SetActive(hasTape);
		EjectButton.SetActive(hasTape);

		// In city record store at night with Flags.BandHasJob set, the tape counts as stopped
		// while the stored Playing flag stays unchanged.
		if (Flags.BandHasJob && Clock.CurrentTime == TimeOfDay.Night && Application.loadedLevelName.ToLower() == "city record store")
		{
			isPlaying = false;
		}

		// Acting only on transitions keeps LoopMusic from restarting every frame.
		if (isPlaying && !playing)
		{
			playing = true;
			
			AudioClip tape = Resources.Load("Audio/Music/Cassettes/" + Tape, typeof(AudioClip)) as AudioClip;
			MusicPlayer.LoopMusic(tape);
		}
		else if (playing && !isPlaying)
		{
			playing = false;
			MusicPlayer.PlayRoomTracks();
		}
		
		controller.Play(playing ? "Playing" : hasTape ? "Stopped" : "Ejected");
	}

	public EventResponse HandleEvent(string type, string action)
	{
		// A click inserts only into an empty player; action holds the item name, and Insert
		// ignores names without Cassette.
		if (type == "Click" && string.IsNullOrEmpty(Tape))
		{
			Insert(action);
		}
		else if (type == "Play")
		{
			Playing = true;
		}
		else if (type == "Stop")
		{
			Playing = false;
		}
		else if (type == "Eject")
		{
			Eject();
		}
		else
		{
			return EventResponse.Unhandled;
		}

		// Runs at once so the music and buttons reflect the change in the same frame.
		Update();
		return EventResponse.Handled;
	}

	private void Insert(string tape)
	{
		if (tape.Contains("Cassette"))
		{
			Inventory.Remove(tape);
			Tape = tape;
		}
	}
	
	private void Eject()
	{
		if (string.IsNullOrEmpty(Tape))
			return;
		Inventory.Add(Tape);
		Tape = string.Empty;
		Playing = false;
		// Room music restarts here, and the local flag is cleared so the Update that follows does
		// not start it a second time.
		if (playing)
		{
			playing = false;
			MusicPlayer.PlayRoomTracks();
		}
	}
}
