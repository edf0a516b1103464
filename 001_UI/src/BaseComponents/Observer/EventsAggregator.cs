/*
 * Routes messages to listeners by exact generic type. Each type maps to one multicast delegate,
 * grown with Delegate.Combine and trimmed with Delegate.Remove, so an action added twice runs
 * twice per message.
 */
using System;
using System.Collections.Generic;

namespace BaseComponents.Observer
{
    public class EventsAggregator
    {
        private readonly Dictionary<Type, Delegate> delegates = new();
        
        public void AddListener<T>(Action<T> action)
        {
            if (!delegates.ContainsKey(typeof(T)))
            {
                delegates.Add(typeof(T), null);
            }

            delegates[typeof(T)] = Delegate.Combine(delegates[typeof(T)], action);
        }

        public void RemoveListener<T>(Action<T> action)
        {
            if (delegates.ContainsKey(typeof(T)))
            {
                delegates[typeof(T)] = Delegate.Remove(delegates[typeof(T)], action);
            }
        }

        public void Invoke<T>(T obj)
        {
            if (!delegates.ContainsKey(typeof(T)))
            {
                RegisterType<T>();
            }

            // The lookup uses the static T, so a derived object published as its base type reaches
            // only base-type listeners. A null entry, left when every listener is removed, skips
            // the call.
            var eventToInvoke = (Action<T>)delegates[typeof(T)];
            eventToInvoke?.Invoke(obj);
        }

        public void RegisterType<T>()
        {
            if (!delegates.ContainsKey(typeof(T)))
            {
                delegates[typeof(T)] = null;
            }
        }
    }
}
