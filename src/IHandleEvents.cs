/// <summary>
/// A component that answers events fired on its object through Clickable.FireEventOn.
/// </summary>
public interface IHandleEvents
{
    EventResponse HandleEvent(string type, string action);
}
