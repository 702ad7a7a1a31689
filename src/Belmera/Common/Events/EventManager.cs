using System;
using System.Collections.Generic;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Common.Events
{
    /// <summary>
    /// Calls the listeners of exactly the dispatched event type, in the order they were added.
    /// Listeners may be added or removed during a dispatch; one that throws is logged and the rest
    /// still run.
    /// </summary>
    public class EventManager : ApplicationSingleton<EventManager>
    {
        private readonly Dictionary<Type, List<Delegate>> _listeners = new Dictionary<Type, List<Delegate>>();

        public void AddEventListener<T>(Action<T> listener)
        {
            if (!_listeners.TryGetValue(typeof(T), out var listeners))
            {
                listeners = new List<Delegate>();
                _listeners[typeof(T)] = listeners;
            }

            listeners.Add(listener);
        }

        public void RemoveEventListener<T>(Action<T> listener)
        {
            if (_listeners.TryGetValue(typeof(T), out var listeners))
            {
                listeners.Remove(listener);
            }
        }

        public void DispatchEvent<T>(T dispatchedEvent)
        {
            if (!_listeners.TryGetValue(typeof(T), out var listeners))
            {
                return;
            }

            foreach (var listener in listeners.ToArray())
            {
                try
                {
                    ((Action<T>) listener)(dispatchedEvent);
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }
    }
}
