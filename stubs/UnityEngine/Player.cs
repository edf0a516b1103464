// Stand-in for the Unity engine's player (not Unity's code): the frame loop, the life cycle of the
// scene's objects, typed input commands and a text render of what the scene shows.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Runs frames at about 60 a second and takes commands: click PATH, dblclick PATH, hover [PATH],
    /// drag DX, scroll V, wait SECONDS, show [PATH], quit. PATH joins the object names from the root
    /// with '/'; Name#2 picks the second of equal names.
    /// </summary>
    public static class Player
    {
        private const float FrameTime = 1f / 60;
        private static readonly object Sync = new object();
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Component> components = new List<Component>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<Func<bool>> tweens = new List<Func<bool>>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
        private static GameObject hovered, lastHovered;
        private static string pendingClick;
        private static bool loaded;
        private static Thread mainThread;

        internal static int Frame;
        internal static bool PointerOverUI;
        public static bool Quitted { get; private set; }

        /// <summary>
        /// The engine's rule: members it checks throw when called off the thread that runs the frames.
        /// </summary>
        internal static void CheckMainThread(string member)
        {
            if (Thread.CurrentThread != mainThread) throw new UnityException($"{member} can only be called from the main thread.");
        }

        internal static void Register(GameObject gameObject)
        {
            lock (Sync) objects.Add(gameObject);
        }

        internal static void Register(Component component)
        {
            lock (Sync) components.Add(component);
        }

        internal static List<GameObject> Objects()
        {
            lock (Sync) return objects.Where(o => !o.destroyed).ToList();
        }

        private static List<T> Live<T>()
        {
            lock (Sync) return components.Where(c => !c.destroyed).OfType<T>().ToList();
        }

        /// <summary>
        /// Wakes the scene built so far, object by object in creation order.
        /// </summary>
        public static void Load()
        {
            loaded = true;
            mainThread = Thread.CurrentThread;
            foreach (var gameObject in Objects()) Wake(gameObject);
        }

        internal static void Activate(GameObject gameObject)
        {
            if (!loaded || !gameObject.activeInHierarchy) return;
            foreach (var transform in gameObject.transform.SelfAndDescendants()) Wake(transform.gameObject);
        }

        private static void Wake(GameObject gameObject)
        {
            foreach (var behaviour in gameObject.Components.OfType<Behaviour>().ToList())
            {
                if (!gameObject.activeInHierarchy || behaviour.destroyed) return;
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }

                if (behaviour.enabled && gameObject.activeInHierarchy && !behaviour.live)
                {
                    behaviour.live = true;
                    Send(behaviour, "OnEnable");
                }
            }
        }

        internal static void Deactivate(GameObject gameObject)
        {
            foreach (var transform in gameObject.transform.SelfAndDescendants())
                foreach (var behaviour in transform.gameObject.Components.OfType<Behaviour>().ToList())
                {
                    (behaviour as MonoBehaviour)?.Coroutines.Clear();
                    if (!behaviour.live) continue;
                    behaviour.live = false;
                    Send(behaviour, "OnDisable");
                }
        }

        /// <summary>
        /// Calls the message method by name, private ones and those of base classes included; an
        /// exception is logged and the frame goes on.
        /// </summary>
        internal static void Send(Component component, string message)
        {
            var type = component.GetType();
            MethodInfo method;
            lock (messages)
                if (!messages.TryGetValue((type, message), out method))
                {
                    for (var t = type; t != null && method == null; t = t.BaseType)
                        method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    messages[(type, message)] = method;
                }

            try
            {
                method?.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void DestroyAtFrameEnd(Object obj)
        {
            if (obj != null) pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            var owned = obj is GameObject gameObject
                ? gameObject.transform.SelfAndDescendants().SelectMany(t => t.gameObject.Components).ToList()
                : obj is Component single ? new List<Component> { single } : new List<Component>();
            foreach (var behaviour in owned.OfType<Behaviour>())
            {
                (behaviour as MonoBehaviour)?.Coroutines.Clear();
                if (behaviour.live)
                {
                    behaviour.live = false;
                    Send(behaviour, "OnDisable");
                }

                if (behaviour.awoken) Send(behaviour, "OnDestroy");
            }

            foreach (var component in owned)
            {
                component.destroyed = true;
                component.gameObject.destroyed |= obj is GameObject;
                if (obj is Component) component.gameObject.Components.Remove(component);
            }

            if (obj is GameObject root) root.transform.parent = null;
            obj.destroyed = true;
        }

        internal static void AddTween(Func<bool> tween) => tweens.Add(tween);

        internal static void Quit() => Quitted = true;

        /// <summary>
        /// One frame: Start, Update, coroutines, tweens, then the destroys asked for.
        /// </summary>
        public static void RunFrame()
        {
            Frame++;
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            if (pendingClick != null)
            {
                Click(pendingClick);
                pendingClick = null;
            }

            // OnMouseExit and OnMouseOver are sent, but OnMouseEnter never is. Unity sends
            // OnMouseEnter when the pointer first moves onto an object.
            if (lastHovered != null && lastHovered != hovered) SendAll(lastHovered, "OnMouseExit");
            lastHovered = hovered;
            if (hovered != null && hovered.activeInHierarchy) SendAll(hovered, "OnMouseOver");

            foreach (var behaviour in Live<Behaviour>().Where(b => b.live && !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }

            // Only Start and Update are sent in the frame. Unity also sends FixedUpdate and
            // LateUpdate, and no behaviour receives those in this player.
            foreach (var behaviour in Live<Behaviour>().Where(b => b.live && b.started)) Send(behaviour, "Update");
            foreach (var behaviour in Live<MonoBehaviour>())
                foreach (var coroutine in behaviour.Coroutines.ToList())
                    coroutine.Step();
            foreach (var tween in tweens.ToList())
                if (!tween()) tweens.Remove(tween);

            foreach (var obj in pendingDestroy.ToList()) DestroyNow(obj);
            pendingDestroy.Clear();
            Input.LeftButton = false;
            Input.Axes.Clear();
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count && !Quitted; i++) RunFrame();
        }

        /// <summary>
        /// Applies one typed command and returns what it shows.
        /// </summary>
        public static string Execute(string command)
        {
            var parts = command.Trim().Split(new[] { ' ' }, 2);
            var argument = parts.Length > 1 ? parts[1].Trim() : null;
            switch (parts[0])
            {
                case "click":
                    Click(argument);
                    break;
                case "dblclick":
                    Click(argument);
                    pendingClick = argument;
                    break;
                case "hover":
                    hovered = argument == null ? null : Find(argument);
                    PointerOverUI = hovered != null && IsUI(hovered);
                    break;
                case "drag":
                    PointerOverUI = false;
                    Input.LeftButton = true;
                    Input.Axes["Mouse X"] = float.Parse(argument, CultureInfo.InvariantCulture);
                    break;
                case "scroll":
                    PointerOverUI = false;
                    Input.Axes["Mouse ScrollWheel"] = float.Parse(argument, CultureInfo.InvariantCulture);
                    break;
                case "wait":
                    RunFrames((int)Math.Round(float.Parse(argument, CultureInfo.InvariantCulture) / FrameTime));
                    break;
                case "show":
                    if (argument == null) return Render(null);
                    var shown = Find(argument);
                    return shown == null ? "" : Render(shown);
                case "quit":
                    Quit();
                    break;
                case "":
                    break;
                default:
                    return $"unknown command: {command}\n";
            }

            return "";
        }

        private static void Click(string path)
        {
            var target = Find(path);
            if (target == null) return;
            var handlers = target.Components.OfType<IPointerClickHandler>().ToList();
            PointerOverUI = IsUI(target);
            // Every click handler on the target is called, disabled ones included, and a target
            // without one gets OnMouseDown. Unity's event system skips behaviours that are not
            // active and enabled, and passes the click up to the nearest ancestor that handles it.
            if (handlers.Count > 0) handlers.ForEach(h => h.OnPointerClick(new PointerEventData()));
            else SendAll(target, "OnMouseDown");
        }

        private static bool IsUI(GameObject target) => target.transform.SelfAndAncestors().Any(t => t.GetComponent<Canvas>() != null);

        private static void SendAll(GameObject target, string message)
        {
            foreach (var behaviour in target.Components.OfType<Behaviour>().Where(b => b.live).ToList()) Send(behaviour, message);
        }

        /// <summary>
        /// Finds an active object by its path, or reports that none is there.
        /// </summary>
        public static GameObject Find(string path)
        {
            IEnumerable<GameObject> level = Objects().Where(o => o.transform.parent == null);
            GameObject found = null;
            foreach (var part in path.Split('/'))
            {
                var nameAndIndex = part.Split('#');
                int index = nameAndIndex.Length > 1 ? int.Parse(nameAndIndex[1]) - 1 : 0;
                found = level.Where(o => o.activeInHierarchy && o.name == nameAndIndex[0]).Skip(index).FirstOrDefault();
                if (found == null)
                {
                    Console.WriteLine($"not found: {path}");
                    return null;
                }

                level = found.transform.children.Select(c => c.gameObject);
            }

            return found;
        }

        private static IEnumerable<Transform> SelfAndAncestors(this Transform transform)
        {
            for (; transform != null; transform = transform.parent) yield return transform;
        }

        private static string Render(GameObject root)
        {
            var text = new StringBuilder();
            foreach (var gameObject in root != null ? new[] { root } : Objects().Where(o => o.transform.parent == null && o.activeInHierarchy).ToArray())
                Render(gameObject, 0, text);
            return text.ToString();
        }

        private static void Render(GameObject gameObject, int depth, StringBuilder text)
        {
            var transform = gameObject.transform;
            text.Append(' ', depth * 2).Append($"{gameObject.name} pos{transform.position} rot{transform.eulerAngles}");
            foreach (var state in gameObject.Components.Select(Describe).Where(s => s != null)) text.Append(" | ").Append(state);
            text.AppendLine();
            foreach (var child in transform.children.Where(c => c.gameObject.activeInHierarchy))
                Render(child.gameObject, depth + 1, text);
        }

        private static string Describe(Component component)
        {
            string Enabled(Behaviour b) => b.enabled ? "on" : "off";
            switch (component)
            {
                case Camera c:
                    return c.orthographic ? $"camera orthographic size {c.orthographicSize:F2}" : $"camera perspective fov {c.fieldOfView:F2}";
                case Light l: return $"light {Enabled(l)} intensity {l.intensity:F2}";
                case ParticleSystem p: return p.isPlaying ? "particles playing" : "particles stopped";
                case AudioSource a: return $"sound {a.clip?.name} {(a.isPlaying ? "playing" : "stopped")}{(a.loop ? " loop" : "")}";
                case TMP_Text t: return $"text \"{t.text}\"";
                case Image i: return $"image {i.sprite?.name} {i.color}";
                case Toggle t: return $"toggle {(t.isOn ? "on" : "off")}{(t.enabled ? "" : " blocked")}";
                case Renderer r: return $"materials [{string.Join(", ", r.sharedMaterials.Select(m => m?.name))}]";
                default: return null;
            }
        }

        /// <summary>
        /// Runs frames until quit, taking commands from standard input (end of input quits).
        /// </summary>
        public static void Run()
        {
            Load();
            new Thread(ReadCommands) { IsBackground = true }.Start();
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!Quitted)
            {
                while (commands.TryDequeue(out var command)) Console.Write(Execute(command));
                RunFrame();
                var ahead = TimeSpan.FromSeconds(Frame * FrameTime) - clock.Elapsed;
                if (ahead > TimeSpan.Zero) Thread.Sleep(ahead);
            }

            Unload();
        }

        private static void ReadCommands()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.StartsWith("wait ")) Thread.Sleep(TimeSpan.FromSeconds(double.Parse(line.Substring(5), CultureInfo.InvariantCulture)));
                else commands.Enqueue(line);
            }

            commands.Enqueue("quit");
        }

        /// <summary>
        /// Ends the scene as quitting does: OnApplicationQuit, then every object destroyed.
        /// </summary>
        public static void Unload()
        {
            foreach (var behaviour in Live<Behaviour>().Where(b => b.live)) Send(behaviour, "OnApplicationQuit");
            foreach (var gameObject in Objects().Where(o => o.transform.parent == null)) DestroyNow(gameObject);
            lock (Sync)
            {
                objects.Clear();
                components.Clear();
            }

            pendingDestroy.Clear();
            tweens.Clear();
            hovered = lastHovered = null;
            pendingClick = null;
            loaded = Quitted = PointerOverUI = false;
            Time.time = 0;
            Frame = 0;
        }
    }

    /// <summary>
    /// Sets a serialized field by name, as the engine does when it loads a scene or an asset.
    /// </summary>
    public static class Inspector
    {
        public static T Set<T>(T target, string field, object value)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                           ?? type.GetField($"<{field}>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (info == null) continue;
                info.SetValue(target, value);
                return target;
            }

            throw new MissingFieldException(target.GetType().Name, field);
        }
    }
}
