/// <summary>
/// The dog companion.
/// </summary>
public class Eughh : Player
{
    /// <summary>
    /// Whether Eughh travels with Dropsy; kept in the flags, so saves carry it.
    /// </summary>
    public static bool IsAvailable
    {
        get { return Flags.Get("Eughh Is Available"); }
        set { Flags.Set("Eughh Is Available", value); }
    }

    protected override void Awake()
    {
        Eughh = this;
        PlayerType = Players.Eughh;
        base.Awake();
    }
}
