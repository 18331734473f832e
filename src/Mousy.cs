/// <summary>
/// The mouse companion.
/// </summary>
public class Mousy : Player
{
    /// <summary>
    /// Whether Mousy travels with Dropsy; kept in the flags, so saves carry it.
    /// </summary>
    public static bool IsAvailable
    {
        get { return Flags.Get("Mousy Is Available"); }
        set { Flags.Set("Mousy Is Available", value); }
    }

    protected override void Awake()
    {
        Mousy = this;
        PlayerType = Players.Mousy;
        base.Awake();
    }
}
