/*
 * Subscription contract per message type T, with handlers taking the message as object.
 */
using System;

namespace PubSub.Base
{
    public interface ISubscriber
    {
        public void Subscribe<T>(Action<object> handler);
        public void UnSubscribe<T>(Action<object> handler);
    }
}
