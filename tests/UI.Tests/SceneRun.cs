using System;
using System.Diagnostics;
using BaseComponents.Observer;
using Cameras;
using NetMQ;
using NetMQ.Sockets;
using HeatSmokeChamber.Messages;
using Newtonsoft.Json;
using Scene;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UI.Tests
{
    /// <summary>
    /// The scene example's scene, built by the same builder and driven by the player without its
    /// thread; unloaded, every object destroyed, when the test ends.
    /// </summary>
    public sealed class SceneRun : IDisposable
    {
        /// <param name="inactive">the path of an object set inactive before the scene wakes</param>
        public SceneRun(string site = "Chita", ECameraFocusType focusType = ECameraFocusType.Orthographic, bool waitForLoading = true, string inactive = null)
        {
            SceneBuilder.Build(site, focusType);
            if (inactive != null) Player.Find(inactive).SetActive(false);
            Player.Load();
            if (waitForLoading) Until(() => Player.Find("Canvas/LoadingWindow(Clone)") == null, "loading");
        }

        public string Do(string command) => Player.Execute(command);

        public T Get<T>(string path) => Player.Find(path).GetComponent<T>();

        public string Text(string path) => Get<TMP_Text>(path).text;

        public void Frames(int count) => Player.RunFrames(count);

        /// <summary>
        /// The first material the object's renderer shows.
        /// </summary>
        public static string Material(string path) => Player.Find(path).GetComponent<MeshRenderer>().materials[0].name;

        public void Until(Func<bool> condition, string what, int maxFrames = 600)
        {
            for (int i = 0; i < maxFrames && !condition(); i++) Player.RunFrame();
            Assert.True(condition(), $"{what} did not happen");
        }

        public void Dispose()
        {
            Player.Unload();
            MessageBus.Clear();
        }
    }

    /// <summary>
    /// The control software's side of the link: a publisher bound where the view subscribes and a
    /// subscriber connected where the view publishes.
    /// </summary>
    public sealed class ControlSide : IDisposable
    {
        private readonly PublisherSocket publisher = new PublisherSocket("@tcp://localhost:5009");
        private readonly SubscriberSocket subscriber = new SubscriberSocket(">tcp://localhost:5011");

        public ControlSide() => subscriber.SubscribeToAnyTopic();

        public void Send<T>(T message) => Send(typeof(T).FullName, JsonConvert.SerializeObject(message));

        public void Send(string topic, string json) => publisher.SendMoreFrame(topic).SendFrame(json);

        /// <summary>
        /// The next message with this topic within the time, or null.
        /// </summary>
        public T Receive<T>(SceneRun scene, int milliseconds = 3000) where T : class
        {
            var clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < milliseconds)
            {
                scene?.Frames(1);
                if (!subscriber.TryReceiveFrameString(TimeSpan.FromMilliseconds(10), out var topic)) continue;
                var json = subscriber.ReceiveFrameString();
                if (topic == typeof(T).FullName) return JsonConvert.DeserializeObject<T>(json);
            }

            return null;
        }

        /// <summary>
        /// Sends the handshake until the view echoes it, so both directions are joined.
        /// </summary>
        public CheckConnectionMessage Connect(SceneRun scene)
        {
            CheckConnectionMessage echo = null;
            for (int i = 0; i < 30 && echo == null; i++)
            {
                Send(new CheckConnectionMessage { IsTryConnection = true });
                echo = Receive<CheckConnectionMessage>(scene, 200);
            }

            Assert.NotNull(echo);
            return echo;
        }

        public void Dispose()
        {
            publisher.Dispose();
            subscriber.Dispose();
        }
    }
}
