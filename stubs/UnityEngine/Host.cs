// Stand-in for the Unity engine's player loop: scene load, frames, messages, coroutines, Invoke and
// the host-driven input. The example and the tests drive it; it is not a second engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static bool loaded;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, double time)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static GameObject mouseTarget;
        static bool inEndOfFrame;

        /// <summary>Exceptions thrown by messages, coroutines and invokes (Unity logs them and goes on).</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        /// <summary>What EventSystem.IsPointerOverGameObject answers.</summary>
        public static bool pointerOverUI;

        /// <summary>Destroys the current scene and clears the engine's state (prefs stay).</summary>
        public static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); cameras.Clear(); colliders.Clear();
            coroutines.Clear(); invokes.Clear(); errors.Clear();
            loaded = false; mouseTarget = null; pointerOverUI = false;
            Time.now = 0; Time.deltaTime = 0; Time.frameCount = 0;
            Input.Reset();
            Application.targetFrameRate = -1;
            Application.quitRequested = false;
            EventSystems.EventSystem.current = null;
        }

        /// <summary>Loads the built scene: Awake and OnEnable on every active component, in creation order.</summary>
        public static void Load()
        {
            loaded = true;
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.gameObject.activeInHierarchy) Wake(mb);
        }

        /// <summary>Runs one frame; without a step, deltaTime is 1 / Application.targetFrameRate (else 1/60).</summary>
        public static void Frame(float step = 0)
        {
            // Here deltaTime is a fixed step, not wall-clock time as in Unity. Time.now advances
            // by exactly that step, so a run of frames is repeatable.
            Time.deltaTime = step > 0 ? step : Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60f;
            Time.now += Time.deltaTime;
            Time.frameCount++;
            MouseEvents();
            foreach (var mb in Live()) if (mb.awoken && !mb.started) { mb.started = true; Send(mb, "Start"); }
            // Unlike Unity's player loop, no FixedUpdate runs between frames here, and OnDestroy
            // and OnApplicationQuit are never sent.
            foreach (var mb in Live()) if (mb.started) Send(mb, "Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (var mb in Live()) if (mb.started) Send(mb, "LateUpdate");
            inEndOfFrame = true;
            RunCoroutines(true);
            inEndOfFrame = false;
            Input.EndFrame();
        }

        /// <summary>Runs frames until this much frame time has passed.</summary>
        public static void Seconds(float seconds, float step = 0)
        {
            double end = Time.now + seconds - 1e-4;
            do Frame(step); while (Time.now < end && !Application.quitRequested);
        }

        public static void PointerDown(Vector2 position, int button = 0) { Input.Press(button, position); }
        public static void PointerMove(Vector2 position) { Input.mousePosition = position; }
        public static void PointerUp(int button = 0) { Input.Release(button); }
        public static void KeyDown(KeyCode key) { Input.keysDown.Add(key); }
        public static void Touches(params Vector2[] positions) { Input.touches = positions; }

        /// <summary>A tap: press in one frame, release in the next.</summary>
        public static void Tap(Vector2 position)
        {
            PointerDown(position); Frame();
            PointerUp(); Frame();
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            behaviours.RemoveAll(b => b.destroyed);
            return behaviours.ToArray().Where(b => !b.destroyed && b.isLive);
        }

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static void Register(MonoBehaviour mb) { behaviours.Add(mb); }

        internal static void Wake(Component c)
        {
            if (!loaded || !(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.isLive && !mb.destroyed) { mb.isLive = true; Send(mb, "OnEnable"); }
        }

        internal static void Activate(GameObject go)
        {
            if (!loaded || !go.activeInHierarchy) return;
            foreach (var g in go.Hierarchy().ToArray())
                if (g.activeInHierarchy)
                    foreach (var c in g.components.ToArray()) Wake(c);
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (var g in go.Hierarchy().ToArray())
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb && mb.isLive)
                    {
                        mb.isLive = false;
                        StopCoroutines(co => co.owner == mb);
                        Send(mb, "OnDisable");
                    }
        }

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }

        internal static void Send(MonoBehaviour mb, string message)
        {
            var m = Find(mb.GetType(), message);
            if (m == null) return;
            try { m.Invoke(mb, null); }
            catch (TargetInvocationException e) { Fail(e.InnerException); }
        }

        static void Fail(Exception e)
        {
            errors.Add(e);
            Console.Error.WriteLine(e);
        }

        internal static void Invoke(MonoBehaviour mb, string method, float delay) { invokes.Add((mb, method, Time.now + delay)); }
        internal static void CancelInvoke(MonoBehaviour mb, string method) { invokes.RemoveAll(i => i.owner == mb && i.method == method); }

        static void RunInvokes()
        {
            foreach (var call in invokes.Where(i => i.time <= Time.now + 1e-5).ToArray())
            {
                invokes.Remove(call);
                if (!call.owner.destroyed) Send(call.owner, call.method);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (var co in coroutines.Where(c => match(c)).ToArray()) { co.done = true; coroutines.Remove(co); }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.endOfFrame != endOfFrame || co.readyFrame > Time.frameCount) continue;
                if (co.waitFor != null && !co.waitFor.done) continue;
                if (co.resumeAt > Time.now + 1e-5) continue;
                Step(co);
            }
        }

        static void Step(Coroutine co)
        {
            while (co.stack.Count > 0 && !co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Fail(e); break; }
                if (co.done) return;
                if (!moved) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.endOfFrame = y is WaitForEndOfFrame;
                co.readyFrame = co.endOfFrame && !inEndOfFrame ? Time.frameCount : Time.frameCount + 1;
                co.waitFor = y as Coroutine;
                co.resumeAt = y is WaitForSeconds w ? Time.now + w.seconds : 0;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        static void MouseEvents()
        {
            // Only the left button is tracked, and only OnMouseDown and OnMouseUp are sent. Unity
            // also sends OnMouseEnter, OnMouseOver, OnMouseExit, OnMouseDrag and
            // OnMouseUpAsButton.
            if (Input.GetMouseButtonDown(0))
            {
                mouseTarget = null;
                foreach (var cam in cameras.Where(c => c.isActiveAndEnabled).OrderByDescending(c => c.depth))
                    if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, float.PositiveInfinity, ~(1 << 2)))
                    {
                        mouseTarget = hit.collider.gameObject;
                        break;
                    }
                SendAll(mouseTarget, "OnMouseDown");
            }
            if (Input.GetMouseButtonUp(0) && mouseTarget != null)
            {
                SendAll(mouseTarget, "OnMouseUp");
                mouseTarget = null;
            }
        }

        static void SendAll(GameObject go, string message)
        {
            if (go == null) return;
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb && mb.isLive) Send(mb, message);
        }
    }
}
