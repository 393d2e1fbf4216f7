// Replacement for the MoreMountains event bus (MMEventManager, MMEventListener, EventRegister): a
// typed event bus. A listener is registered once however often it starts listening.
using System;
using System.Collections.Generic;

public interface MMEventListener<T>
{
    void OnMMEvent(T eventType);
}

public static class MMEventManager
{
    private static readonly Dictionary<Type, List<object>> listeners = new Dictionary<Type, List<object>>();

    public static void AddListener<T>(MMEventListener<T> listener)
    {
        if (!listeners.TryGetValue(typeof(T), out var list))
        {
            listeners[typeof(T)] = list = new List<object>();
        }
        if (!list.Contains(listener))
        {
            list.Add(listener);
        }
    }

    public static void RemoveListener<T>(MMEventListener<T> listener)
    {
        if (listeners.TryGetValue(typeof(T), out var list))
        {
            list.Remove(listener);
        }
    }

    // Listeners that stop listening while an event is sent do not hear it.
    public static void TriggerEvent<T>(T newEvent)
    {
        if (!listeners.TryGetValue(typeof(T), out var list))
        {
            return;
        }
        foreach (var listener in list.ToArray())
        {
            if (list.Contains(listener))
            {
                ((MMEventListener<T>)listener).OnMMEvent(newEvent);
            }
        }
    }

    public static void RemoveAllListeners()
    {
        listeners.Clear();
    }
}

public static class EventRegister
{
    public static void MMEventStartListening<T>(this MMEventListener<T> caller)
    {
        MMEventManager.AddListener(caller);
    }

    public static void MMEventStopListening<T>(this MMEventListener<T> caller)
    {
        MMEventManager.RemoveListener(caller);
    }
}
