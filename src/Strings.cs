/// <summary>
/// The story strings by name, stored in GameState's string dictionary under their own names; a
/// missing one reads as an empty string.
/// </summary>
public class Strings : GameState
{
    public static string ChurchFloorCassette { get { return GetString("ChurchFloorCassette"); } set { SetString("ChurchFloorCassette", value); } }
    public static string ClownCarScene { get { return GetString("ClownCarScene"); } set { SetString("ClownCarScene", value); } }
    public static string SleepScene { get { return GetString("SleepScene"); } set { SetString("SleepScene", value); } }
    public static string TVChannel { get { return GetString("TVChannel"); } set { SetString("TVChannel", value); } }
}
