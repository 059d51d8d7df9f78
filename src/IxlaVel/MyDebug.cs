using UnityEngine;

// The game's log: hands on to UnityEngine.Debug; callable from worker threads (one line at a time).
public static class MyDebug
{
    private static readonly object sync = new object();

    public static void Log(object message)
    {
        lock (sync)
            Debug.Log(message);
    }

    public static void LogWarning(object message)
    {
        lock (sync)
            Debug.LogWarning(message);
    }
}
