using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using Drabevex.Network;
using Drabevex.Network.Adapters;
using Drabevex.Network.Infrastructure;
using Drabevex.Network.Utils;

// Example PORT [SERIAL_PORT]: a device frame with its CRC-16 goes through the hardware controller to
// a TCP listener on this machine, and the listener's reply comes back; with a serial port, the same
// frame goes out there too and what the device answers within five seconds is printed.
var port = int.Parse(args[0]);
string Hex(byte[] bytes) => BitConverter.ToString(bytes);

using var listener = new TcpDataListener(port);
listener.OnDataRecieve += bytes => Console.WriteLine($"listener received {Hex(bytes)}");
listener.Start();

var tcp = new TcpDataAdapter(IPAddress.Loopback, port);
tcp.Recieved += bytes => Console.WriteLine($"tcp adapter received {Hex(bytes)}");
var adapters = new Dictionary<string, IHardwareAdapter> { ["tcp"] = tcp };
if (args.Length > 1)
{
    var serial = new SerialPortDataAdapter(args[1], 9600);
    serial.Recieved += bytes => Console.WriteLine($"serial adapter received {Hex(bytes)}");
    adapters["serial"] = serial;
}

var controller = new ConnectionController.HardwareController(adapters);
var request = new byte[] { 0x01, 0x03, 0x00, 0x10 };
var crc = Crc16.ComputeChecksum(request, request.Length);
var frame = request.Concat(new[] { (byte)(crc & 0xFF), (byte)(crc >> 8) }).ToArray();

Console.WriteLine($"sending {Hex(frame)}");
controller.Send("tcp", frame);
Thread.Sleep(500);
listener.Send(new byte[] { 0x06 });
Thread.Sleep(500);

if (adapters.ContainsKey("serial"))
{
    Console.WriteLine(adapters["serial"].IsConnected() ? $"sending {Hex(frame)} to {args[1]}" : $"{args[1]} is not open");
    controller.Send("serial", frame);
    Thread.Sleep(5000);
    if (adapters["serial"].IsConnected()) adapters["serial"].Close();
}

tcp.Close();
