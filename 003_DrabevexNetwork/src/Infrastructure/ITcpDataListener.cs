/*
 * Describes a disposable TCP server that raises OnDataRecieve with incoming bytes and broadcasts
 * Send; TcpDataListener implements it.
 */
using System;
using System.Net.Sockets;
using System.Threading;

namespace Drabevex.Network.Infrastructure
{
    public interface ITcpDataListener :IDisposable
    {
        event Action<byte[]> OnDataRecieve;
        void Start();

        void Send(byte[] bytes);

        void Recieve(Socket socketClient, CancellationTokenSource token);
    }
}
