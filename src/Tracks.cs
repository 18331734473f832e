using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Picks the scene's music in Awake so the list is set before anything reads Music; the first
/// matching branch wins and a later case is skipped.
/// </summary>
public class Tracks : MonoBehaviour
{
    // Arrays of songs, which will be chosen from at random
    public AudioClip[] Music;
    public AudioClip[] Ambience1Dawn, Ambience1Day, Ambience1Dusk, Ambience1Night;
    public AudioClip[] Ambience2Dawn, Ambience2Day, Ambience2Dusk, Ambience2Night;
    
    public static Tracks current;

    public bool PlayRandomTape = false;

    void Awake()
    {
        // Last instance to wake becomes the shared one, so a new scene replaces the previous
        // scene's tracks.
        current = this;

        // The police chase overrides every other music rule, including the scene checks below.
        if(Flags.PoliceChase)
        {
            EndgameTracks();
        }
        else if(Flags.OpeningNight && Application.loadedLevelName.ToLower() != "snack cake complex megacircus")
        {
            Music = new AudioClip[1]{ Resources.Load<AudioClip> ("Audio/Music/WAV/SnackCakeComplex-distant") };
        }
        else if(Application.loadedLevelName.ToLower() == "bigtop living area" && Flags.DadSickInside && !Flags.FinalTrainingComplete)
        {
            // Dad is sick and Dropsy is training again, so spooky night music plays
            Music = new AudioClip[1] { Resources.Load<AudioClip> ("Audio/Music/home-ominous") };
        }
        else if(PlayRandomTape)
        {
            // Select a tape at random
            var tapes = Inventory.Contents.Where(i => i.Contains("Cassette")).ToArray();

            // With no cassette in the inventory the default Music array is kept as set in the
            // inspector.
            if(tapes.Length > 0)
            {
                var chosenTrack = Util.Random(tapes);

                Music = new AudioClip[1]{ Resources.Load("Audio/Music/Cassettes/" + chosenTrack, typeof(AudioClip)) as AudioClip };
            }
            else
            {
                // This return also skips spawning the audio manager below, so a scene with no
                // tapes relies on one already existing.
                return;
            }
        }

        // Spawn the audio manager if there isn't one
        if(GameObject.Find("Audio") == null)
        {
            GameObject audioManager = Instantiate(Resources.Load("Prefabs/System/Audio") as GameObject) as GameObject;
            audioManager.name = "Audio";
        }
    }

    void EndgameTracks()
    {
        switch(Application.loadedLevelName.ToLower())
        {
            case "plains obelisks":
            case "plains south":
            case "homeworld":

                // Silence during the character sequence
                Music = new AudioClip[0];
                // An empty array rather than null, so code that picks from Music sees zero songs.
                break;

            case "starship":
            case "starship transporter":
            
                // Blippy bloopy bloopy machine music
                Music = new AudioClip[1] { Resources.Load<AudioClip> ("Audio/Music/WAV/Endgame-Ascension") };
                break;

            case "credits":
            
                // Aren't you glad to have made it
                Music = new AudioClip[1] { Resources.Load<AudioClip> ("Audio/Music/WAV/Credits") };
                break;

            default:

                // Epic epic epic epic... epic
                Music = new AudioClip[3]
                {
                    Resources.Load<AudioClip> ("Audio/Music/WAV/Endgame-1"),
                    Resources.Load<AudioClip> ("Audio/Music/WAV/Endgame-2"),
                    Resources.Load<AudioClip> ("Audio/Music/WAV/Endgame-3")
                };
                break;
        }
    }
}
