/*
 * Keeps one TCP client connection to a fixed address and port and raises Recieved with each batch
 * of bytes that arrives. The constructor and Reconnect probe the host with
 * NetworkHelper.IsTcpHostEnable, then OpenSocket connects a new socket and StartReceiving runs
 * Recieve on a task that checks for data every 10 ms. The connected flag is set by OpenSocket and
 * cleared by failures in Send, Reconnect or the receive loop, and Send writes only while it is
 * true. Close cancels the current loop and closes the socket.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Drabevex.Network.Infrastructure;

namespace Drabevex.Network.Adapters
{
  public class TcpDataAdapter : IHardwareAdapter
  {
    public HardwareAdapterType HardwareType { get; set; }
    public event Action<byte[]> Recieved;
    public event Action ConnectionFailed;
    public event Action Reconnected;
    public readonly IPAddress IpAddress;
    public readonly int Port;
    /// <summary>
    /// Send skips a message whose bytes equal this one, so {1,2} sent twice in a row goes out once,
    /// while {1,2}, {3}, {1,2} goes out three times.
    /// </summary>
    private byte[] lastMessage = new byte[1];
    private IPEndPoint endPoint;
    private Socket client;
    private CancellationTokenSource cancellationTokenSource;
    private bool connected;

    public TcpDataAdapter(IPAddress ipAddress, int port)
    {
      IpAddress = ipAddress;
      Port = port;
      HardwareType = HardwareAdapterType.Tcp;

      if (NetworkHelper.IsTcpHostEnable(ipAddress.ToString(), port))
      {
        OpenSocket();
        StartReceiving();
      }
      else
      {
        ConnectionFailed?.Invoke();
        connected = false;
      }
    }

    public bool IsConnected()
    {
      return connected;
    }

    public void Send(byte[] message)
    {
      // While connected is false, messages are dropped without any event.
      if (connected)
      {
        if (!client.Connected)
        {
          ConnectionFailed?.Invoke();
          connected = false;
        }
        else
        {
          if (message.SequenceEqual(lastMessage)) return;
          // Keeps the caller's array itself, so later changes to that array change what the next
          // comparison sees.
          lastMessage = message;
          client.Send(lastMessage);
        }
      }
    }

    public void Close()
    {
      if (cancellationTokenSource != null && cancellationTokenSource.Token.CanBeCanceled)
      {
        cancellationTokenSource.Cancel();
      }

      // The 500 ms argument lets queued data be sent for up to that long before the socket closes.
      client?.Close(500);
    }
    public void Reconnect(Action recconnectionCallback)
    {
      if (NetworkHelper.IsTcpHostEnable(IpAddress.ToString(), Port))
      {
        // Stops the old receive loop and closes its socket, then opens a new socket with its own loop.
        cancellationTokenSource?.Cancel();
        client?.Close();
        OpenSocket();
        StartReceiving();
        // Both run only if the socket actually connected.
        if (connected)
        {
          Reconnected?.Invoke();
          recconnectionCallback?.Invoke();
        }
        return;
      }
      ConnectionFailed?.Invoke();
      connected = false;
    }


    /// <summary>
    /// Uses IPv4 only, and Connect here blocks without the 500 ms limit that the probe applies.
    /// </summary>
    private void OpenSocket()
    {
      endPoint = new IPEndPoint(IpAddress, Port);
      try
      {
        client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        client.Connect(endPoint);
        connected = true;
      }
      catch (Exception)
      {
        ConnectionFailed?.Invoke();
        connected = false;
      }
    }
    private void StartReceiving()
    {
      cancellationTokenSource = new CancellationTokenSource();
      // The loop keeps the socket and token of its own start, so a reconnect's loop never shares
      // them with an older one.
      var socket = client;
      var token = cancellationTokenSource.Token;
      Task.Factory.StartNew(() => Recieve(socket, token), token);
    }

    /// <summary>
    /// Each batch is whatever bytes happen to be buffered, so one sent payload may arrive split or
    /// several may arrive joined. A receive error logs the message, clears connected, raises
    /// ConnectionFailed and ends this loop.
    /// </summary>
    private void Recieve(Socket socket, CancellationToken token)
    {
      while (!token.IsCancellationRequested)
      {
        if (socket.Available > 0)
        {
          try
          {
            var buffer = new byte[socket.Available];
            socket.Receive(buffer);
            Recieved?.Invoke(buffer);
          }
          catch (Exception e)
          {
            Console.WriteLine(e.Message);
            connected = false;
            ConnectionFailed?.Invoke();
            return;
          }
        }
        // Blocks the task's thread for 10 ms between checks.
        Task.Delay(10).Wait();
      }

    }

  }
}
