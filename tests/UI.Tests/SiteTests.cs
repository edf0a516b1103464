/*
 * Runs each site's scene against a ControlSide on the local link and checks what the view
 * publishes and shows. OnWire builds the scene, joins both directions with the handshake, then
 * hands both ends to a test body. Switch selects a room, clicks an effect and waits for the typed
 * message that effect sends. SingleMaze and Temperatures hold the door, sector and temperature
 * checks that several sites share. Tests in this assembly run one at a time, because every scene
 * uses the static Player and MessageBus and the two fixed ports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BaseComponents.Observer;
using Doors;
using EffectsSystem;
using HeatSmokeChamber.Messages;
using Rooms;
using UnityEngine;
using Xunit;

namespace UI.Tests
{
    /// <summary>
    /// Each site's distributor on the wire: one effect and one door switched through the player, one
    /// sector message sent, and what arrives and what the scene shows checked.
    /// </summary>
    public class SiteTests
    {
        /// <summary>
        /// The handshake runs before the body so both directions are joined before anything is sent
        /// or awaited. Disposal runs in reverse order, closing the sockets before the scene
        /// unloads.
        /// </summary>
        private static void OnWire(string site, Action<SceneRun, ControlSide> test)
        {
            using (var scene = new SceneRun(site))
            using (var control = new ControlSide())
            {
                control.Connect(scene);
                test(scene, control);
            }
        }

        /// <summary>
        /// Returns the next message of type T within Receive's default three seconds, or null if
        /// none arrives, so a missing message fails at the caller's assertion rather than here.
        /// </summary>
        private static T Switch<T>(SceneRun scene, ControlSide control, string room, string effect) where T : class
        {
            scene.Do($"dblclick Rooms(Clone)/{room}");
            scene.Frames(2);
            scene.Do($"click Canvas/Effects/{effect}");
            return control.Receive<T>(scene);
        }

        /// <summary>
        /// For sites with a single maze, opening Door 1 reports the second slot as true and leaves
        /// StandardDoors null. The five sector flags light sensor 0, leave sensor 1 off and show
        /// the tube. The first-floor sensor keeps its plain Sector material.
        /// </summary>
        private static void SingleMaze(SceneRun scene, ControlSide control)
        {
            scene.Do("click Doors/Door 1");
            var doors = control.Receive<DoorsMessage>(scene);
            Assert.Equal(new[] { false, true, false }, doors.Doors.Take(3));
            Assert.Null(doors.StandardDoors);

            control.Send(new SectorsMessage { Sectors = new[] { true, false, false, false, true } });
            // Until is needed because the sector message crosses the socket and is handled on a
            // later frame.
            scene.Until(() => SceneRun.Material("Sectors Maze/Sensor 0") == "SectorOn", "sector 0 lit");
            Assert.Equal("SectorOff", SceneRun.Material("Sectors Maze/Sensor 1"));
            Assert.NotNull(Player.Find("Sectors Maze/Tube"));
            Assert.Equal("Sector", SceneRun.Material("Sectors Maze1stFloor/Sensor 0"));
        }

        /// <summary>
        /// Readings are in tenths of a degree, so 253 must show as 25. The Temperatures array is
        /// sent empty rather than left out.
        /// </summary>
        private static void Temperatures(SceneRun scene, ControlSide control, string expected)
        {
            control.Send(new TemperaturesMessage { HeatChamberTemperature = 253, LabirynthTemperature = 400, Temperatures = new int[0] });
            scene.Do("click Canvas/CommonEffects/ShowTemperature(Clone)");
            scene.Until(() => scene.Text("TemperatureLabels/HeatChamberLabel") == expected, "temperature shown");
        }

        [Fact]
        public void Chita()
        {
            OnWire("Chita", (scene, control) =>
            {
                // In Chita the Smoke effect arrives in a SmokeChamberMessage with Smoke set and
                // Light clear.
                var maze = Switch<SmokeChamberMessage>(scene, control, "Maze", "Smoke");
                Assert.True(maze.Smoke && !maze.Light);
                SingleMaze(scene, control);
                Temperatures(scene, control, "25");
                // The maze reading of 400 tenths shows as 40.
                Assert.Equal("40", scene.Text("TemperatureLabels/MazeLabel"));
            });
        }

        [Fact]
        public void Moscow()
        {
            OnWire("Moscow", (scene, control) =>
            {
                Assert.True(Switch<HeatChamberMessage>(scene, control, "HeatChamber", "Heat").Heat);
                // In Moscow fast ventilation leaves SecondVent clear, unlike in PrimorskiyNew.
                var vent = Switch<HeatChamberMessage>(scene, control, "HeatChamber", "VentilationFast");
                Assert.False(vent.SecondVent);
                SingleMaze(scene, control);
                Temperatures(scene, control, "25");
            });
        }

        [Fact]
        public void Murmansk()
        {
            OnWire("Murmansk", (scene, control) =>
            {
                var maze = Switch<SmokeChamberMessage>(scene, control, "Maze", "SmokeGeneratorHeat");
                Assert.False(maze.SmokeHeater);
                Assert.NotNull(Switch<ControlPanelMessage>(scene, control, "ControlRoom", "VentilationSlow"));
                // Unlike the shared helper, this message leaves out the Temperatures array. The
                // label still reads 0 after the later sector message has been handled.
                control.Send(new TemperaturesMessage { HeatChamberTemperature = 253, LabirynthTemperature = 400 });
                scene.Do("click Canvas/CommonEffects/ShowTemperature(Clone)");
                // The sector message sent after the temperatures has arrived by the end of this.
                SingleMaze(scene, control);
                Assert.Equal("0", scene.Text("TemperatureLabels/HeatChamberLabel"));
            });
        }

        [Fact]
        public void PrimorskiyNew()
        {
            OnWire("PrimorskiyNew", (scene, control) =>
            {
                // In PrimorskiyNew fast ventilation sets SecondVent but not Vent.
                var heat = Switch<HeatChamberMessage>(scene, control, "HeatChamber", "VentilationFast");
                Assert.True(heat.SecondVent && !heat.Vent);
                SingleMaze(scene, control);
                Temperatures(scene, control, "25");
            });
        }

        [Fact]
        public void Omsk()
        {
            OnWire("Omsk", (scene, control) =>
            {
                // Leak2 publishes a PumpRoomMessage with the compressor off, followed by a
                // PumpValvesMessage in which the second of four valves is open.
                var pump = Switch<PumpRoomMessage>(scene, control, "Pumping", "Leak2");
                Assert.False(pump.Сompressor);
                Assert.Equal(new[] { false, true, false, false }, control.Receive<PumpValvesMessage>(scene).Valves);
                Assert.False(Switch<GasStorageRoomMessage>(scene, control, "GasStorage", "VentilationFast").GasStorageValve);
                Assert.True(Switch<SmokeChamberFullHeightMessage>(scene, control, "Maze2ndFloor", "CurtainsGate").CurtainsGate);

                // Omsk reports four standard doors, so door 5 lands in the full-height array at
                // index 5 - 4 = 1.
                scene.Do("click Doors/Door 5");
                var doors = control.Receive<DoorsMessage>(scene);
                Assert.Equal(4, doors.StandardDoors.Length);
                Assert.True(doors.FullHeightDoors[1]);

                // The two sector flags come before the two motion-sensor flags, so the second
                // motion sensor is second-floor sensor 2 + 1 = 3. Sector 0 lights sensor 0, and
                // the single-maze Sectors Maze is left untouched.
                control.Send(new FullHeightSectorsMessage { Sectors = new[] { true, false }, MotionSensorsCount = 2, MotionSensors = new[] { false, true } });
                scene.Until(() => SceneRun.Material("Sectors Maze2ndFloor/Sensor 3") == "SectorOn", "motion sensor lit");
                Assert.Equal("SectorOn", SceneRun.Material("Sectors Maze2ndFloor/Sensor 0"));
                Assert.Equal("Sector", SceneRun.Material("Sectors Maze/Sensor 0"));
                Temperatures(scene, control, "25");
            });
        }

        [Fact]
        public void Dushanbe()
        {
            OnWire("Dushanbe", (scene, control) =>
            {
                // In Dushanbe CurtainsGate reports false, where Omsk reports true. The pump room
                // Light toggle reports the light and compressor on and the heat off.
                Assert.True(Switch<ContainerRoomMessage>(scene, control, "WaterRoom", "SolenoidValve").SolenoidValve);
                Assert.False(Switch<SmokeChamberFullHeightMessage>(scene, control, "Maze2ndFloor", "CurtainsGate").CurtainsGate);
                var pump = Switch<PumpRoomMessage>(scene, control, "Pumping", "Light");
                Assert.True(pump.PumpLight && pump.Сompressor && !pump.PumpHeat);

                // With six standard doors, door 5 is the last standard slot, index 5.
                scene.Do("click Doors/Door 5");
                var doors = control.Receive<DoorsMessage>(scene);
                Assert.Equal(6, doors.StandardDoors.Length);
                Assert.True(doors.StandardDoors[5]);

                control.Send(new StandardSectorsMessage { Sectors = new[] { false, true, false } });
                scene.Until(() => SceneRun.Material("Sectors Maze1stFloor/Sensor 1") == "SectorOn", "sector lit");
                // Pressures are in tenths and shown with one decimal: 253 reads 25.3 and 7 reads
                // 0.7.
                control.Send(new PressuresMessage { Pressures = new[] { 253, 7 } });
                scene.Do("click Canvas/Effects/Manometer");
                // The && order stops Text from being read while the manometer is not yet shown,
                // since Get would fail on a missing object.
                scene.Until(() => Player.Find("Rooms(Clone)/Pumping/Manometer/Manometer") != null
                                  && scene.Text("Rooms(Clone)/Pumping/Manometer/Manometer/Value1") == "25.3", "pressures shown");
                Assert.Equal("0.7", scene.Text("Rooms(Clone)/Pumping/Manometer/Manometer/Value2"));
                Temperatures(scene, control, "25");
            });
        }

        /// <summary>
        /// One first-floor message places the motion sensors differently per site: Dushanbe shows
        /// the tube and leaves sensor 4 unlit, while Omsk lights sensor 4 and shows no tube.
        /// Comparing each part with tubeFirst lets one condition cover both sites.
        /// </summary>
        [Theory]
        [InlineData("Omsk", false)]
        [InlineData("Dushanbe", true)]
        public void FirstFloorMotionSensorsFollowEachSitesOrder(string site, bool tubeFirst)
        {
            OnWire(site, (scene, control) =>
            {
                control.Send(new StandardSectorsMessage { Sectors = new bool[3], MotionSensorTube = true });
                scene.Until(() => (Player.Find("Sectors Maze1stFloor/Tube") != null) == tubeFirst
                                  && (SceneRun.Material("Sectors Maze1stFloor/Sensor 4") == "SectorOn") != tubeFirst, "motion sensors");
            });
        }

        /// <summary>
        /// Reads MessageBus's private static eventAggregator and that aggregator's private
        /// delegates dictionary by reflection. Renaming either field breaks this test. The indexer
        /// throws if a type was never subscribed, so both keys must exist with null values once
        /// Player.Unload has run.
        /// </summary>
        [Theory]
        [InlineData("Moscow")]
        [InlineData("Murmansk")]
        [InlineData("PrimorskiyNew")]
        public void AnUnloadedSceneLeavesNoListenerOfRoomMessages(string site)
        {
            using (new SceneRun(site))
            {
                Player.Unload();
                var aggregator = typeof(MessageBus).GetField("eventAggregator", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                var listeners = (Dictionary<Type, Delegate>)typeof(EventsAggregator).GetField("delegates", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(aggregator);
                Assert.Null(listeners[typeof(RoomEffectMessage)]);
                Assert.Null(listeners[typeof(RoomDataMessage)]);
            }
        }

        /// <summary>
        /// Publishes on the bus directly. Ten door flags send no DoorsMessage within half a second.
        /// Eleven flags, Omsk's 4 standard doors plus 7 full-height ones, send one with a
        /// seven-entry FullHeightDoors.
        /// </summary>
        [Fact]
        public void DoorsGoOutOnlyOnceElevenAreReported()
        {
            OnWire("Omsk", (scene, control) =>
            {
                MessageBus.Publish(new DoorsStatusMessage(new bool[10]));
                Assert.Null(control.Receive<DoorsMessage>(scene, 500));
                MessageBus.Publish(new DoorsStatusMessage(new bool[11]));
                Assert.Equal(7, control.Receive<DoorsMessage>(scene).FullHeightDoors.Length);
            });
        }
    }
}
