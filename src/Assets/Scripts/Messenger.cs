using System;
using System.Collections.Generic;

// Named events with two arguments: listeners are added and removed by event name; Broadcast calls each of them.
public static class Messenger<T, U>
{
    private static readonly Dictionary<string, Action<T, U>> eventTable = new Dictionary<string, Action<T, U>>();

    public static void AddListener(string eventType, Action<T, U> handler)
    {
        Action<T, U> current;
        eventTable.TryGetValue(eventType, out current);
        eventTable[eventType] = current + handler;
    }

    public static void RemoveListener(string eventType, Action<T, U> handler)
    {
        Action<T, U> current;
        if (!eventTable.TryGetValue(eventType, out current))
            return;
        current -= handler;
        if (current == null)
            eventTable.Remove(eventType);
        else
            eventTable[eventType] = current;
    }

    public static void Broadcast(string eventType, T arg1, U arg2)
    {
        Action<T, U> handlers;
        if (eventTable.TryGetValue(eventType, out handlers))
            handlers(arg1, arg2);
    }
}
