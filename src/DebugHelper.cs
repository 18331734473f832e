/// <summary>
/// Debug state; started is set once a room has started.
/// </summary>
public static class DebugHelper
{
    public static bool started;
}
