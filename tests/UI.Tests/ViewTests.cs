/*
 * Drives the default scene's view with Player commands such as click, dblclick, hover, drag,
 * scroll and wait, then checks objects, materials, transforms and published messages. Capture
 * subscribes a list to one message type on MessageBus; SceneRun's Dispose clears the bus, so a
 * capture lasts for one test only. Tests that feed readings or sectors first join a ControlSide
 * through the handshake. Shown, Describe, DoorsOpen and Arrows read scene state by path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseComponents.Observer;
using Cameras;
using Cameras.Strategy;
using Doors;
using EffectsSystem;
using HeatSmokeChamber.Messages;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace UI.Tests
{
    /// <summary>
    /// The view's jobs, driven in the scene example's scene as a user would.
    /// </summary>
    public class ViewTests
    {
        /// <summary>
        /// An object counts as shown whenever Player.Find returns it; none of its components is
        /// checked.
        /// </summary>
        private static bool Shown(string path) => Player.Find(path) != null;

        /// <summary>
        /// Hides UnityEngine.Camera inside this class, so the full name is used wherever the
        /// camera's size or field of view is read.
        /// </summary>
        private static Transform Camera => UnityEngine.Camera.main.transform;

        /// <summary>
        /// Messages are added in the order the bus delivers them, so Count, Single and Last follow
        /// publication order.
        /// </summary>
        private static List<T> Capture<T>()
        {
            var messages = new List<T>();
            MessageBus.Subscriber<T>(messages.Add);
            return messages;
        }

        [Fact]
        public void DoubleClickSelectsARoomAndCommonZoomsBackOut()
        {
            using (var scene = new SceneRun())
            {
                // Two single clicks sixty frames apart do not count as a double-click, so the name
                // still shows the complex.
                scene.Do("click Rooms(Clone)/Maze");
                scene.Frames(60);
                scene.Do("click Rooms(Clone)/Maze");
                scene.Frames(1);
                Assert.Equal("Комплекс", scene.Text("Canvas/RoomName/Text"));

                scene.Do("dblclick Rooms(Clone)/Maze");
                // A double-click zooms to size 5 near x = -18. It turns on RoomToggle #2 and hides
                // the maze roof.
                scene.Until(() => UnityEngine.Camera.main.orthographicSize == 5 && Math.Abs(Camera.position.x + 18) < 0.1, "zoom to the maze");
                scene.Frames(1);
                Assert.Equal("Лабиринт", scene.Text("Canvas/RoomName/Text"));
                Assert.True(Shown("Canvas/Effects/Stroboscope"));
                Assert.False(Shown("Canvas/Effects/Manometer"));
                Assert.False(Shown("Rooms(Clone)/Maze/Roof"));
                Assert.True(scene.Get<Toggle>("Canvas/RoomToggles/RoomToggle(Clone)#2").isOn);

                // Choosing the pump room by toggle shows the maze roof again, clears toggle #2 and
                // moves the camera to near x = -6.
                scene.Do("click Canvas/RoomToggles/RoomToggle(Clone)#7");
                scene.Until(() => scene.Text("Canvas/RoomName/Text") == "Насосная", "pump room selected");
                Assert.True(Shown("Rooms(Clone)/Maze/Roof"));
                Assert.False(scene.Get<Toggle>("Canvas/RoomToggles/RoomToggle(Clone)#2").isOn);
                scene.Until(() => Math.Abs(Camera.position.x + 6) < 0.1, "move to the pump room");
                scene.Frames(1);

                // The first, unnumbered room toggle goes back to the complex and zooms out to at
                // least 12.
                scene.Do("click Canvas/RoomToggles/RoomToggle(Clone)");
                scene.Until(() => UnityEngine.Camera.main.orthographicSize >= 12, "zoom out");
                Assert.Equal("Комплекс", scene.Text("Canvas/RoomName/Text"));
            }
        }

        [Fact]
        public void EffectTogglesSwitchTheSelectedRoomsEffects()
        {
            using (var scene = new SceneRun())
            {
                var published = Capture<RoomEffectMessage>();
                scene.Do("dblclick Rooms(Clone)/Maze");
                scene.Frames(2);
                // Switching Light publishes one RoomEffectMessage that carries all seven of the
                // maze's effects, not only the one that changed.
                scene.Do("click Canvas/Effects/Light");
                Assert.True(scene.Get<Light>("Rooms(Clone)/Maze/Light/Lamp").enabled);
                Assert.Equal(7, published.Single().Effects.Count);

                scene.Do("click Canvas/Effects/Smoke");
                Assert.Equal("particles playing", Describe("Rooms(Clone)/Maze/Smoke/Particles"));
                // The stroboscope flips every 13 frames: on at first, off after 13, on again after
                // 26.
                scene.Do("click Canvas/Effects/Stroboscope");
                var strobe = scene.Get<Light>("Rooms(Clone)/Maze/Stroboscope/Lamp");
                Assert.True(strobe.enabled);
                scene.Frames(13);
                Assert.False(strobe.enabled);
                scene.Frames(13);
                Assert.True(strobe.enabled);

                // The pump room has no stroboscope, and its Light toggle is off. Going back to the
                // maze restores the maze's toggle state.
                scene.Do("dblclick Rooms(Clone)/Pumping");
                scene.Frames(2);
                Assert.False(scene.Get<Toggle>("Canvas/Effects/Light").isOn);
                Assert.False(Shown("Canvas/Effects/Stroboscope"));
                scene.Do("dblclick Rooms(Clone)/Maze");
                scene.Frames(2);
                Assert.True(scene.Get<Toggle>("Canvas/Effects/Light").isOn);

                scene.Do("click Canvas/Effects/Light");
                Assert.False(scene.Get<Light>("Rooms(Clone)/Maze/Light/Lamp").enabled);
                Assert.False(published.Last().Effects.Single(e => e.EffectType == EEffectType.Light).IsOn);
                // Four messages in all: Light on, Smoke, Stroboscope and Light off. Changing rooms
                // publishes none.
                Assert.Equal(4, published.Count);
            }
        }

        /// <summary>
        /// The show command returns fields split by '|'. The trimmed last field holds state such as
        /// "particles playing".
        /// </summary>
        private static string Describe(string path) => Player.Execute($"show {path}").Split('|').Last().Trim();

        [Fact]
        public void HeatLeaksBlockageAndManometerShowTheirEffects()
        {
            using (var scene = new SceneRun())
            {
                scene.Do("dblclick Rooms(Clone)/HeatChamber");
                scene.Frames(2);
                scene.Do("click Canvas/Effects/Heat");
                var shine = scene.Get<Light>("Rooms(Clone)/HeatChamber/Heat/Lamp");
                // The heat lamp brightens over time: its intensity after 20 frames is higher than
                // after 10.
                scene.Frames(10);
                float first = shine.intensity;
                scene.Frames(10);
                Assert.True(shine.enabled && shine.intensity > first);

                scene.Frames(60);
                scene.Do("dblclick Rooms(Clone)/Pumping");
                scene.Frames(2);
                scene.Do("click Canvas/Effects/Leak3");
                // Leak3 starts its second particle system and leaves Leak1 stopped.
                Assert.Equal("particles playing", Describe("Rooms(Clone)/Pumping/Leak3/Particles#2"));
                Assert.Equal("particles stopped", Describe("Rooms(Clone)/Pumping/Leak1/Particles"));
                scene.Do("click Canvas/Effects/Manometer");
                Assert.True(Shown("Rooms(Clone)/Pumping/Manometer/Manometer"));
                scene.Do("click Canvas/Effects/Compressor");
                Assert.True(scene.Get<Toggle>("Canvas/Effects/Compressor").isOn);

                scene.Frames(60);
                scene.Do("dblclick Rooms(Clone)/Maze2ndFloor");
                scene.Frames(2);
                scene.Do("click Canvas/Effects/Blockage");
                // After 2.1 seconds the blockage tubes have swung to 60 and 300 degrees, which is
                // 60 each way from level. A second click brings them back to 0.
                scene.Do("wait 2.1");
                Assert.Equal(60, Player.Find("Rooms(Clone)/Maze2ndFloor/Blockage/LeftTube").transform.eulerAngles.x, 1);
                Assert.Equal(300, Player.Find("Rooms(Clone)/Maze2ndFloor/Blockage/RightTube").transform.eulerAngles.x, 1);
                scene.Do("click Canvas/Effects/Blockage");
                scene.Do("wait 2.1");
                Assert.Equal(0, Player.Find("Rooms(Clone)/Maze2ndFloor/Blockage/LeftTube").transform.eulerAngles.x, 1);
            }
        }

        [Fact]
        public void AutomaticHeatFollowsTheHeatChamberReadingOncePerCrossing()
        {
            using (var scene = new SceneRun())
            using (var control = new ControlSide())
            {
                control.Connect(scene);
                var published = Capture<RoomEffectMessage>();
                scene.Do("dblclick Rooms(Clone)/HeatChamber");
                scene.Frames(2);
                scene.Do("click Canvas/Effects/AutomaticHeat");
                var heat = Player.Find("Rooms(Clone)/HeatChamber/Heat").GetComponent<Effect>();

                // A reading of 250 tenths is 25 degrees, below the 30 threshold, so automatic heat
                // turns on.
                control.Send(new TemperaturesMessage { HeatChamberTemperature = 250 });
                scene.Until(() => heat.IsOn, "heat on below 30");
                // 200 is still below 30, and 400 lies between 30 and 45, so the heat stays on.
                // Waiting for the label to read "40" proves the 400 reading was handled before the
                // check.
                control.Send(new TemperaturesMessage { HeatChamberTemperature = 200 });
                control.Send(new TemperaturesMessage { HeatChamberTemperature = 400 });
                scene.Do("click Canvas/CommonEffects/ShowTemperature(Clone)");
                scene.Until(() => scene.Text("TemperatureLabels/HeatChamberLabel") == "40", "reading 400 arrived");
                Assert.True(heat.IsOn);
                // 500 is above 45, so the heat turns off.
                control.Send(new TemperaturesMessage { HeatChamberTemperature = 500 });
                scene.Until(() => !heat.IsOn, "heat off above 45");
                scene.Frames(30);
                // Three messages is fewer than one per reading plus the click, which matches
                // switching only when a threshold is crossed.
                Assert.Equal(3, published.Count);
            }
        }

        [Fact]
        public void TemperatureBasedHeatRunsOnlyBelowItsMaximumWhileSwitchedOn()
        {
            using (var scene = new SceneRun())
            using (var control = new ControlSide())
            {
                control.Connect(scene);
                scene.Do("dblclick Rooms(Clone)/Maze");
                scene.Frames(2);
                var heat = Player.Find("Rooms(Clone)/Maze/Heat").GetComponent<Effect>();
                scene.Do("click Canvas/Effects/Heat");
                // In the maze, Heat runs as soon as its toggle is on.
                scene.Frames(1);
                Assert.True(heat.IsOn);

                // A reading of 500, that is 50 degrees, stops it; 400 lets it run again.
                control.Send(new TemperaturesMessage { LabirynthTemperature = 500 });
                scene.Until(() => !heat.IsOn, "stop above the maximum");
                control.Send(new TemperaturesMessage { LabirynthTemperature = 400 });
                scene.Until(() => heat.IsOn, "run again below it");

                // Once the toggle is off, a reading of 300 below the maximum does not start it.
                // Waiting for the label to read "30" makes sure that reading was handled.
                scene.Do("click Canvas/Effects/Heat");
                control.Send(new TemperaturesMessage { LabirynthTemperature = 300 });
                scene.Do("click Canvas/CommonEffects/ShowTemperature(Clone)");
                scene.Until(() => scene.Text("TemperatureLabels/MazeLabel") == "30", "reading 300 arrived");
                Assert.False(heat.IsOn);
                Assert.False(scene.Get<Light>("Rooms(Clone)/Maze/Heat/Lamp").enabled);
            }
        }

        [Fact]
        public void MotionSensorsLightTheirSectorsWithOneMarkerEach()
        {
            using (var scene = new SceneRun())
            using (var control = new ControlSide())
            {
                control.Connect(scene);
                // The fifth flag shows the tube. Sector 0 lights up with a marker child and the
                // highlighted wall material.
                control.Send(new SectorsMessage { Sectors = new[] { true, false, false, false, true } });
                scene.Until(() => Shown("Sectors Maze/Tube"), "tube shown");
                Assert.Equal("SectorOn", SceneRun.Material("Sectors Maze/Sensor 0"));
                Assert.True(Shown("Sectors Maze/Sensor 0/Marker(Clone)"));
                Assert.Equal("WallHighlighted", SceneRun.Material("Sectors Maze/Highlight"));
                Assert.Equal("SectorOff", SceneRun.Material("Sectors Maze/Sensor 1"));
                Assert.False(Shown("Sectors Maze/Sensor 1/Marker(Clone)"));
                Assert.Equal("Sector", SceneRun.Material("Sectors Maze1stFloor/Sensor 0"));

                // With all five flags false the tube is hidden, the marker removed and the
                // highlight returned to the wall's material instance.
                control.Send(new SectorsMessage { Sectors = new bool[5] });
                scene.Until(() => !Shown("Sectors Maze/Tube"), "tube hidden");
                Assert.Equal("SectorOff", SceneRun.Material("Sectors Maze/Sensor 0"));
                Assert.False(Shown("Sectors Maze/Sensor 0/Marker(Clone)"));
                Assert.Equal("Wall (Instance)", SceneRun.Material("Sectors Maze/Highlight"));

                control.Send(new SectorsMessage { Sectors = new[] { true, false, false, false, false } });
                scene.Until(() => Shown("Sectors Maze/Sensor 0/Marker(Clone)"), "marker shown again");
                // GetComponentsInChildren returns the sensor's own renderer first, and Skip(1)
                // drops it. Exactly one marker must remain after the sector is lit, cleared and
                // lit again.
                Assert.Single(Player.Find("Sectors Maze/Sensor 0").GetComponentsInChildren<MeshRenderer>().Skip(1));
            }
        }

        [Fact]
        public void TemperatureLabelsShowWholeDegreesAndFaceTheCamera()
        {
            using (var scene = new SceneRun())
            using (var control = new ControlSide())
            {
                control.Connect(scene);
                // Whole degrees are rounded, not cut off: 253 shows as 25 and 199 as 20.
                control.Send(new TemperaturesMessage { HeatChamberTemperature = 253, LabirynthTemperature = 199 });
                scene.Do("click Canvas/CommonEffects/ShowTemperature(Clone)");
                scene.Until(() => scene.Text("TemperatureLabels/HeatChamberLabel") == "25", "reading shown");
                Assert.Equal("20", scene.Text("TemperatureLabels/MazeLabel"));

                var label = Player.Find("TemperatureLabels/MazeLabel").transform;
                scene.Frames(1);
                // Atan2 gives -180 to 180, so adding 180 gives a yaw in the 0 to 360 range of
                // eulerAngles. The label's forward axis points straight away from the camera, and
                // a pitch of 0 keeps it upright.
                var toCamera = Camera.position - label.position;
                double yaw = Math.Atan2(toCamera.x, toCamera.z) * 180 / Math.PI + 180;
                Assert.Equal(yaw, label.eulerAngles.y, 1);
                Assert.Equal(0, label.eulerAngles.x, 3);

                // A second click on the same toggle hides the labels.
                scene.Do("click Canvas/CommonEffects/ShowTemperature(Clone)");
                Assert.False(Shown("TemperatureLabels/MazeLabel"));
            }
        }

        [Fact]
        public void DoorsHighlightOpenCloseAndReportEveryDoor()
        {
            using (var scene = new SceneRun())
            {
                var published = Capture<DoorsStatusMessage>();
                // Hovering over a door swaps its leaf to DoorSelected. A hover with no path
                // restores the leaf's material instance.
                scene.Do("hover Doors/Door 0");
                scene.Frames(1);
                Assert.Equal("DoorSelected", SceneRun.Material("Doors/Door 0/Leaf"));
                scene.Do("hover");
                scene.Frames(1);
                Assert.Equal("Door (Instance)", SceneRun.Material("Doors/Door 0/Leaf"));

                // Within 1.1 seconds, door 0's single leaf turns to 90 degrees, and door 3's two
                // leaves turn opposite ways, to 270 and 90.
                scene.Do("click Doors/Door 0");
                scene.Do("click Doors/Door 3");
                scene.Do("wait 1.1");
                Assert.Equal(90, Player.Find("Doors/Door 0/Leaf").transform.eulerAngles.y, 1);
                Assert.Equal(270, Player.Find("Doors/Door 3/Left").transform.eulerAngles.y, 1);
                Assert.Equal(90, Player.Find("Doors/Door 3/Right").transform.eulerAngles.y, 1);
                Assert.Equal(new[] { true, false, false, true }, published.Last().doorsOpeningStatus.Take(4));

                scene.Do("click Doors/Door 0");
                scene.Do("wait 1.1");
                Assert.Equal("DoorClosed", SceneRun.Material("Doors/Door 0/Leaf"));
                Assert.Equal(0, Player.Find("Doors/Door 0/Leaf").transform.eulerAngles.y, 1);
                // Each click sends one status message, three in all, each with twelve entries.
                Assert.Equal(3, published.Count);
                Assert.Equal(12, published.Last().doorsOpeningStatus.Length);
            }
        }

        /// <summary>
        /// Reads Opened on doors 0 to 11 in order, so each index equals the door number.
        /// </summary>
        private static bool[] DoorsOpen() =>
            Enumerable.Range(0, 12).Select(id => Player.Find($"Doors/Door {id}").GetComponent<Door>().Opened).ToArray();

        /// <summary>
        /// Lists "name:material" for each renderer below a sector. Skip(1) drops the sector's own
        /// renderer, which GetComponentsInChildren returns first.
        /// </summary>
        private static string[] Arrows(int sector) =>
            Player.Find($"Routes/Sector {sector}").GetComponentsInChildren<MeshRenderer>().Skip(1)
                .Select(r => $"{r.name}:{r.materials[0].name}").ToArray();

        [Fact]
        public void RoutesOpenTheirDoorsAndPlaceArrowsUntilAllDoorsChange()
        {
            using (var scene = new SceneRun())
            {
                scene.Do("click Canvas/RouteToggles/RouteToggle(Clone)");
                // The Select and Where pair turns open flags into door ids: route 1 opens doors 0
                // and 2.
                Assert.Equal(new[] { 0, 2 }, DoorsOpen().Select((open, id) => open ? id : -1).Where(id => id >= 0));
                Assert.Equal(new[] { "Arrow_0:ArrowStart" }, Arrows(0));
                Assert.Equal(new[] { "Arrow_1:Arrow", "Arrow_3:Arrow" }, Arrows(1));
                // Arrows in one sector stack downward from y = 1 in steps of 2/3 + 0.06: about
                // 0.2733, then -0.4533.
                var stacked = Player.Find("Routes/Sector 1").GetComponentsInChildren<Transform>().Skip(1).Select(t => t.localPosition.y).ToArray();
                Assert.Equal(new[] { 1 - (2f / 3 + 0.06f), 1 - 2 * (2f / 3 + 0.06f) }, stacked, new FloatComparer());
                Assert.Equal(new[] { "Arrow_4:ArrowStart" }, Arrows(3));
                Assert.Equal(90, Player.Find("Routes/Sector 3/Arrow_4").transform.localEulerAngles.y, 1);

                // Route 2 clears route 1's arrows, starts with Arrow_0 in sector 3 and opens doors
                // 1, 3 and 5.
                scene.Do("click Canvas/RouteToggles/RouteToggle(Clone)#2");
                scene.Frames(1);
                Assert.Empty(Arrows(0));
                Assert.Equal(new[] { "Arrow_0:ArrowStart" }, Arrows(3));
                Assert.Equal(new[] { 1, 3, 5 }, DoorsOpen().Select((open, id) => open ? id : -1).Where(id => id >= 0));

                // Opening every door removes the route's arrows. CloseAll takes effect without a
                // frame passing.
                scene.Do("click Canvas/OpenAll");
                scene.Frames(1);
                Assert.All(DoorsOpen(), Assert.True);
                Assert.Empty(Arrows(3));
                scene.Do("click Canvas/CloseAll");
                Assert.All(DoorsOpen(), Assert.False);
            }
        }

        [Fact]
        public void ARouteLeavesOutASectorWithoutARenderer()
        {
            // With Sector 2 inactive from the start, route 1's arrows are numbered without a gap:
            // sector 1 holds Arrow_1 and Arrow_2, and the start becomes Arrow_3 instead of
            // Arrow_4.
            using (var scene = new SceneRun(inactive: "Routes/Sector 2"))
            {
                scene.Do("click Canvas/RouteToggles/RouteToggle(Clone)");
                Assert.Equal(new[] { "Arrow_1:Arrow", "Arrow_2:Arrow" }, Arrows(1));
                Assert.Equal(new[] { "Arrow_3:ArrowStart" }, Arrows(3));
            }
        }

        /// <summary>
        /// Equals accepts floats less than 1e-4 apart. The constant hash keeps nearly equal values
        /// from landing in different buckets.
        /// </summary>
        private class FloatComparer : IEqualityComparer<float>
        {
            public bool Equals(float x, float y) => Math.Abs(x - y) < 1e-4;
            public int GetHashCode(float obj) => 0;
        }

        [Fact]
        public void CameraOrbitsZoomsAndSwitchesViews()
        {
            using (var scene = new SceneRun())
            {
                float distance = new Vector3(Camera.position.x, 0, Camera.position.z).magnitude;
                // A drag of 10 turns the yaw to 330 but keeps the horizontal distance from the
                // origin, so the camera orbits around the vertical axis.
                scene.Do("drag 10");
                scene.Frames(1);
                Assert.Equal(330, Camera.eulerAngles.y, 1);
                Assert.Equal(distance, new Vector3(Camera.position.x, 0, Camera.position.z).magnitude, 2);

                // One scroll step takes the size from 12 to 7. Ten steps the other way would give
                // 57, but the size stops at 20.
                scene.Do("scroll 1");
                scene.Frames(1);
                Assert.Equal(7, UnityEngine.Camera.main.orthographicSize);
                scene.Do("scroll -10");
                scene.Frames(1);
                Assert.Equal(20, UnityEngine.Camera.main.orthographicSize);

                // While the view is changing, the toggle is disabled and a second click does not
                // flip it. Once it is enabled again, the camera looks straight down at 90 degrees.
                scene.Do("click Canvas/ViewToggle");
                var toggle = scene.Get<Toggle>("Canvas/ViewToggle");
                Assert.False(toggle.enabled);
                Assert.Equal("TopView", scene.Get<Image>("Canvas/ViewToggle").sprite.name);
                Assert.Equal("Вид сверху", scene.Text("Canvas/ViewToggle/Label"));
                scene.Do("click Canvas/ViewToggle");
                Assert.True(toggle.isOn);
                scene.Until(() => toggle.enabled, "view change done");
                Assert.Equal(90, Camera.eulerAngles.x, 1);

                // Back in the side view the pitch is 29 degrees.
                scene.Do("click Canvas/ViewToggle");
                scene.Until(() => toggle.enabled, "view change done");
                Assert.Equal(29, Camera.eulerAngles.x, 1);
                Assert.Equal("Вид сбоку", scene.Text("Canvas/ViewToggle/Label"));

                scene.Do("dblclick Rooms(Clone)/Maze");
                scene.Frames(2);
                float yaw = Camera.eulerAngles.y;
                // Inside a room, dragging leaves the yaw unchanged.
                scene.Do("drag 10");
                scene.Frames(1);
                Assert.Equal(yaw, Camera.eulerAngles.y, 3);
                scene.Do("dblclick Rooms(Clone)/Pumping");
                // The camera still ends at the maze's side-view target after the pump room
                // double-click. The target is computed as the strategy computes it, with the 5
                // given here.
                var maze = new SideViewCameraStrategy(Camera, 5).GetTargetVector(Player.Find("Rooms(Clone)/Maze/Center").transform.position);
                scene.Until(() => (Camera.position - maze).magnitude < 0.01, "the first move finished");
                scene.Frames(1);

                scene.Do("click Canvas/RoomToggles/RoomToggle(Clone)");
                var complex = new SideViewCameraStrategy(Camera, 5).GetTargetVector(Player.Find("Rooms(Clone)/Common/Center").transform.position);
                // Only x and z are compared when the camera returns over the complex.
                scene.Until(() => Math.Abs(Camera.position.x - complex.x) <= 0.1 && Math.Abs(Camera.position.z - complex.z) <= 0.1, "back over the complex");
            }
        }

        [Fact]
        public void PerspectiveFocusZoomsByFieldOfView()
        {
            using (var scene = new SceneRun("Chita", ECameraFocusType.Perspective))
            {
                Assert.False(UnityEngine.Camera.main.orthographic);
                scene.Do("dblclick Rooms(Clone)/Maze");
                // With perspective focus, selecting a room narrows the field of view to 30 instead
                // of changing an orthographic size.
                scene.Until(() => UnityEngine.Camera.main.fieldOfView == 30, "narrowed to the room");
            }
        }

        [Fact]
        public void AmbientSoundLoopsWhileItsToggleIsOn()
        {
            using (var scene = new SceneRun())
            {
                const string path = "Canvas/AudioToggles/AudioToggle(Clone)#2";
                scene.Do($"click {path}");
                // While on, the second audio toggle's sound plays in a loop and the toggle shows
                // the SoundOn sprite. When off, the sound stops and the toggle shows no sprite.
                Assert.Contains("| sound Ветер playing loop |", Player.Execute($"show {path}"));
                Assert.Equal("SoundOn", scene.Get<Image>(path).sprite.name);

                scene.Do($"click {path}");
                Assert.Contains("| sound Ветер stopped loop |", Player.Execute($"show {path}"));
                Assert.Null(scene.Get<Image>(path).sprite);
            }
        }

        [Fact]
        public void ExitButtonQuitsThePlayer()
        {
            using (var scene = new SceneRun())
            {
                scene.Do("click Canvas/Exit");
                // Player.Quitted is how this test checks that the Exit click asked the player to
                // quit.
                Assert.True(Player.Quitted);
            }
        }

        [Fact]
        public void LeaksPanelHidesTheRoutesWhileShown()
        {
            using (var scene = new SceneRun())
            {
                // The routes stay hidden while the leaks panel is shown and come back when it
                // closes.
                scene.Do("click Canvas/LeaksToggle");
                Assert.True(Shown("Canvas/LeaksPanel"));
                Assert.False(Shown("Routes"));
                scene.Do("click Canvas/LeaksToggle");
                Assert.True(Shown("Routes"));
            }
        }
    }
}
