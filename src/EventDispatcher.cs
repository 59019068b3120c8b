/*
 * Keeps one callback list per EventID; PostEvent calls each callback in registration order with
 * the given parameter. A callback registered twice runs twice, and RemoveListener drops one copy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Game-wide message hub: listeners registered per EventID get each posted parameter.
public class EventDispatcher : SingletonObject<EventDispatcher>
{
    private readonly Dictionary<EventID, List<Action<object>>> listeners = new Dictionary<EventID, List<Action<object>>>();

    public void RegisterListener(EventID id, Action<object> callback)
    {
        if (callback == null)
            return;
        List<Action<object>> list;
        if (!listeners.TryGetValue(id, out list))
        {
            list = new List<Action<object>>();
            listeners[id] = list;
        }
        list.Add(callback);
    }

    public void RemoveListener(EventID id, Action<object> callback)
    {
        List<Action<object>> list;
        if (callback != null && listeners.TryGetValue(id, out list))
            list.Remove(callback);
    }

    public void PostEvent(EventID id, object param = null)
    {
        List<Action<object>> list;
        if (!listeners.TryGetValue(id, out list))
            return;
        // Iterating over a copy lets callbacks add or remove listeners during a post without
        // breaking the loop.
        foreach (Action<object> callback in list.ToArray())
        {
            // A listener whose component was destroyed without removing itself is dropped.
            var owner = callback.Target as UnityEngine.Object;
            // A destroyed engine object compares equal to null while still being a
            // UnityEngine.Object, which is how a stale listener is told apart from a plain
            // delegate.
            if (callback.Target is UnityEngine.Object && owner == null)
            {
                list.Remove(callback);
                continue;
            }
            try
            {
                // A throwing listener is logged, and the listeners after it still run.
                callback(param);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
