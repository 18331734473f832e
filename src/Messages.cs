/// <summary>
/// Event types and actions that scripts compare against; an item action is the item's name.
/// </summary>
public static class Messages
{
    public const string Arrive = "Arrive";
    public const string Click = "Click";
    public const string Hug = "Hug";
    public const string IDCard = "ID Card";
    public const string Shrug = "Shrug";
}
