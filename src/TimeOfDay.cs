/// <summary>
/// The four parts of the day the clock reports; None when no time applies.
/// </summary>
public enum TimeOfDay
{
    None,
    Dawn,
    Day,
    Dusk,
    Night
}
