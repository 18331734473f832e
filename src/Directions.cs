/// <summary>
/// Facing directions; None means facing toward the camera.
/// </summary>
public enum Directions
{
    Up,
    UpRight,
    Right,
    DownRight,
    Down,
    DownLeft,
    Left,
    UpLeft,
    None
}
