/// <summary>
/// Cursor looks over a hotspot; the cursor plays the animation of the value's name.
/// </summary>
public enum CursorHovers
{
    Cross,
    Hand,
    Arrow,
    Exit
}
