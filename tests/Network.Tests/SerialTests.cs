/*
 * Drives the serial adapter against a socat-made pair of linked pseudo-terminals, created fresh in
 * a temporary folder for each test instance and removed in Dispose. The tests check that bytes
 * flow both ways, that Close and Dispose each raise ConnectionFailed once, and that Reconnect
 * reopens the port. They also check that a vanished port is reported within two seconds and that a
 * missing port leaves the adapter closed but still accepting Send and Close.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using Drabevex.Network;
using Drabevex.Network.Adapters;
using Xunit;

namespace Network.Tests
{
    /// <summary>
    /// A socat pair of pseudo-terminals stands in for the device: the adapter opens one end, the test
    /// plays the device on the other.
    /// </summary>
    public sealed class SerialTests : IDisposable
    {
        private readonly string folder = Directory.CreateTempSubdirectory("pty").FullName;
        private readonly Process socat;
        private string AdapterEnd => Path.Combine(folder, "A");
        private string DeviceEnd => Path.Combine(folder, "B");

        public SerialTests()
        {
            // As in TcpTests, each receive loop holds a pool thread while it polls, so the pool is
            // given room.
            ThreadPool.SetMinThreads(64, 64);
            socat = Process.Start("socat", $"pty,raw,echo=0,link={AdapterEnd} pty,raw,echo=0,link={DeviceEnd}");
            // Polls up to 50 times at 100 ms, about five seconds at most, for socat to create both
            // links before a test opens them.
            for (int i = 0; i < 50 && !(File.Exists(AdapterEnd) && File.Exists(DeviceEnd)); i++) Thread.Sleep(100);
        }

        [Fact]
        public void AdapterTalksToTheDeviceAndReopensAfterClose()
        {
            using var device = new SerialPort(DeviceEnd, 9600) { ReadTimeout = 2000 };
            device.Open();
            using var adapter = new SerialPortDataAdapter(AdapterEnd, 9600);
            var received = new BlockingCollection<byte[]>();
            int failures = 0, callbacks = 0, reconnects = 0;
            adapter.Recieved += received.Add;
            adapter.ConnectionFailed += () => failures++;
            adapter.Reconnected += () => reconnects++;
            Assert.True(adapter.IsConnected());

            adapter.Send(new byte[] { 0x10, 0x20 });
            Assert.Equal(0x10, device.ReadByte());
            Assert.Equal(0x20, device.ReadByte());
            device.Write(new byte[] { 0x06 }, 0, 1);
            Assert.Equal(new byte[] { 0x06 }, TcpTests.Next(received));

            adapter.Close();
            // Closing the adapter itself counts as a connection failure, raised once.
            Assert.Equal(1, failures);
            Assert.False(adapter.IsConnected());
            adapter.Reconnect(() => callbacks++);
            // Reconnect runs its callback and raises Reconnected, once each, and the reopened port
            // then receives again.
            Assert.Equal((1, 1), (callbacks, reconnects));
            device.Write(new byte[] { 0x07 }, 0, 1);
            Assert.Equal(new byte[] { 0x07 }, TcpTests.Next(received));
            adapter.Close();
        }

        [Fact]
        public void AdapterFailsWhenThePortGoesAndDisposeClosesALiveOne()
        {
            var live = new SerialPortDataAdapter(AdapterEnd, 9600);
            int liveFailures = 0;
            live.ConnectionFailed += () => liveFailures++;
            // Disposing a live adapter closes it, which raises ConnectionFailed once, as Close
            // does.
            live.Dispose();
            Assert.Equal(1, liveFailures);

            using var adapter = new SerialPortDataAdapter(AdapterEnd, 9600);
            var failed = new ManualResetEventSlim();
            adapter.ConnectionFailed += failed.Set;
            socat.Kill();
            socat.WaitForExit();
            // Killing socat removes the port under the open adapter, which must notice within two
            // seconds; Close runs on a task so that a hang fails the test instead of stalling it.
            Assert.True(failed.Wait(2000));
            Assert.False(adapter.IsConnected());
            Assert.True(Task.Run(adapter.Close).Wait(2000));
        }

        [Fact]
        public void AbsentPortLeavesTheAdapterClosed()
        {
            var missing = Path.Combine(folder, "missing");
            Assert.True(NetworkHelper.IsSerialPortEnable(AdapterEnd));
            Assert.False(NetworkHelper.IsSerialPortEnable(missing));
            using var adapter = new SerialPortDataAdapter(missing, 9600);
            Assert.False(adapter.IsConnected());
            // On a port that never opened, Send and Close must not throw.
            adapter.Send(new byte[] { 1 });
            adapter.Close();
        }

        public void Dispose()
        {
            socat.Kill();
            socat.WaitForExit();
            Directory.Delete(folder, true);
        }
    }
}
