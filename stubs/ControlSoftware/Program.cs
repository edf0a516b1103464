// Stand-in for the complex's control software (not its code): binds a publisher at
// tcp://localhost:5009, connects a subscriber to tcp://localhost:5011 (the addresses the view's
// PubSubDistributor names), prints every message it receives as "TOPIC JSON" and takes commands:
// "send TYPE JSON", "wait SECONDS", "quit" (also at end of input).
using System;
using System.Globalization;
using System.Threading;
using HeatSmokeChamber.Messages;
using NetMQ;
using NetMQ.Sockets;
using Newtonsoft.Json;

namespace ControlSoftware
{
    public static class Program
    {
        public static void Main()
        {
            using (var publisher = new PublisherSocket("@tcp://localhost:5009"))
            using (var subscriber = new SubscriberSocket(">tcp://localhost:5011"))
            {
                subscriber.SubscribeToAnyTopic();
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            var topic = subscriber.ReceiveFrameString();
                            Console.WriteLine($"{topic} {subscriber.ReceiveFrameString()}");
                        }
                    }
                    catch (TerminatingException)
                    {
                        // The sockets were closed at quit.
                    }
                }) { IsBackground = true }.Start();

                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    var parts = line.Trim().Split(new[] { ' ' }, 3);
                    if (parts[0] == "wait" && parts.Length > 1)
                        Thread.Sleep(TimeSpan.FromSeconds(double.Parse(parts[1], CultureInfo.InvariantCulture)));
                    else if (parts[0] == "send" && parts.Length > 2)
                    {
                        var type = typeof(CheckConnectionMessage).Assembly.GetType($"HeatSmokeChamber.Messages.{parts[1]}");
                        if (type == null)
                        {
                            Console.WriteLine($"unknown message type: {parts[1]}");
                            continue;
                        }

                        var json = JsonConvert.SerializeObject(JsonConvert.DeserializeObject(parts[2], type));
                        publisher.SendMoreFrame(type.FullName).SendFrame(json);
                    }
                    else if (parts[0] != "") Console.WriteLine($"unknown command: {line}");
                }
            }

            NetMQConfig.Cleanup(false);
        }
    }
}
