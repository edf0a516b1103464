/*
 * Static front over one shared EventsAggregator, so any code can subscribe, publish and
 * unsubscribe by message type.
 */
using System;

namespace BaseComponents.Observer
{
    public static class MessageBus
    {
        private static EventsAggregator eventAggregator = new();

        public static void Subscriber<T>(Action<T> subscriber)
        {
            eventAggregator.AddListener(subscriber);
        }

        public static void Publish<T>(T message)
        {
            eventAggregator.Invoke(message);
        }

        public static void UnSubscribe<T>(Action<T> subscriber)
        {
            eventAggregator.RemoveListener(subscriber);
        }

        public static void Clear()
        {
            // A fresh aggregator drops every existing subscription at once, so listeners must
            // subscribe again afterwards.
            eventAggregator = new EventsAggregator();
        }
    }
}
