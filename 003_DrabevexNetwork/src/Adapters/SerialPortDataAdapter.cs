/*
 * Wraps a serial port as a hardware adapter that reads it every 100 ms on a background loop and
 * raises Recieved with each non-empty chunk of bytes. The constructor and Reconnect first probe
 * the port through NetworkHelper, then InitSerialPort opens it, sets isConnected and starts Listen
 * with a fresh cancellation source. Close cancels that source, waits for the loop to end and
 * closes the port, and a failed read schedules Close itself. isConnected, source, serialPort and
 * listenTask are shared by all of these methods.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.IO.Ports;
using Drabevex.Network.Infrastructure;

namespace Drabevex.Network.Adapters
{

  public class SerialPortDataAdapter: IHardwareAdapter, IDisposable
  {
    public HardwareAdapterType HardwareType { get; set; }
    public event Action<byte[]> Recieved;
    public event Action ConnectionFailed;
    public event Action Reconnected;
    public readonly string Name;
    private readonly int baudRate;
    private CancellationTokenSource source;
    private SerialPort serialPort;
    private Task listenTask;
    private bool isConnected;

    /// <summary>
    /// If the probe fails, nothing is opened, no event is raised and isConnected stays false until
    /// a later Reconnect succeeds.
    /// </summary>
    public SerialPortDataAdapter(string name, int baudRate)
    {
      Name = name;
      this.baudRate = baudRate;
      HardwareType = HardwareAdapterType.SerialPort;
      if (NetworkHelper.IsSerialPortEnable(name))
      {
        InitSerialPort(name);
        return;
      }
    }

    public void Close()
    {
      isConnected = false;
      // Raised on every call, whether the close was asked for by a caller or triggered by a failed
      // read in Listen.
      ConnectionFailed?.Invoke();
      source?.Cancel();
      // Listen checks the token once per pass, so this wait can last up to about one 100 ms delay.
      listenTask?.Wait();
      serialPort?.Close();
    }

    public bool IsConnected()
    {
      return isConnected;
    }

    public void Send(byte[] message)
    {
      // A null message is ignored.
      if(message != null) serialPort?.Write(message, 0, message.Length);
    }

    public void Reconnect(Action recconnectionCallback)
    {
      if(NetworkHelper.IsSerialPortEnable(this.Name))
      {
        InitSerialPort(this.Name);
      }
      else
      {
        ConnectionFailed?.Invoke();
        return;
      }
      // The event and the callback run only if the port actually opened.
      if (isConnected)
      {
        Reconnected?.Invoke();
        recconnectionCallback?.Invoke();
      }
    }

    private async Task Listen(CancellationToken token)
    {
      while (!token.IsCancellationRequested)
      {
        int length;
        byte[] received;
        try
        {
          length = serialPort.BytesToRead;
          // A port that is gone reports -1 bytes, so the array cannot be made.
          received = new byte[length];
          Array.Resize(ref received, serialPort.Read(received, 0, length));
        }
        catch (Exception)
        {
          // A failing read means the port is gone; Close raises ConnectionFailed, and break ends the
          // loop. Close waits for this loop to end, so it runs on another thread.
          Task.Run(this.Close);
          break;
        }
        if(received.Length != 0) Recieved?.Invoke(received);
        await Task.Delay(100);
      }
    }

    /// <summary>
    /// An open failure is swallowed and leaves isConnected false, which is how the constructor and
    /// Reconnect learn the result.
    /// </summary>
    private void InitSerialPort(string name)
    {
      // Opens with the baud rate given to the constructor, although the probe in NetworkHelper
      // uses 9600.
      serialPort = new SerialPort {PortName = name, BaudRate = this.baudRate};
      try
      {
        serialPort.Open();
        isConnected = true;
        source = new System.Threading.CancellationTokenSource();
        listenTask = Listen(source.Token);
      }
      catch (Exception)
      {
        isConnected = false;
        serialPort.Close();
      }
    }
    /// <summary>
    /// Closes first only while connected, so an adapter whose port never opened raises no
    /// ConnectionFailed here.
    /// </summary>
    public void Dispose()
    {
      if (isConnected) Close();
      source?.Dispose();
      serialPort?.Dispose();
      listenTask?.Dispose();
    }
  }

}
