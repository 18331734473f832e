/// <summary>
/// The bird companion.
/// </summary>
public class Birdy : Player
{
    /// <summary>
    /// Whether Birdy travels with Dropsy; kept in the flags, so saves carry it.
    /// </summary>
    public static bool IsAvailable
    {
        get { return Flags.Get("Birdy Is Available"); }
        set { Flags.Set("Birdy Is Available", value); }
    }

    protected override void Awake()
    {
        Birdy = this;
        PlayerType = Players.Birdy;
        base.Awake();
    }
}
