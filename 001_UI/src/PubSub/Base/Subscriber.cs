using System;
using System.Collections.Generic;
using System.Threading;
using NetMQ;
using NetMQ.Sockets;
using Newtonsoft.Json;

namespace PubSub.Base
{
    public class Subscriber : ISubscriber
    {
        private readonly Dictionary<string, Action<object>> handlers = new Dictionary<string, Action<object>>();
        private readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        private readonly SubscriberSocket subSocket;
        private readonly Thread receiveThread;
        private bool isReceiving;

        public Subscriber(string publisherConnectionAddress)
        {
            subSocket = new SubscriberSocket(publisherConnectionAddress);
            // Caps queued inbound messages at 1000.
            subSocket.Options.ReceiveHighWatermark = 1000;
            isReceiving = true;
            receiveThread = new Thread(Receive) {IsBackground = true};
            receiveThread.Start();
        }

        public void Subscribe<T>(Action<object> handler)
        {
            var type = typeof(T);
            var key = type.ToString();
            types[key] = type;

            // The socket filter is a prefix match on the type name.
            subSocket.Subscribe(type.ToString());

            // Several handlers for one type are chained into one multicast delegate.
            if (!handlers.ContainsKey(key))
            {
                handlers.Add(key, handler);
            }
            else
            {
                handlers[key] += handler;
            }
        }

        public void UnSubscribe<T>(Action<object> handler)
        {
            var key = typeof(T).ToString();
            if (handlers.ContainsKey(key))
            {
                if (handlers[key] != null && handler != null)
                {
                    handlers[key] -= handler;
                }
            }
        }

        public void Dispose()
        {
            isReceiving = false;
            // Receive blocks in ReceiveFrameString, so clearing the flag alone does not stop the
            // thread; it is stopped before its socket is closed.
            receiveThread.Abort();
            receiveThread.Join();
            if (subSocket != null)
            {
                subSocket.Close();
                subSocket.Dispose();
            }
        }

        private void Receive()
        {
            while (isReceiving)
            {
                var key = subSocket.ReceiveFrameString();
                // Reads the topic frame, then the payload frame. A topic with no registered type
                // throws here.
                var value = JsonConvert.DeserializeObject(subSocket.ReceiveFrameString(), types[key]);
                // After every handler is removed the delegate is null, and the call is skipped.
                handlers[key]?.Invoke(value);
            }
        }
    }
}
