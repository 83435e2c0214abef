// Stand-in for the game engine's object model: objects, components, the transform hierarchy, the
// messages the engine sends (Awake, OnEnable, Start, Update, OnDisable, OnDestroy), coroutines,
// Invoke and Instantiate. No renderer: the Runner (Runner.cs) advances frames and delivers input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A destroyed object stays non-null in this stub, unlike Unity, whose overloaded == makes a
    /// destroyed object equal null.
    /// </summary>
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        public virtual string name { get; set; }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var src = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(src, map);
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            copy.name = src.name + "(Clone)";
            // The rotation argument is ignored here, while Unity gives the clone that rotation.
            copy.transform.position = position;
            World.Register(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false) { activeSelf = src.activeSelf };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.localEulerAngles = src.transform.localEulerAngles;
            foreach (var c in src.components)
                if (!(c is Transform))
                    map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (var child in src.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        // Copies what the engine serializes: every field of the engine's own types, public or
        // [SerializeField] fields of the game's; references into the copied tree point at the copy.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (t.Assembly != typeof(Object).Assembly && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (value is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // A field holding a plain serializable class is shared by the original and the clone
            // here, while Unity gives the clone its own copy.
            return value;
        }

        /// <summary>
        /// This destroys the whole GameObject of a component, and does so at once, while Unity
        /// removes only that component and delays destruction to the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) World.Destroy(go);
            else if (obj is Component c) World.Destroy(c.gameObject);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;
        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "GameObject") : this(name, true) { }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            if (register) World.Register(this);
        }

        internal Component Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = Attach((Component)Activator.CreateInstance(type, true));
            if (World.Alive(this) && activeInHierarchy) World.Wake(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            bool before = activeInHierarchy;
            activeSelf = value;
            if (before != activeInHierarchy) World.Propagate(this, activeInHierarchy);
        }

        public static GameObject Find(string name) => World.Find(name, true);

        /// <summary>
        /// A message that no component receives passes silently here, while Unity's default option
        /// logs an error that it had no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToArray())
            {
                var m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m != null) m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awoken, started;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go?.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        [NonSerialized] bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                // Enabling a behaviour that never started queues no Start here, so it gets neither
                // Start nor Update, while Unity calls Start before its first Update.
                if (awoken && go.activeInHierarchy) World.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly string name;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float resumeAt;
        internal Coroutine waitFor;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, string name, IEnumerator routine) { this.owner = owner; this.name = name; stack.Push(routine); }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => World.StartCoroutine(this, null, routine);

        public Coroutine StartCoroutine(string methodName)
        {
            var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return World.StartCoroutine(this, methodName, (IEnumerator)m.Invoke(this, null));
        }

        public void StopCoroutine(string methodName) => World.StopCoroutines(c => c.owner == this && c.name == methodName);
        public void Invoke(string methodName, float time) => World.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => World.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke(string methodName) => World.CancelInvoke(this, methodName);
        public void CancelInvoke() => World.CancelInvoke(this, null);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        [NonSerialized] Transform _parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            bool before = go.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            if (before != go.activeInHierarchy) World.Propagate(go, !before);
        }

        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Vector3 position
        {
            // Parent rotation plays no part in this stub's positions, nor in SetParent, while
            // Unity rotates the local position by the parent's rotation and keeps the world
            // rotation when reparenting.
            get => _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition);
            set
            {
                if (_parent == null) { localPosition = value; return; }
                Vector3 s = _parent.lossyScale, d = value - _parent.position;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        public Vector3 eulerAngles
        {
            // Angles are summed per axis here, while Unity composes rotations as quaternions, so
            // results differ once more than one axis turns.
            get => _parent == null ? localEulerAngles : _parent.eulerAngles + localEulerAngles;
            set => localEulerAngles = _parent == null ? value : value - _parent.eulerAngles;
        }

        public void Rotate(float x, float y, float z) => localEulerAngles += new Vector3(x, y, z);
        public int GetSiblingIndex() => _parent == null ? 0 : _parent.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (_parent == null) return;
            _parent.children.Remove(this);
            _parent.children.Insert(Math.Max(0, Math.Min(index, _parent.children.Count)), this);
        }
    }
}
