using System;
using System.Collections.Generic;
using GameEvent.Contracts;
using UnityEngine;

namespace GameEvent
{
    /// <summary>
    /// Delivers game events to the listeners registered for the event's type, reached as
    /// Singleton&lt;EventDispatcher&gt;.Instance.
    /// </summary>
    public class EventDispatcher : MonoBehaviour
    {
        private readonly Dictionary<Type, Delegate> listeners = new Dictionary<Type, Delegate>();

        public void AddListener<T>(Action<T> handler) where T : IGameEvent
        {
            Delegate current;
            listeners.TryGetValue(typeof(T), out current);
            listeners[typeof(T)] = Delegate.Combine(current, handler);
        }

        public void RemoveListener<T>(Action<T> handler) where T : IGameEvent
        {
            Delegate current;
            if (!listeners.TryGetValue(typeof(T), out current))
            {
                return;
            }

            current = Delegate.Remove(current, handler);
            if (current == null)
            {
                listeners.Remove(typeof(T));
            }
            else
            {
                listeners[typeof(T)] = current;
            }
        }

        /// <summary>
        /// Calls the listeners of T registered when the dispatch starts; a listener that adds or
        /// removes listeners affects only later dispatches.
        /// </summary>
        public void Dispatch<T>(T gameEvent) where T : IGameEvent
        {
            Delegate current;
            if (listeners.TryGetValue(typeof(T), out current))
            {
                ((Action<T>)current)(gameEvent);
            }
        }
    }
}
