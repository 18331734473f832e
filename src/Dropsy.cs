using UnityEngine;

/// <summary>
/// The clown hero. He takes control when no one has it, and his walking steps are counted.
/// </summary>
public class Dropsy : Player
{
    const string SoundFolder = "Audio/Sounds/Dropsy/";

    /// <summary>
    /// Walk-animation frames shown while Dropsy walks, in every room; saves carry it.
    /// </summary>
    public static int ClownSteps;

    protected override void Awake()
    {
        Dropsy = this;
        PlayerType = Players.Dropsy;
        base.Awake();

        if (Current == null)
        {
            Current = this;
        }

        if (controller != null)
        {
            controller.FrameChanged += CountStep;
        }
    }

    void CountStep(int frame)
    {
        if (walker.State == Walker.States.Walking)
        {
            ClownSteps++;
            Achievements.CheckScouter();
        }
    }

    public static void SoundSad()
    {
        PlayOneOf("sad", 4);
    }

    public static void SoundHug()
    {
        PlayOneOf("hug", 3);
    }

    public static void SoundDelighted()
    {
        PlayOneOf("delighted", 3);
    }

    public static void SoundFart()
    {
        PlayOneOf("fart", 3);
    }

    /// <summary>
    /// Plays one of the numbered clips "name-1" to "name-count", picked at random.
    /// </summary>
    static void PlayOneOf(string name, int count)
    {
        SoundPlayer.Play(SoundFolder + name + "-" + Util.random.Next(1, count + 1));
    }
}
