/*
 * Tests the TCP adapter, listener, hardware controller and helper over loopback, each test on a
 * port the system reports free. The library's event handlers push received chunks into blocking
 * queues, and Next takes them with a timeout, so a missing chunk shows up as null rather than a
 * hang. Listeners are disposed through using blocks, and adapters are closed before that.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Drabevex.Network;
using Drabevex.Network.Adapters;
using Drabevex.Network.Infrastructure;
using Xunit;

namespace Network.Tests
{
    public class TcpTests
    {
        /// <summary>
        /// Every receive loop of the library holds a pool thread while it polls, and a disposed
        /// listener's accept loop waits for one more client, so the tests give the pool room.
        /// </summary>
        static TcpTests() => ThreadPool.SetMinThreads(64, 64);

        private static int FreePort()
        {
            // Binding port 0 lets the system pick a free port, which is read back and released for
            // the test to bind.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Waits until the queue holds a chunk, or returns null after two seconds.
        /// </summary>
        internal static byte[] Next(BlockingCollection<byte[]> received, int milliseconds = 2000) =>
            received.TryTake(out var chunk, milliseconds) ? chunk : null;

        private static (TcpDataListener listener, BlockingCollection<byte[]> received) Listen(int port)
        {
            // The handler is added before Start, so no chunk can be raised while no handler is
            // attached.
            var listener = new TcpDataListener(port);
            var received = new BlockingCollection<byte[]>();
            listener.OnDataRecieve += received.Add;
            listener.Start();
            return (listener, received);
        }

        [Fact]
        public void AdapterSendsRepliesAndDropsAFrameEqualToTheLastOne()
        {
            int port = FreePort();
            var (listener, atListener) = Listen(port);
            using (listener)
            {
                var adapter = new TcpDataAdapter(IPAddress.Loopback, port);
                var atAdapter = new BlockingCollection<byte[]>();
                adapter.Recieved += atAdapter.Add;
                Assert.True(adapter.IsConnected());

                adapter.Send(new byte[] { 1, 2 });
                Assert.Equal(new byte[] { 1, 2 }, Next(atListener));
                // Sending the same bytes again is dropped: nothing reaches the listener within 400
                // ms, while a different frame sent after it goes through.
                adapter.Send(new byte[] { 1, 2 });
                Assert.Null(Next(atListener, 400));
                adapter.Send(new byte[] { 3 });
                Assert.Equal(new byte[] { 3 }, Next(atListener));

                // The listener sends to its connected clients, here the adapter alone.
                listener.Send(new byte[] { 9, 8 });
                Assert.Equal(new byte[] { 9, 8 }, Next(atAdapter));
                adapter.Close();
            }
        }

        [Fact]
        public void AdapterWithoutHostFailsUntilTheListenerComesBack()
        {
            int port = FreePort();
            var adapter = new TcpDataAdapter(IPAddress.Loopback, port);
            int failures = 0, callbacks = 0, reconnects = 0;
            adapter.ConnectionFailed += () => failures++;
            adapter.Reconnected += () => reconnects++;
            // Nothing listens yet, so the adapter starts unconnected.
            Assert.False(adapter.IsConnected());
            adapter.Send(new byte[] { 1 });
            adapter.Reconnect(() => callbacks++);
            // Across that Send and Reconnect only one failure is counted, and a failed Reconnect
            // neither runs the callback nor raises Reconnected.
            Assert.Equal((1, 0, 0), (failures, callbacks, reconnects));
            adapter.Close();

            var (listener, atListener) = Listen(port);
            using (listener)
            {
                // Once a listener holds the port, the same adapter reconnects after its Close: the
                // callback and the event fire once each, and sends get through.
                adapter.Reconnect(() => callbacks++);
                Assert.Equal((1, 1), (callbacks, reconnects));
                Assert.True(adapter.IsConnected());
                adapter.Send(new byte[] { 5 });
                Assert.Equal(new byte[] { 5 }, Next(atListener));
                adapter.Close();
            }
        }

        [Fact]
        public void ListenerTakesEveryClientAndBroadcastsPastOneThatLeft()
        {
            int port = FreePort();
            var (listener, atListener) = Listen(port);
            using (listener)
            {
                var first = new TcpClient("127.0.0.1", port);
                var second = new TcpClient("127.0.0.1", port);
                first.GetStream().Write(new byte[] { 1 });
                second.GetStream().Write(new byte[] { 2 });
                // The two clients' bytes may arrive in either order, so they are sorted before
                // comparing.
                Assert.Equal(new[] { 1, 2 }, new[] { Next(atListener)[0], Next(atListener)[0] }.Select(b => (int)b).OrderBy(b => b));

                Thread.Sleep(200);
                listener.Send(new byte[] { 7 });
                Assert.Equal(7, first.GetStream().ReadByte());
                Assert.Equal(7, second.GetStream().ReadByte());

                // After the first client closes, two later broadcasts must both still reach the
                // second client, so a departed client does not stop sending to the rest.
                first.Close();
                Thread.Sleep(200);
                listener.Send(new byte[] { 8 });
                Thread.Sleep(200);
                listener.Send(new byte[] { 9 });
                Assert.Equal(8, second.GetStream().ReadByte());
                Assert.Equal(9, second.GetStream().ReadByte());

                // A client that closes its end is closed by the listener too.
                var stream = second.GetStream();
                // The timeout makes the read fail after two seconds instead of blocking if the
                // listener never closes its side.
                stream.ReadTimeout = 2000;
                second.Client.Shutdown(SocketShutdown.Send);
                Assert.Equal(-1, stream.ReadByte());
            }
            // A disposed listener frees its port.
            var again = new TcpListener(IPAddress.Any, port);
            again.Start();
            again.Stop();
        }

        [Fact]
        public void ControllerSendsThroughTheNamedAdapterOnly()
        {
            int port = FreePort();
            var (listener, atListener) = Listen(port);
            using (listener)
            {
                var adapter = new TcpDataAdapter(IPAddress.Loopback, port);
                var controller = new ConnectionController.HardwareController(new Dictionary<string, IHardwareAdapter> { ["pump"] = adapter });
                controller.Send("pump", new byte[] { 4 });
                Assert.Equal(new byte[] { 4 }, Next(atListener));
                // An adapter name that is not in the dictionary throws KeyNotFoundException.
                Assert.Throws<KeyNotFoundException>(() => controller.Send("heater", new byte[] { 4 }));
                adapter.Close();
            }
        }

        [Fact]
        public void HelperPacksEightBitsAndProbesTcpHosts()
        {
            // The first element is the lowest bit: bits 0 and 2 set give 1 + 4 = 5.
            Assert.Equal(0b0000_0101, NetworkHelper.ConvertToByte(new BitArray(new[] { true, false, true, false, false, false, false, false })));
            // Seven bits throw ArgumentException.
            Assert.Throws<ArgumentException>(() => NetworkHelper.ConvertToByte(new BitArray(7)));

            int port = FreePort();
            // The probe gives false on a free port and true once a listener holds it.
            Assert.False(NetworkHelper.IsTcpHostEnable("127.0.0.1", port));
            var open = new TcpListener(IPAddress.Loopback, port);
            open.Start();
            Assert.True(NetworkHelper.IsTcpHostEnable("127.0.0.1", port));
            // With the port open, the name localhost still gives false.
            Assert.False(NetworkHelper.IsTcpHostEnable("localhost", port));
            open.Stop();
        }
    }
}
