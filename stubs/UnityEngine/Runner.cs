// Stand-in for the engine's player loop and event system: the live objects, the messages sent to
// them, frames of game time (coroutines, Invoke, tweens) and input delivered as the engine would:
// never to an inactive object, to one under an ICanvasRaycastFilter that says no, or to one that a
// raised click blocker covers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class World
    {
        public const float FrameTime = 1f / 60f;
        static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at, float rate)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<Component> pendingStart = new List<Component>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loaded;

        /// <summary>Objects that block input to the siblings below them while active.</summary>
        public static readonly List<GameObject> Blockers = new List<GameObject>();
        public static bool QuitRequested;

        /// <summary>Ends the current world: every live object is destroyed, time and input restart.</summary>
        public static void Reset()
        {
            foreach (var go in all.ToArray()) if (go.transform.parent == null) Destroy(go);
            all.Clear(); coroutines.Clear(); invokes.Clear(); pendingStart.Clear(); Blockers.Clear();
            DG.Tweening.DOTween.KillAll();
            loaded = QuitRequested = false;
            Time.time = 0;
            Input.mousePosition = Vector3.zero;
            Input.buttonDown = false;
        }

        /// <summary>Takes an object (and its children) out of the world: an asset such as a prefab.</summary>
        public static void MakeAsset(GameObject go)
        {
            go.asset = true;
            all.Remove(go);
            foreach (Transform child in go.transform.children) MakeAsset(child.gameObject);
        }

        /// <summary>Loads the scene built so far: Awake and OnEnable for every active object.</summary>
        public static void Load()
        {
            loaded = true;
            foreach (var go in all.ToArray()) if (go.transform.parent == null && go.activeInHierarchy) Propagate(go, true);
        }

        internal static void Register(GameObject go)
        {
            if (go.asset || all.Contains(go)) return;
            all.Add(go);
            foreach (Transform child in go.transform.children) Register(child.gameObject);
            if (loaded && go.transform.parent == null && go.activeInHierarchy) Propagate(go, true);
        }

        internal static bool Alive(GameObject go) => loaded && !go.asset && !go.destroyed && all.Contains(go);

        public static IEnumerable<GameObject> Objects => all.Where(g => !g.destroyed);
        public static GameObject Find(string name, bool activeOnly) => all.FirstOrDefault(g => g.name == name && !g.destroyed && (!activeOnly || g.activeInHierarchy));

        static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var m))
            {
                for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, name)] = m;
            }
            return m;
        }

        internal static void Send(Component c, string message)
        {
            var m = Method(c.GetType(), message);
            if (m == null) return;
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogError(c.GetType().Name + "." + message + ": " + e.InnerException); }
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour b)) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && b.go.activeInHierarchy)
            {
                Send(b, "OnEnable");
                if (!b.started && !pendingStart.Contains(b)) pendingStart.Add(b);
            }
        }

        // Sends OnEnable (with Awake first) or OnDisable through an object and its active children.
        internal static void Propagate(GameObject go, bool active)
        {
            if (!Alive(go)) return;
            foreach (var c in go.components.ToArray())
            {
                if (active) Wake(c);
                else if (c is MonoBehaviour b && b.awoken && b.enabled) Send(b, "OnDisable");
            }
            if (!active) StopCoroutines(c => c.owner.go == go);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Propagate(child.gameObject, active);
        }

        internal static void Destroy(GameObject go)
        {
            if (go.destroyed) return;
            if (Alive(go) && go.activeInHierarchy) Propagate(go, false);
            DestroyTree(go);
            go.transform.SetParent(null, false);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            if (Alive(go))
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
            go.destroyed = true;
            all.Remove(go);
            StopCoroutines(c => c.owner.go == go);
            invokes.RemoveAll(i => i.owner.go == go);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, string name, IEnumerator routine)
        {
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, name, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (var co in coroutines.Where(c => which(c)).ToList()) { co.done = true; coroutines.Remove(co); }
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                if (!top.MoveNext())
                {
                    co.stack.Pop();
                    if (co.stack.Count > 0) continue;
                    co.done = true;
                    coroutines.Remove(co);
                    return;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = y as Coroutine;
                // Any other yielded value waits one frame here, WaitForEndOfFrame included, while
                // Unity resumes that one at the end of the current frame.
                co.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : Time.time + FrameTime / 2;
                return;
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) => invokes.Add((owner, method, Time.time + time, rate));
        internal static void CancelInvoke(MonoBehaviour owner, string method) => invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));

        /// <summary>One frame: Start, Update, due invokes, coroutines, tweens.</summary>
        public static void Frame()
        {
            Time.time += FrameTime;
            while (pendingStart.Count > 0)
            {
                var c = pendingStart[0];
                pendingStart.RemoveAt(0);
                // Start is sent here even if the behaviour was disabled after it was queued, while
                // Unity holds Start back until the behaviour is enabled.
                if (!c.started && !c.go.destroyed && c.go.activeInHierarchy) { c.started = true; Send(c, "Start"); }
            }
            foreach (var go in all.ToArray())
                if (go.activeInHierarchy)
                    foreach (var c in go.components.ToArray())
                        if (c is MonoBehaviour b && b.started && b.enabled && go.activeInHierarchy) Send(b, "Update");
            foreach (var inv in invokes.Where(i => i.at <= Time.time + 1e-4f).ToList())
            {
                invokes.Remove(inv);
                if (inv.rate >= 0) invokes.Add((inv.owner, inv.method, inv.at + inv.rate, inv.rate));
                // A missing method is skipped silently here, while Unity logs an error that the
                // invoked method couldn't be called.
                Send(inv.owner, inv.method);
            }
            foreach (var co in coroutines.ToList())
                if (!co.done && co.resumeAt <= Time.time + 1e-4f && (co.waitFor == null || co.waitFor.done)) Step(co);
            DG.Tweening.DOTween.Update(FrameTime);
            Input.buttonDown = false;
        }

        public static void Wait(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f && !QuitRequested; t += FrameTime) Frame();
        }

        /// <summary>Whether a tap or pointer event would reach this object.</summary>
        public static bool Reaches(GameObject target)
        {
            if (target == null || !target.activeInHierarchy) return false;
            for (var t = target.transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.components)
                    if (c is ICanvasRaycastFilter f && !f.IsRaycastLocationValid(Input.mousePosition, Camera.main)) return false;
            foreach (var b in Blockers)
            {
                if (!b.activeInHierarchy) continue;
                var t = target.transform;
                while (t != null && t.parent != b.transform.parent) t = t.parent;
                if (t != null && t.GetSiblingIndex() < b.transform.GetSiblingIndex()) return false;
            }
            return true;
        }

        /// <summary>A tap on a button: calls a public method of a component of the named object.</summary>
        public static bool Tap(GameObject target, string method, object[] args)
        {
            Input.buttonDown = true;
            if (!Reaches(target)) return false;
            foreach (var c in target.components.ToArray())
            {
                var m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                if (m == null) continue;
                var p = m.GetParameters().Select((x, i) => Convert.ChangeType(args[i], x.ParameterType)).ToArray();
                m.Invoke(c, p);
                return true;
            }
            throw new MissingMethodException(target.name, method);
        }

        /// <summary>Pointer down at a world position on an object, as a touch on a card.</summary>
        public static bool PointerDown(GameObject target, Vector3 world)
        {
            Input.buttonDown = true;
            Input.mousePosition = Camera.main.WorldToScreenPoint(world);
            // No hit test against the target's bounds is made here, while Unity delivers the press
            // only to the topmost raycast target under the pointer.
            if (!Reaches(target)) return false;
            // Only the position is filled in, while Unity's event data also carries fields such as
            // the press position and the pressed object.
            var data = new PointerEventData { position = Input.mousePosition };
            // Only the target's own handlers get the event here, while Unity's event system passes
            // it up to the nearest parent with a handler when the target has none.
            foreach (var h in target.components.OfType<IPointerDownHandler>().ToArray()) h.OnPointerDown(data);
            return true;
        }

        public static void PointerMove(Vector3 world) => Input.mousePosition = Camera.main.WorldToScreenPoint(world);

        public static void PointerUp(GameObject target)
        {
            var data = new PointerEventData { position = Input.mousePosition };
            // No reach check is made and no click is sent here, while Unity also sends
            // OnPointerClick when the pointer is released over the pressed object.
            foreach (var h in target.components.OfType<IPointerUpHandler>().ToArray()) h.OnPointerUp(data);
        }
    }
}
