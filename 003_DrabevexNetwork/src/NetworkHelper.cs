/*
 * Static helpers that check whether a serial port or TCP host is reachable by briefly opening and
 * then closing it, plus a timed socket connect and a bit-to-byte conversion. IsTcpHostEnable
 * relies on the Connect extension for its 500 ms limit.
 */
using System;
using System.Collections;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;

namespace Drabevex.Network
{
  public static class NetworkHelper
  {
    /// <summary>
    /// Requires exactly eight entries; for a BitArray, CopyTo puts element 0 in the lowest bit, so
    /// true followed by seven false gives 1.
    /// </summary>
    public static byte ConvertToByte(ICollection bits)
    {
      if (bits.Count != 8) throw new ArgumentException("bits");
      byte[] bytes = new byte[1];
      bits.CopyTo(bytes, 0);
      return bytes[0];
    }

    /// <summary>
    /// Returns true only if Open succeeds, and closes the port either way, so the caller can open
    /// it afterwards.
    /// </summary>
    public static bool IsSerialPortEnable(string name)
    {
      SerialPort port = new SerialPort
      {
        PortName = name,
        BaudRate = 9600, 
        Parity = Parity.None, 
        DataBits = 8,
        DtrEnable = false, 
        RtsEnable = false,
        ReadBufferSize = 4096, 
        WriteBufferSize = 4096, 
        StopBits = StopBits.One,
        ReadTimeout = 1000
      };

      try
      {
        port.Open();
        return true;
      }
      catch (Exception)
      {
        return false;
      }
      finally
      {
        port.Close();
      }

    }

    /// <summary>
    /// The host must be an IP literal; a host name fails TryParse and gives false.
    /// </summary>
    public static bool IsTcpHostEnable(string host, int port){
      IPAddress iPAddress;
      if (!IPAddress.TryParse(host, out iPAddress)) return false;
      Socket socket = new Socket(
        AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
      if (!Connect(socket, new IPEndPoint(iPAddress, port), TimeSpan.FromMilliseconds(500))) return false;
      socket.Close();
      return true;
    }

    /// <summary>
    /// Waits up to the timeout and returns true only if the socket is connected by then; otherwise
    /// it closes the socket and returns false.
    /// </summary>
    public static bool Connect(this Socket socket, EndPoint endpoint, TimeSpan timeout)
    {
      var result = socket.BeginConnect(endpoint, null, null);
      bool connected = result.AsyncWaitHandle.WaitOne(timeout, true);
      if (connected)
      {
        if (socket.Connected)
        {
          socket.EndConnect(result);
          return true;
        }
      }
      socket.Close();
      return false;
    }
  }
}
