// Stand-in for the Unity engine (not Unity's code): objects, game objects, components and their look-ups.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        readonly int id = nextId++;
        string objectName = "";
        internal bool isDestroyed;
        internal bool destroyPending;

        public string name
        {
            get { return NameOf(); }
            set { SetName(value); }
        }

        internal virtual string NameOf() { return objectName; }
        internal virtual void SetName(string value) { objectName = value; }

        public int GetInstanceID() { return id; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.isDestroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && isDestroyed; }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (!obj)
            {
                return;
            }
            Host.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) { if (obj) Host.DestroyNow(obj); }

        public static Object Instantiate(Object original) { return Host.Clone(original, null, null); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Host.Clone(original, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Host.Clone(original, null, null); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Host.Clone(original, position, rotation);
        }
    }

    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComponent;
        bool active = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Host.Register(this);
            bool rect = Array.IndexOf(types, typeof(RectTransform)) >= 0;
            transformComponent = (Transform)Host.Attach(this, rect ? typeof(RectTransform) : typeof(Transform));
            foreach (Type t in types)
            {
                if (!typeof(Transform).IsAssignableFrom(t))
                {
                    AddComponent(t);
                }
            }
        }

        public Transform transform { get { return transformComponent; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (isDestroyed || !active) return false;
                Transform p = transformComponent != null ? transformComponent.parent : null; // null while the constructor adds it
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            var before = Host.ActiveStates(this);
            active = value;
            Host.ActivationChanged(before);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                return Host.MakeRect(this);
            }
            return Host.Attach(this, type);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.isDestroyed) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t && !c.isDestroyed) list.Add(t);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children)
            {
                if (includeInactive || child.gameObject.activeSelf) Collect(child.gameObject, list, includeInactive);
            }
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            T found = GetComponent<T>();
            if (found != null) return found;
            for (Transform p = transform.parent; p != null; p = p.parent)
            {
                if (!includeInactive && !p.gameObject.activeSelf) continue;
                found = p.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.Objects())
            {
                if (go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        /// <summary>
        /// A tag that is not defined gives null in this stub, while Unity throws a UnityException
        /// for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Host.Objects())
            {
                if (go.tag == tag && go.activeInHierarchy) return go;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.Objects().FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>().mesh = new Mesh { name = type.ToString() };
            go.AddComponent<MeshRenderer>();
            // Every primitive gets a BoxCollider here, and its mesh is an empty Mesh that only
            // carries the type's name. Unity instead gives each primitive a matching collider
            // (SphereCollider, CapsuleCollider or MeshCollider for the other shapes) and a real
            // mesh.
            go.AddComponent<BoxCollider>();
            return go;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        internal override string NameOf() { return owner != null ? owner.name : base.NameOf(); }
        internal override void SetName(string value) { if (owner != null) owner.name = value; else base.SetName(value); }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public bool CompareTag(string t) { return owner.tag == t; }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>(bool includeInactive = false) { return owner.GetComponentInParent<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken;
        internal bool started;
        internal bool enableSent;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                Host.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && owner != null && owner.activeInHierarchy; } }

        // the engine's own behaviours (Animation, Animator) hook in here: when they become enabled, and each frame
        internal virtual void EngineEnabled() { }
        internal virtual void Animate(float deltaTime) { }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { Host.StopCoroutine(routine); }
        public void StopAllCoroutines() { Host.StopCoroutines(this); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal double resumeTime;
        internal int resumeFrame;
        internal Coroutine waitingFor;
        internal bool done;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        /// <summary>
        /// The tooltip text is dropped in this stub, while Unity's attribute keeps it in its public
        /// tooltip field.
        /// </summary>
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is ignored here, and AddComponent never adds it. Unity records the
        /// type and adds the required component automatically when the attribute's class is added.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName;
        public string fileName;
        public int order;
    }
}
