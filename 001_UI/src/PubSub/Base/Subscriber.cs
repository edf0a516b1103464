using System;
using System.Collections.Concurrent;
using System.Threading;
using NetMQ;
using NetMQ.Sockets;
using Newtonsoft.Json;
using UnityEngine;

namespace PubSub.Base
{
    public class Subscriber : ISubscriber
    {
        private readonly ConcurrentDictionary<string, Action<object>> handlers = new ConcurrentDictionary<string, Action<object>>();
        private readonly ConcurrentDictionary<string, Type> types = new ConcurrentDictionary<string, Type>();
        /// <summary>
        /// Topics waiting for the receive thread, the only thread that uses the socket.
        /// </summary>
        private readonly ConcurrentQueue<string> topics = new ConcurrentQueue<string>();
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

            // The socket filter is a prefix match on the type name; the receive thread sets it.
            topics.Enqueue(type.ToString());

            // Several handlers for one type are chained into one multicast delegate.
            if (!handlers.ContainsKey(key))
            {
                handlers.TryAdd(key, handler);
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
            // Receive may be waiting on the socket, so the thread is stopped before its socket is
            // closed.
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
                try
                {
                    while (topics.TryDequeue(out var topic)) subSocket.Subscribe(topic);
                    // Waits 10 ms at a time, so topics subscribed meanwhile are set soon.
                    if (!subSocket.TryReceiveFrameString(TimeSpan.FromMilliseconds(10), out var key)) continue;
                    // Reads the topic frame, then the payload frame. A topic with no registered type
                    // throws here.
                    var value = JsonConvert.DeserializeObject(subSocket.ReceiveFrameString(), types[key]);
                    // After every handler is removed the delegate is null, and the call is skipped.
                    handlers[key]?.Invoke(value);
                }
                catch (Exception e) when (!(e is ThreadAbortException))
                {
                    // A message that cannot be read or handled is logged, and receiving goes on.
                    Debug.LogError($"<b>Receiving error! Error message: </b>{e.Message}");
                }
            }
        }
    }
}
