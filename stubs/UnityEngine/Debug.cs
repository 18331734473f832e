// Stand-in for Unity's UnityEngine.Debug.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Log lines, written to standard output.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }
    }
}
