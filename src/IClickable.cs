/// <summary>
/// Something the cursor can hover and click.
/// </summary>
public interface IClickable
{
    bool Disabled { get; }
    CursorHovers CursorHoverAnimation { get; }
    bool OverrideCursorAnimation { get; }
    /// <summary>
    /// True when the click fires on the press rather than on the release.
    /// </summary>
    bool OnMouseDown { get; }
    bool HandleClick(string action);
}
