/*
 * Checks start-up and the connection handshake in the default Chita scene. One test reads the
 * loading window before it closes, then checks the loaded rooms, toggles, labels and camera size;
 * the other drives the connection indicator through a ControlSide.
 */
using HeatSmokeChamber.Messages;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace UI.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartUpLoadsEveryPartAndShowsTheOverview()
        {
            // With waitForLoading false the loading window is still up and its text can be read.
            // Seven frames add one dot to it.
            using (var scene = new SceneRun(waitForLoading: false))
            {
                var loading = scene.Get<TMP_Text>("Canvas/LoadingWindow(Clone)/Text");
                Assert.Equal("Загрузка.", loading.text);
                scene.Frames(7);
                Assert.Equal("Загрузка..", loading.text);
                scene.Until(() => Player.Find("Canvas/LoadingWindow(Clone)") == null, "loading");

                Assert.NotNull(Player.Find("Rooms(Clone)/Maze"));
                Assert.NotNull(Player.Find("PubSub(Clone)"));
                Assert.Equal("2", scene.Text("Canvas/RouteToggles/RouteToggle(Clone)#2/Number"));
                Assert.Equal("Ветер", scene.Text("Canvas/AudioToggles/AudioToggle(Clone)#2/Name"));
                Assert.Equal("Емкость", scene.Text("Canvas/RoomToggles/RoomToggle(Clone)#12/Label"));
                Assert.NotNull(Player.Find("Canvas/RoomToggles/ShowTemperature(Clone)"));
                Assert.NotNull(Player.Find("Canvas/CommonEffects/ShowTemperature(Clone)"));
                Assert.Equal("Комплекс", scene.Text("Canvas/RoomName/Text"));
                // The overview starts at orthographic size 12, the size the view tests zoom back
                // out to.
                Assert.Equal(12, Camera.main.orthographicSize);
            }
        }

        [Fact]
        public void HandshakeIsEchoedAndShownUntilTheSoftwareCloses()
        {
            using (var scene = new SceneRun())
            using (var control = new ControlSide())
            {
                var indicator = scene.Get<Image>("Canvas/ConnectionStatus");
                // The colour before the handshake is kept as the disabled colour, to compare
                // against once the link closes.
                var disabled = indicator.color;
                Assert.True(control.Connect(scene).IsConnected);
                // Connected shows green at full strength with no red.
                scene.Until(() => indicator.color.g == 1 && indicator.color.r == 0, "enabled colour");

                // A message that cannot be read stops nothing: the next handshake is echoed.
                control.Send(typeof(CheckConnectionMessage).FullName, "{");
                control.Connect(scene);

                // After CloseConnection the indicator returns to the disabled red, and the close
                // message itself gets no echo within half a second.
                control.Send(new CheckConnectionMessage { CloseConnection = true });
                scene.Until(() => indicator.color.r == disabled.r, "disabled colour");
                Assert.Null(control.Receive<CheckConnectionMessage>(scene, 500));
            }
        }
    }
}
