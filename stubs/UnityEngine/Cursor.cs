// Stand-in for Unity's UnityEngine.Cursor.
namespace UnityEngine
{
    /// <summary>
    /// The system mouse pointer.
    /// </summary>
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }
}
