using System;
using System.Collections.Generic;
using GameEvent.Contracts;
using UnityEngine;

namespace GameEvent
{
    /// <summary>
    /// Hands each dispatched event to the listeners added for that exact event type, in the order
    /// they were added. Created on first use and kept across scene loads.
    /// </summary>
    public class EventDispatcher : MonoBehaviour
    {
        private static EventDispatcher instance;

        private readonly Dictionary<Type, Delegate> listeners = new Dictionary<Type, Delegate>();

        public static EventDispatcher Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<EventDispatcher>();
                    if (instance == null)
                    {
                        GameObject go = new GameObject();
                        go.name = "EventDispatcher";
                        instance = go.AddComponent<EventDispatcher>();
                        DontDestroyOnLoad(instance);
                    }
                }

                return instance;
            }
        }

        public void AddListener<T>(Action<T> listener) where T : IGameEvent
        {
            Delegate current;
            listeners.TryGetValue(typeof(T), out current);
            listeners[typeof(T)] = Delegate.Combine(current, listener);
        }

        /// <summary>
        /// Removes one registration of the listener; a listener never added is ignored.
        /// </summary>
        public void RemoveListener<T>(Action<T> listener) where T : IGameEvent
        {
            Delegate current;
            if (listeners.TryGetValue(typeof(T), out current))
            {
                listeners[typeof(T)] = Delegate.Remove(current, listener);
            }
        }

        /// <summary>
        /// The listeners are taken as they stand when the dispatch starts, so one that adds or
        /// removes listeners changes only later dispatches.
        /// </summary>
        public void Dispatch<T>(T gameEvent) where T : IGameEvent
        {
            Delegate current;
            if (listeners.TryGetValue(typeof(T), out current) && current != null)
            {
                ((Action<T>)current)(gameEvent);
            }
        }
    }
}
