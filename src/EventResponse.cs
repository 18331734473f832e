/// <summary>
/// What a handler did with an event; Blocked and Completed stop the dispatch to later handlers.
/// </summary>
public enum EventResponse
{
    Handled,
    Unhandled,
    Blocked,
    Completed
}
