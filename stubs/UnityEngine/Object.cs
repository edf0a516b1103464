// Stand-in for the Unity engine (not Unity's code): the object model, components and the life cycle
// that 001_UI's scripts rely on, driven by Player's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        /// <summary>
        /// A component's name is its game object's.
        /// </summary>
        public string name
        {
            get => this is Component component && component.gameObject != null ? component.gameObject.name : objectName;
            set
            {
                if (this is Component component && component.gameObject != null) component.gameObject.name = value;
                else objectName = value;
            }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Clone(original, parent, (position, rotation));

        public static void Destroy(Object obj) => Player.DestroyAtFrameEnd(obj);

        public static void DestroyImmediate(Object obj) => Player.DestroyNow(obj);

        public static Object FindObjectOfType(Type type) =>
            Player.Objects().Where(go => go.activeInHierarchy).SelectMany(go => go.Components).FirstOrDefault(type.IsInstanceOfType);

        private static T Clone<T>(T original, Transform parent, (Vector3, Quaternion)? placement) where T : Object
        {
            var source = original is Component component ? component.gameObject : (GameObject)(Object)original;
            var clone = Cloner.CloneHierarchy(source, parent, placement);
            return original is Component ? (T)(Object)clone.Components[source.Components.IndexOf((Component)(Object)original)] : (T)(Object)clone;
        }
    }

    /// <summary>
    /// Copies serialized state as Unity does: public or [SerializeField] fields, deep for plain
    /// serializable classes and collections, with references into the copied hierarchy remapped.
    /// </summary>
    internal static class Cloner
    {
        public static GameObject CloneHierarchy(GameObject source, Transform parent, (Vector3 position, Quaternion rotation)? placement)
        {
            var map = new Dictionary<Object, Object>();
            var clone = CreateCopies(source, parent, map);
            clone.name = source.name + "(Clone)";
            if (placement.HasValue)
            {
                clone.transform.position = placement.Value.position;
                clone.transform.rotation = placement.Value.rotation;
            }

            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                CopyFields(pair.Key, pair.Value, map);
            Player.Activate(clone);
            return clone;
        }

        private static GameObject CreateCopies(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.activeSelf) { tag = source.tag };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var component in source.Components.Where(c => !(c is Transform)))
                map[component] = copy.AddComponentInternal(component.GetType());
            foreach (var child in source.transform.children.ToList())
                CreateCopies(child.gameObject, copy.transform, map);
            return copy;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != null && type != typeof(MonoBehaviour) && type != typeof(ScriptableObject) && type != typeof(object); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                        yield return field;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            if (source is Behaviour behaviour) ((Behaviour)target).enabledState = behaviour.enabledState;
            foreach (var field in SerializedFields(source.GetType()))
                field.SetValue(target, CopyValue(field.GetValue(source), map));
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object reference: return map.TryGetValue(reference, out var mapped) ? mapped : reference;
                case string _: return value;
                case Array array:
                    var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                    return copy;
                case IList list:
                    var listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) listCopy.Add(CopyValue(item, map));
                    return listCopy;
            }

            var type = value.GetType();
            // A class not marked serializable is returned as is, so the original and the clone
            // share one instance. Unity does not serialize such a field, so the clone keeps the
            // value its own initializers give.
            if (type.IsValueType || !type.IsSerializable) return value;
            var instance = Activator.CreateInstance(type, true);
            CopyFields(value, instance, map);
            return instance;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        private bool active;

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var type in components) AddComponent(type);
        }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            this.active = active;
            AddComponentInternal(typeof(Transform));
            Player.Register(this);
        }

        public Transform transform => (Transform)Components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted here. Unity throws when the tag is not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var required in new[] { require.m_Type0, require.m_Type1 })
                    if (required != null && GetComponent(required) == null)
                        AddComponent(required);
            var component = AddComponentInternal(type);
            Player.Activate(this);
            return component;
        }

        internal Component AddComponentInternal(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            Components.Add(component);
            Player.Register(component);
            return component;
        }

        private Component GetComponent(Type type) => Components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public T[] GetComponentsInChildren<T>() =>
            transform.SelfAndDescendants().Where(t => t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.Components).OfType<T>().ToArray();

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool wasActive = activeInHierarchy;
            active = value;
            if (wasActive && !activeInHierarchy) Player.Deactivate(this);
            else Player.Activate(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledState = true;
        internal bool awoken, started, live;

        public bool isActiveAndEnabled
        {
            get
            {
                Player.CheckMainThread("get_isActiveAndEnabled");
                return enabledState && gameObject.activeInHierarchy;
            }
        }

        public bool enabled
        {
            get => enabledState;
            set
            {
                if (enabledState == value) return;
                enabledState = value;
                if (!awoken || !gameObject.activeInHierarchy) return;
                live = value;
                Player.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> Coroutines = new List<Coroutine>();

        /// <summary>
        /// The coroutine starts even on an inactive game object. Unity logs an error in that case
        /// and starts nothing.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.Done = true;
            Coroutines.Remove(routine);
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// No Awake or OnEnable message is sent to the new asset. Unity calls both when it creates
        /// a ScriptableObject.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = typeof(T).Name;
            return asset;
        }
    }

    public class YieldInstruction
    {
        internal virtual bool KeepWaiting => false;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        private readonly float until;
        /// <summary>
        /// The end time is fixed when the object is constructed, so an instance that is yielded
        /// again later does not wait. Unity times each yield from when the coroutine reaches it.
        /// </summary>
        public WaitForSeconds(float seconds) => until = Time.time + seconds;
        internal override bool KeepWaiting => Time.time < until;
    }

    /// <summary>
    /// The player paces its frames to the clock, so real time is counted in the same frame time.
    /// </summary>
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        private readonly float until;
        public WaitForSecondsRealtime(float seconds) => until = Time.time + seconds;
        internal override bool KeepWaiting => Time.time < until;
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        private object waitingFor;
        private int lastFrame = -1;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            routines.Push(routine);
        }

        internal override bool KeepWaiting => !Done;

        /// <summary>
        /// Runs the routine to its next yield, unless what it waits for is still pending.
        /// </summary>
        internal void Step()
        {
            if (Done || lastFrame == Player.Frame || (waitingFor is YieldInstruction wait && wait.KeepWaiting)) return;
            lastFrame = Player.Frame;
            try
            {
                while (routines.Count > 0)
                {
                    var routine = routines.Peek();
                    if (!routine.MoveNext())
                    {
                        routines.Pop();
                        continue;
                    }

                    if (routine.Current is IEnumerator nested) routines.Push(nested);
                    else
                    {
                        waitingFor = routine.Current;
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }

            Done = true;
            owner.Coroutines.Remove(this);
        }
    }

    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition { get; set; }
        internal Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            // Local position, rotation and scale are kept, so the world placement changes with the
            // new parent. Unity's parent setter keeps the world placement instead.
            set => SetParent(value);
        }

        internal void SetParent(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        internal IEnumerable<Transform> SelfAndDescendants() => new[] { this }.Concat(children.ToList().SelectMany(c => c.SelfAndDescendants()));

        internal Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            set => localPosition = parent == null ? value : Vector3.Divide(Quaternion.Inverse(parent.rotation) * (value - parent.position), parent.lossyScale);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);

        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 worldPosition)
        {
            var forward = worldPosition - position;
            if (forward.magnitude > 1e-5f) rotation = Quaternion.LookRotation(forward, Vector3.up);
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
