/*
 * Runs a TCP server on one port across all local addresses, relays each client's incoming bytes
 * through OnDataRecieve and broadcasts Send to every client. Start launches an accept loop, and
 * each accepted socket gets its own CancellationTokenSource in clientTokens and its own Recieve
 * loop that checks every 100 ms. clientTokens is shared by the accept loop, the receive loops,
 * Send and Dispose, which run on different threads, hence the concurrent dictionary. Dispose
 * cancels the accept loop and every client loop and closes their sockets.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Drabevex.Network.Infrastructure;

namespace Drabevex.Network.Adapters
{
    public class TcpDataListener :ITcpDataListener ,IDisposable
    {
        private readonly TcpListener tcpListener;
        private CancellationTokenSource tokenSource;
        /// <summary>
        /// Maps each live client socket to the source that stops its receive loop; an entry leaves
        /// when its client closes or a send fails on a disconnected socket.
        /// </summary>
        private readonly ConcurrentDictionary<Socket, CancellationTokenSource> clientTokens = new ConcurrentDictionary<Socket, CancellationTokenSource>();

        public TcpDataListener(int port)
        {
            tcpListener = new TcpListener(IPAddress.Any,port);
        }

        public event Action<byte[]> OnDataRecieve;
        public void Start()
        {
            tokenSource = new CancellationTokenSource();
            // Before Start, clientTokens is empty, so Send reaches no one.
            tcpListener.Start();
            Task.Run(() =>
            {
                // AcceptSocket blocks; Dispose stops the listener, which makes it throw and ends this
                // loop.
                while (!tokenSource.IsCancellationRequested)
                {
                    var newSocket = tcpListener.AcceptSocket();
                    var token = new CancellationTokenSource();
                    clientTokens.TryAdd(newSocket,token);
                    Task.Run(() =>
                    {
                        // The token passed to Task.Run keeps the loop from starting if the client
                        // is already cancelled.
                        Recieve(newSocket,token);
                    }, token.Token);
                }
            });
        }

        /// <summary>
        /// A SocketException on one client does not stop the rest; a failed socket is dropped only
        /// if it no longer reports Connected.
        /// </summary>
        public void Send(byte[] bytes)
        {
            // Iterates over a copy of the keys, because failed clients are removed from
            // clientTokens inside this loop.
            var clients = new List<Socket>(clientTokens.Keys);
            foreach (var client in clients)
            {
                try
                {
                    client?.Send(bytes);
                }
                catch (SocketException e)
                {
                    Console.Error.WriteLine(e.Message);
                    if (client != null && (!client.Connected))
                    {
                        clientTokens[client].Cancel();
                        client.Close();
                        clientTokens.TryRemove(client, out _);
                    }
                }
            }
        }

        /// <summary>
        /// Each pass reads all buffered bytes and raises OnDataRecieve; otherwise Poll tells
        /// whether the client has gone.
        /// </summary>
        public void Recieve(Socket socketClient, CancellationTokenSource token)
        {
            while (!token.IsCancellationRequested)
            {
                if(socketClient == null) return;
                if (socketClient.Available > 0)
                {
                    var buffer = new byte[socketClient.Available];
                    socketClient.Receive(buffer);
                    OnDataRecieve?.Invoke(buffer);
                }
                else if (socketClient.Poll(0, SelectMode.SelectRead))
                {
                    // Readable with nothing to read: the client has closed its end.
                    clientTokens.TryRemove(socketClient, out _);
                    socketClient.Close();
                    return;
                }
                Task.Delay(100).Wait();
            }
        }
   

        /// <summary>
        /// Client entries are cancelled and closed but remain in clientTokens.
        /// </summary>
        public void Dispose()
        {
            tokenSource.Cancel();
            tcpListener.Stop();
            foreach (var pair in clientTokens)
            {
                pair.Value.Cancel();
                pair.Key.Close();
            }
        }
    }
}
