// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform, RectTransform): only what the game's scripts and the example
// call, with Unity's semantics for destroyed objects, activation, Instantiate and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsDead(Object o) { return (object)o == null || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsDead(a) || IsDead(b)) return IsDead(a) && IsDead(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsDead(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsDead(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return Clone(original, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Clone(original, parent, null); }
        /// <summary>
        /// The rotation argument is ignored here, while Unity applies it to the copy. Only the
        /// position is set.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Clone(original, null, position); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return Clone(original, parent, position); }

        static T Clone<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            // Unity also clones assets such as ScriptableObjects. This stub accepts only a
            // GameObject or a component on one, and throws for anything else.
            if (source == null) throw new ArgumentException("Instantiate: the original is null or not a scene object");
            GameObject copy = Cloner.Clone(source, parent);
            if (position.HasValue) copy.transform.position = position.Value;
            copy.name = source.name + "(Clone)";
            Host.Activate(copy);
            if (original is Component oc) return (T)(Object)copy.components[source.components.IndexOf(oc)];
            return (T)(Object)copy;
        }

        /// <summary>
        /// Unity defers destruction to the end of the frame and sends OnDestroy. Here the object is
        /// marked destroyed at once, so it compares equal to null straight after the call, and no
        /// OnDestroy is sent.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (IsDead(obj)) return;
            if (obj is GameObject go)
            {
                bool wasActive = go.activeInHierarchy;
                go.activeSelfValue = false;
                if (wasActive) Host.Deactivated(go);
                go.transform.SetParentRaw(null);
                foreach (var g in go.Hierarchy()) { g.destroyed = true; foreach (var comp in g.components) comp.destroyed = true; }
                return;
            }
            if (obj is Component component)
            {
                if (component is MonoBehaviour mb && mb.isLive) Host.Send(mb, "OnDisable");
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
        }

        /// <summary>
        /// The body is empty in this stub. Unity moves the target's root object into a scene that
        /// is kept across loads, but here Host.Reset still destroys it along with everything else.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Host.Register(this);
            bool rect = types.Contains(typeof(RectTransform));
            AttachRaw(rect ? new RectTransform() : new Transform());
            foreach (var t in types) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal Component AttachRaw(Component c)
        {
            c.gameObject = this;
            if (c is Transform t) { transform = t; components.Insert(0, t); }
            else components.Add(c);
            Serialization.FillDefaults(c);
            if (c is MonoBehaviour mb) Host.Register(mb);
            return c;
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            bool now = activeInHierarchy;
            if (!was && now) Host.Activate(this);
            else if (was && !now) Host.Deactivated(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            if (type == typeof(RectTransform) && transform is RectTransform) return transform;
            var c = AttachRaw((Component)Activator.CreateInstance(type, true));
            if (activeInHierarchy) Host.Wake(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default(T);
        }

        internal IEnumerable<GameObject> Hierarchy()
        {
            yield return this;
            foreach (var child in transform.children.ToArray())
                foreach (var g in child.gameObject.Hierarchy()) yield return g;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            // The object it is called on is always searched; only inactive children are skipped.
            foreach (var c in components) if (c is T own) return own;
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            foreach (var g in Hierarchy())
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                foreach (var c in g.components) if (c is T t) result.Add(t);
            }
            return result.ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchy)
                {
                    if (value) Host.Wake(mb); else if (mb.isLive) { mb.isLive = false; Host.Send(mb, "OnDisable"); }
                }
            }
        }

        public bool isActiveAndEnabled { get { return enabledValue && gameObject != null && gameObject.activeInHierarchy; } }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal double resumeAt;
        internal int readyFrame;
        internal bool endOfFrame;
        internal Coroutine waitFor;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, isLive;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Host.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine) { Host.StopCoroutines(c => c.owner == this && c.root == routine); }
        public void StopCoroutine(Coroutine routine) { Host.StopCoroutines(c => c == routine); }
        public void StopAllCoroutines() { Host.StopCoroutines(c => c.owner == this); }
        public void Invoke(string methodName, float time) { Host.Invoke(this, methodName, time); }
        public void CancelInvoke(string methodName) { Host.CancelInvoke(this, methodName); }
    }

    public class Transform : Component
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent { get { return parentValue; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Vector3 position
        {
            // World position is the plain sum of local positions up the parent chain, and parent
            // rotation and scale are ignored. Unity applies the parent's full transform.
            get { return parentValue == null ? localPosition : parentValue.position + localPosition; }
            set { localPosition = parentValue == null ? value : value - parentValue.position; }
        }

        /// <summary>
        /// This moves the object in world space. Unity's Translate(Vector3) defaults to Space.Self
        /// and first rotates the translation by the object's rotation.
        /// </summary>
        public void Translate(Vector3 translation) { position += translation; }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            bool was = gameObject.activeInHierarchy;
            Vector3 world = position;
            SetParentRaw(newParent);
            if (worldPositionStays) position = world;
            bool now = gameObject.activeInHierarchy;
            if (!was && now) Host.Activate(gameObject);
            else if (was && !now) Host.Deactivated(gameObject);
        }

        internal void SetParentRaw(Transform newParent)
        {
            if (parentValue != null) parentValue.children.Remove(this);
            parentValue = newParent;
            if (newParent != null) newParent.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>
        /// This reads and writes localPosition's x and y directly. In Unity, anchoredPosition is
        /// measured from the anchor reference point, so it differs from localPosition unless the
        /// anchors sit at the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    /// <summary>Unity's serializer: null serialized fields get empty arrays, lists, strings and new [Serializable] class instances.</summary>
    static class Serialization
    {
        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }

        internal static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) yield return f;
        }

        internal static bool IsPlainSerializable(Type t)
        {
            return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
                && t.Namespace != "System" && t.GetConstructor(Type.EmptyTypes) != null && t.Assembly != typeof(object).Assembly
                && !(t.Namespace ?? "").StartsWith("LitJson");
        }

        internal static void FillDefaults(object target, int depth = 0)
        {
            // Nesting is cut off here at depth 4, sooner than Unity's serializer, which stops at a
            // depth of 10.
            if (depth > 4 || target is Transform) return;
            foreach (var f in Fields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (t == typeof(string)) f.SetValue(target, string.Empty);
                else if (IsPlainSerializable(t) || t == typeof(Gradient))
                {
                    object value = Activator.CreateInstance(t);
                    FillDefaults(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }
    }

    /// <summary>Instantiate: copies a hierarchy with its components' serialized fields, re-pointing references inside it.</summary>
    static class Cloner
    {
        internal static GameObject Clone(GameObject source, Transform parent)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyObjects(source, parent, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from) CopyFields(from, pair.Value, map);
            return copy;
        }

        static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.activeSelfValue = source.activeSelfValue;
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.transform.SetParentRaw(parent);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var cc = copy.AttachRaw((Component)Activator.CreateInstance(c.GetType(), true));
                if (c is Behaviour b) ((Behaviour)cc).enabledValue = b.enabledValue;
                map[c] = cc;
            }
            foreach (var child in source.transform.children) CopyObjects(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            if (from is Transform ft)
            {
                var tt = (Transform)to;
                tt.localPosition = ft.localPosition; tt.localScale = ft.localScale; tt.rotation = ft.rotation;
                if (ft is RectTransform fr) ((RectTransform)tt).sizeDelta = fr.sizeDelta;
                return;
            }
            foreach (var f in Serialization.Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object) return map.TryGetValue(value, out var mapped) ? mapped : value;
            if (value is Events.UnityEvent e) return e.CopyFor(target => target != null && map.TryGetValue(target, out var copy) ? copy : target);
            Type t = value.GetType();
            if (t.IsArray)
            {
                var src = (Array)value;
                var dst = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), map), i);
                return dst;
            }
            if (value is IList list && t.IsGenericType)
            {
                var dst = (IList)Activator.CreateInstance(t);
                foreach (var item in list) dst.Add(CopyValue(item, map));
                return dst;
            }
            if (Serialization.IsPlainSerializable(t))
            {
                object dst = Activator.CreateInstance(t);
                foreach (var f in Serialization.Fields(t)) f.SetValue(dst, CopyValue(f.GetValue(value), map));
                return dst;
            }
            return value;
        }
    }
}
