/// <summary>
/// The four playable characters.
/// </summary>
public enum Players
{
    Dropsy,
    Eughh,
    Birdy,
    Mousy
}
