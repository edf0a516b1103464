/*
 * Sends each message as two frames over a NetMQ publisher socket: the message type's full name as
 * the topic, then its JSON body. The lock keeps the two frames of concurrent publishes from
 * interleaving.
 */
using System;
using NetMQ;
using NetMQ.Sockets;
using Newtonsoft.Json;

namespace PubSub.Base
{
    public class Publisher : IPublisher, IDisposable
    {
        private readonly PublisherSocket publisherSocket;
        private readonly object syncObject = new object();

        public Publisher(string connectionString)
        {
            publisherSocket = new PublisherSocket(connectionString);
        }

        public void Publish<T>(T message)
        {
            lock (syncObject)
            {
                publisherSocket.SendMoreFrame($"{typeof(T)}")
                    .SendFrame(JsonConvert.SerializeObject(message));
            }   
        }

        public void Dispose()
        {
            publisherSocket?.Dispose();
        }
    }
}
