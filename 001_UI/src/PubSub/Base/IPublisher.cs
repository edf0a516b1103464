/*
 * Disposable publisher contract that sends a message of any type T.
 */
using System;

namespace PubSub.Base
{
    public interface IPublisher: IDisposable
    {
        void Publish<T>(T message);
    }
}
