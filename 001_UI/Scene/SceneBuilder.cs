using System;
using System.Collections.Generic;
using System.Linq;
using AudioSystem.Data;
using BaseComponents;
using BaseComponents.Container;
using BaseComponents.Coroutines;
using BaseComponents.SceneBuilder;
using BaseComponents.SceneBuilder.Data;
using BaseComponents.SceneBuilder.Loaders;
using Cameras;
using Doors;
using EffectsSystem;
using EffectsSystem.CommonEffects;
using EffectsSystem.EffectsView;
using PubSub;
using Rooms;
using RouteSystem;
using Sectors;
using TMPro;
using UI;
using UI.Audio;
using UI.EffectsControl;
using UI.EffectsControl.CommonEffects;
using UI.EffectsControl.CommonEffects.Temperature;
using UI.Rooms;
using UI.Route;
using UI.ViewControl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Scene
{
    /// <summary>
    /// The host's part: what the Unity scene and its assets hold, built in code. Every behaviour
    /// comes from the project's scripts; the art is blank placeholders.
    /// </summary>
    public static class SceneBuilder
    {
        /// <summary>
        /// Effect types each room holds: every type that any site's distributor reads for it.
        /// </summary>
        private static readonly Dictionary<ERoomName, EEffectType[]> RoomEffects = new Dictionary<ERoomName, EEffectType[]>
        {
            [ERoomName.Common] = new EEffectType[0],
            [ERoomName.Maze] = Types("Stroboscope Heat Light Smoke VentilationFast VentilationSlow SmokeGeneratorHeat"),
            [ERoomName.HeatChamber] = Types("Heat Light VentilationSlow VentilationFast AutomaticHeat"),
            [ERoomName.ControlRoom] = Types("VentilationSlow"),
            [ERoomName.Maze1stFloor] = Types("Smoke SmokeGeneratorHeat Heat Light VentilationSlow VentilationFast Stroboscope"),
            [ERoomName.Maze2ndFloor] = Types("Smoke Light SmokeGeneratorHeat Heat VentilationSlow VentilationFast Blockage CurtainsGate Stroboscope"),
            [ERoomName.Pumping] = Types("VentilationSlow Light VentilationFast Compressor Leak1 Leak2 Leak3 Leak4 Manometer"),
            [ERoomName.Well] = Types("Smoke Light SmokeGeneratorHeat"),
            [ERoomName.BoilerRoom] = Types("Light VentilationSlow VentilationFast"),
            [ERoomName.GasStorage] = Types("VentilationFast"),
            [ERoomName.FireFight] = Types("Light VentilationSlow VentilationFast"),
            [ERoomName.WaterRoom] = Types("Light SolenoidValve"),
        };

        private static GameObject prefabs;

        public static void Build(string site, ECameraFocusType focusType)
        {
            var distributorType = typeof(PubSubDistributor).Assembly.GetType("PubSub.PubSubDistributor" + site)
                                  ?? throw new ArgumentException($"unknown site {site}");
            prefabs = Go("Prefabs");
            prefabs.SetActive(false);
            float overviewSize = focusType == ECameraFocusType.Orthographic ? 12 : 60;
            float roomSize = focusType == ECameraFocusType.Orthographic ? 5 : 30;

            var cameraObject = Go("Main Camera", null, typeof(Camera));
            Set(cameraObject.GetComponent<Camera>(), "orthographicSize", overviewSize, "fieldOfView", overviewSize);
            cameraObject.tag = "MainCamera";
            cameraObject.transform.position = new Vector3(0, 4.554f, -12.778f);
            cameraObject.transform.eulerAngles = new Vector3(29, 0, 0);
            var settings = Set(new CameraMovementSettings(), "SwapSpeed", 2f, "MoveSpeed", 0.5f, "FocusSpeed", 0.5f,
                "RotateSpeed", 3f, "MinAngleX", 10f, "HalfAngleX", 45f, "MaxAngleX", 90f, "MaxZoom", 20f, "MinZoom", 2f, "ZoomSpeed", 5f);
            var cameraController = Add<CameraController>(cameraObject, "settings", settings);
            Go("EventSystem", null, typeof(EventSystem));
            Go("UnityMainThread", null, typeof(UnityMainThread));
            Go("CoroutineSupport", null, typeof(CoroutineSupport));

            var rooms = BuildRooms(overviewSize, roomSize);
            var distributor = (PubSubDistributor)Go("PubSub", prefabs.transform).AddComponent(distributorType);
            var doors = BuildDoors();
            var routes = BuildRoutes(doors);
            BuildSectors(ERoomName.Maze, 5, 4, new Vector3(-6, 0, 0));
            BuildSectors(ERoomName.Maze1stFloor, 7, 3, new Vector3(6, 0, 0));
            BuildSectors(ERoomName.Maze2ndFloor, 4, -1, new Vector3(6, 3, 0));
            var labels = Go("TemperatureLabels");
            var heatLabel = Add<TextMeshPro>(Go("HeatChamberLabel", labels.transform), "m_text", "0");
            var mazeLabel = Add<TextMeshPro>(Go("MazeLabel", labels.transform), "m_text", "0");
            mazeLabel.transform.position = new Vector3(-6, 2, 0);
            heatLabel.transform.position = new Vector3(6, 2, 12);
            Add<TemperatureRoomLabel>(labels, "heatChamberLabel", heatLabel, "smokeChamberLabel", mazeLabel);
            Add<TemperatureLabelVisualization>(labels, "labels", new[] { heatLabel, mazeLabel });

            var canvas = Go("Canvas", null, typeof(Canvas));
            var ui = BuildUi(canvas.transform, routes.routes, out var loaders, out var commonEffects);
            var data = Set(ScriptableObject.CreateInstance<SceneData>(), "Container", rooms, "PubSub", distributor,
                "Routes", routes.storage, "Sounds", Sounds(), "RoomViewTogglesStorage", RoomToggleSpecifications(),
                "CommonEffects", commonEffects, "FocusType", focusType, "CameraOffset", 5f);
            var starter = Add<GameStarter>(Go("GameStarter"), "sceneData", data, "uiCanvas", canvas.GetComponent<Canvas>(),
                "loadingWindowPrefab", LoadingWindow(), "loaders", loaders);
            Set(cameraController, "gameStarter", starter);
            Set(ui, "gameStarter", starter);
        }

        private static EEffectType[] Types(string names) =>
            names.Split(' ').Select(n => (EEffectType)Enum.Parse(typeof(EEffectType), n)).ToArray();

        private static GameObject Go(string name, Transform parent = null, params Type[] components)
        {
            var gameObject = new GameObject(name, components);
            gameObject.transform.parent = parent;
            return gameObject;
        }

        private static T Add<T>(GameObject gameObject, params object[] fields) where T : Component =>
            Set(gameObject.AddComponent<T>(), fields);

        private static T Set<T>(T target, params object[] fields)
        {
            for (int i = 0; i < fields.Length; i += 2) Inspector.Set(target, (string)fields[i], fields[i + 1]);
            return target;
        }

        private static MeshRenderer Mesh(GameObject gameObject, string material)
        {
            var renderer = gameObject.GetComponent<MeshRenderer>() ?? gameObject.AddComponent<MeshRenderer>();
            renderer.materials = new[] { new Material(material) };
            return renderer;
        }

        private static RoomsController BuildRooms(float overviewSize, float roomSize)
        {
            var container = Go("Rooms", prefabs.transform);
            var rooms = new List<Room>();
            var highlighted = new Material("RoomSelected");
            foreach (var pair in RoomEffects)
            {
                int index = rooms.Count;
                var roomObject = Go(pair.Key.ToString(), container.transform);
                roomObject.transform.position = index == 0 ? Vector3.zero : new Vector3((index - 1) % 4 * 12 - 18, 0, (index - 1) / 4 * 12 - 6);
                Mesh(roomObject, "Room");
                Add<SelectableRoomView>(roomObject, "selectedMaterial", highlighted);
                var room = roomObject.AddComponent<Room>();
                var center = Add<RoomCenterPoint>(Go("Center", roomObject.transform));
                var roof = Go("Roof", roomObject.transform);
                Mesh(roof, "Roof");
                var effects = pair.Value.Select(type => BuildEffect(roomObject, type, room)).ToList();
                var controller = Add<RoomEffectsController>(roomObject, "effects", effects);
                Set(room, "roomName", pair.Key, "focusSize", index == 0 ? overviewSize : roomSize, "centerPoint", center,
                    "roomEffectsController", controller, "objectToHideOnSelects", new List<GameObject> { roof });
                rooms.Add(room);
            }

            return Add<RoomsController>(container, "defaultRoomView", ERoomName.Common, "rooms", rooms);
        }

        private static Effect BuildEffect(GameObject roomObject, EEffectType type, Room room)
        {
            var effectObject = Go(type.ToString(), roomObject.transform);
            var effect = roomObject.name == nameof(ERoomName.Maze) && type == EEffectType.Heat
                ? Add<TemperatureBasedEffect>(effectObject, "maxTemp", 450, "autoTurnOffOnMaxTemp", true, "tempSensorName", ERoomName.Maze)
                : effectObject.AddComponent<Effect>();
            EffectVisualization visualization;
            switch (type)
            {
                case EEffectType.Light:
                    visualization = Add<LightEffectVisualization>(effectObject, "lights", new List<Light> { Lamp(effectObject) });
                    break;
                case EEffectType.Stroboscope:
                    visualization = Add<FlickerEffectVisualization>(effectObject, "flicker", Lamp(effectObject), "delay", 0.2f);
                    break;
                case EEffectType.Heat:
                    visualization = Add<HeatEffectVisualization>(effectObject, "maxIntensity", 4f, "effectSpeed", 2f, "shine", Lamp(effectObject));
                    break;
                case EEffectType.AutomaticHeat:
                    visualization = Add<AutomaticHeatVisualization>(effectObject, "currentRoom", room);
                    break;
                case EEffectType.Leak1:
                case EEffectType.Leak2:
                case EEffectType.Leak3:
                case EEffectType.Leak4:
                    visualization = Add<LeakEffect>(effectObject, "particles", new List<ParticleSystem> { Particles(effectObject), Particles(effectObject) });
                    break;
                case EEffectType.Blockage:
                    var left = Go("LeftTube", effectObject.transform);
                    var right = Go("RightTube", effectObject.transform);
                    visualization = Add<BlockageEffect>(effectObject, "maxAngle", 60, "timeToClose", 2f, "leftTube", left, "rightTube", right);
                    break;
                case EEffectType.Compressor:
                    visualization = effectObject.AddComponent<CompressorEffect>();
                    break;
                case EEffectType.Manometer:
                    var manometer = Go("Manometer", effectObject.transform);
                    var values = Enumerable.Range(1, 4).Select(i => (TMP_Text)Add<TextMeshPro>(Go($"Value{i}", manometer.transform))).ToArray();
                    visualization = Add<ManometerVisualization>(manometer, "values", values);
                    break;
                default:
                    visualization = Add<ParticleEffectVisualization>(effectObject, "particle", Particles(effectObject));
                    break;
            }

            return Set(effect, "effectType", type, "effectVisualization", visualization);
        }

        private static Light Lamp(GameObject parent) => Go("Lamp", parent.transform).AddComponent<Light>();

        private static ParticleSystem Particles(GameObject parent) => Go("Particles", parent.transform).AddComponent<ParticleSystem>();

        private static DoorsManager BuildDoors()
        {
            var manager = Go("Doors");
            var selected = new Material("DoorSelected");
            var closed = new Material("DoorClosed");
            var doors = new List<Door>();
            for (int id = 0; id < 12; id++)
            {
                var doorObject = Go($"Door {id}", manager.transform);
                doorObject.transform.position = new Vector3(id * 2 - 11, 0, -3);
                DoorVisualization visualization;
                if (id % 4 == 3)
                {
                    var left = Go("Left", doorObject.transform);
                    var right = Go("Right", doorObject.transform);
                    visualization = Add<DoubleDoorVisualization>(doorObject, "leftDoorMesh", Mesh(left, "Door"), "rightDoorMesh", Mesh(right, "Door"),
                        "leftDoor", left.transform, "rightDoor", right.transform, "rotatingAngle", 90f, "inverse", true);
                }
                else
                {
                    var leaf = Go("Leaf", doorObject.transform);
                    visualization = Add<SingleDoorVisualization>(doorObject, "doorMesh", Mesh(leaf, "Door"), "door", leaf.transform,
                        "rotatingAngle", 90f, "inverse", id % 2 == 1);
                }

                Set(visualization, "SelectedMaterial", selected, "closedMaterial", closed);
                doors.Add(Add<Door>(doorObject, "id", id, "doorVisualization", visualization));
            }

            return Add<DoorsManager>(manager, "doors", doors);
        }

        private static (RouteStorage storage, GameObject routes) BuildRoutes(DoorsManager doors)
        {
            var routes = Go("Routes");
            var sectors = Enumerable.Range(0, 6).Select(id =>
            {
                var sector = Go($"Sector {id}", routes.transform);
                sector.transform.position = new Vector3(id * 3 - 8, 1, -5);
                sector.transform.localScale = new Vector3(2, 2, 2);
                Mesh(sector, "Sector");
                return Add<Sector>(sector, "id", id);
            }).ToList();
            var storage = Set(ScriptableObject.CreateInstance<RouteStorage>(), "RoutSchemes", new List<RoutScheme>
            {
                Route(1, new List<int> { 0, 2 }, new List<int> { 0, 1, 2, 1, 3 }, new Vector3(1, 0, 0)),
                Route(2, new List<int> { 1, 3, 5 }, new List<int> { 3, 4, 5 }, new Vector3(0, 0, -1)),
            });
            Add<RouteSelector>(routes, "storage", storage, "doorsManager", doors, "sectors", sectors,
                "arrowPrefab", Mesh(Go("Arrow", prefabs.transform), "Arrow").gameObject,
                "arrowStartPrefab", Mesh(Go("ArrowStart", prefabs.transform), "ArrowStart").gameObject);
            return (storage, routes);
        }

        private static RoutScheme Route(int number, List<int> doors, List<int> sectors, Vector3 exit) =>
            Set(new RoutScheme(), "routeNumber", number, "openedDoors", doors, "placementSectorsId", sectors, "exitDirection", exit);

        /// <summary>
        /// One manager per maze floor; sensors 0..count-1, the tube sector at tubeId (none if -1).
        /// </summary>
        private static void BuildSectors(ERoomName room, int count, int tubeId, Vector3 position)
        {
            var manager = Go($"Sectors {room}");
            manager.transform.position = position;
            var highlight = Go("Highlight", manager.transform);
            var highlightable = Add<HighlightableObject>(highlight, "meshRenderer", Mesh(highlight, "Wall"),
                "highlightedMaterial", new Material("WallHighlighted"));
            for (int id = 0; id < count; id++)
            {
                var sensor = Go(id == tubeId ? "Tube" : $"Sensor {id}", manager.transform);
                sensor.transform.localPosition = new Vector3(id, 0, 0);
                Mesh(sensor, "Sector");
                if (id == tubeId) Add<TubeSector>(sensor, "sensorId", id);
                else Add<MotionSensorSectorView>(sensor, "sensorId", id, "highlightableObjects",
                    id == 0 ? new List<HighlightableObject> { highlightable } : new List<HighlightableObject>());
            }

            Add<SectorsSelectionManager>(manager, "roomName", room, "selectedMaterial", new Material("SectorOn"),
                "unselectedMaterial", new Material("SectorOff"), "selectedViewPrefab", Mesh(Go("Marker", prefabs.transform), "Marker").gameObject);
        }

        private static TextMeshProUGUI Text(Transform parent, string name, string text = "") =>
            Add<TextMeshProUGUI>(Go(name, parent), "m_text", text);

        private static Toggle Toggle(Transform parent, string name, params Type[] components) =>
            Go(name, parent, new[] { typeof(Toggle) }.Concat(components).ToArray()).GetComponent<Toggle>();

        private static ViewControlSingleToggle BuildUi(Transform canvas, GameObject routes, out SceneComponentsLoader[] loaders, out Selectable[] commonEffects)
        {
            var roomName = Go("RoomName", canvas);
            Add<RoomNameDisplay>(roomName, "text", Text(roomName.transform, "Text"));
            Add<ConnectionStatusView>(Go("ConnectionStatus", canvas, typeof(Image)), "enabledColor", Color.green)
                .GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);
            Go("Exit", canvas, typeof(Button), typeof(ExitButton));

            var viewToggle = Toggle(canvas, "ViewToggle");
            Add<ToggleImageChanger>(viewToggle.gameObject, "toggle", viewToggle, "targetImage", viewToggle.gameObject.AddComponent<Image>(),
                "onSprite", new Sprite("TopView"), "offSprite", new Sprite("SideView"), "text", Text(viewToggle.transform, "Label"),
                "onText", "Вид сверху", "offText", "Вид сбоку");
            var viewControl = Add<ViewControlSingleToggle>(viewToggle.gameObject, "viewToggle", viewToggle, "coriutineTime", 1.5f);

            var routeToggles = Go("RouteToggles", canvas, typeof(ToggleGroup));
            var routePrefab = Toggle(prefabs.transform, "RouteToggle", typeof(RouteToggle));
            Set(routePrefab.GetComponent<RouteToggle>(), "routeNumberText", Text(routePrefab.transform, "Number"));
            var routeLoader = Add<RouteToggleLoader>(routeToggles, "routeTogglePrefab", routePrefab.GetComponent<RouteToggle>());
            foreach (var command in new[] { ERouteCommandType.OpenAll, ERouteCommandType.CloseAll })
                Add<AllDoorChangerToggle>(Set(Toggle(canvas, command.ToString()), "m_Group", routeToggles.GetComponent<ToggleGroup>()).gameObject,
                    "commandType", command);

            var audioPrefab = Toggle(prefabs.transform, "AudioToggle", typeof(AudioSource), typeof(SelectableView));
            Set(audioPrefab.GetComponent<SelectableView>(), "enabledSprite", new Sprite("SoundOn"), "enabledColor", Color.green);
            Add<AudioToggle>(audioPrefab.gameObject, "audioName", Text(audioPrefab.transform, "Name"),
                "selectableView", audioPrefab.GetComponent<SelectableView>());
            var audioLoader = Add<AudioToggleLoader>(Go("AudioToggles", canvas), "audioTogglePrefab", audioPrefab.GetComponent<AudioToggle>());

            var roomToggles = Go("RoomToggles", canvas, typeof(ToggleGroup), typeof(VerticalLayoutGroup));
            var roomPrefab = Toggle(prefabs.transform, "RoomToggle", typeof(TogglePointerClick), typeof(RoomToggle));
            Set(roomPrefab.GetComponent<RoomToggle>(), "background", Go("Background", roomPrefab.transform).AddComponent<Image>(),
                "checkMark", Go("Checkmark", roomPrefab.transform).AddComponent<Image>(), "text", Text(roomPrefab.transform, "Label"));
            var roomLoader = Add<RoomViewToggleLoader>(roomToggles, "toggleGroup", roomToggles.GetComponent<ToggleGroup>(),
                "togglePrefab", roomPrefab.GetComponent<RoomToggle>(), "parent", roomToggles.GetComponent<VerticalLayoutGroup>());
            roomToggles.AddComponent<RoomViewUIControl>();

            var temperaturePrefab = Toggle(prefabs.transform, "ShowTemperature", typeof(ShowTemperatureToggle));
            Text(temperaturePrefab.transform, "Label", "Температура");
            commonEffects = new Selectable[] { temperaturePrefab };
            var commonEffectsPanel = Go("CommonEffects", canvas);
            var commonLoader = Add<CommonEffectsLoader>(commonEffectsPanel, "parent", commonEffectsPanel.transform);

            var effects = Go("Effects", canvas);
            var toggles = RoomEffects.Values.SelectMany(t => t).Distinct().Select(type =>
            {
                var toggle = Toggle(effects.transform, type.ToString(), typeof(TogglePointerClick), typeof(EffectToggle));
                return Set(toggle.GetComponent<EffectToggle>(), "effectType", type, "label", (TMP_Text)Text(toggle.transform, "Label", type.ToString()));
            }).ToList();
            Add<EffectsDisplay>(effects, "effectToggles", toggles);

            var leaksPanel = Go("LeaksPanel", canvas);
            leaksPanel.SetActive(false);
            Add<LeaksView>(leaksPanel, "routes", new List<GameObject> { routes });
            Toggle(canvas, "LeaksToggle").onValueChanged.AddListener(leaksPanel.SetActive);

            loaders = new SceneComponentsLoader[] { Go("SceneObjectsLoader").AddComponent<SceneObjectsLoader>(), routeLoader, audioLoader, roomLoader, commonLoader };
            return viewControl;
        }

        private static EnvironmentSoundStorage Sounds() =>
            Set(ScriptableObject.CreateInstance<EnvironmentSoundStorage>(), "EnvironmentSounds", new[] { "Дождь", "Ветер" }
                .Select(name => Set(new EnvironmentSound(), "SoundName", name, "SoundAudio", new AudioClip(name))).ToList());

        private static RoomViewToggleSpecificationsStorage RoomToggleSpecifications() =>
            Set(ScriptableObject.CreateInstance<RoomViewToggleSpecificationsStorage>(), "RoomViewToggles", RoomEffects.Keys
                .Select(room => Set(ScriptableObject.CreateInstance<RoomViewToggleSpecifications>(), "RoomType", room,
                    "ToggleText", room.GetDescription(), "ImageSprite", new Sprite(room.ToString()))).ToList());

        private static LoadingWindow LoadingWindow()
        {
            var window = Go("LoadingWindow", prefabs.transform);
            return Add<LoadingWindow>(window, "text", Text(window.transform, "Text", "Загрузка"));
        }
    }
}
