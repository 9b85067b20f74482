// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour and MonoBehaviour.
// It keeps the object tree, the components and their messages; there is no renderer. The frame loop
// that drives the messages lives in Player.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Host")]
[assembly: InternalsVisibleTo("Game.Tests")]

namespace UnityEngine
{
    public class Object
    {
        private static int lastId;

        [NonSerialized] private readonly int id = ++lastId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID()
        {
            return id;
        }

        public override string ToString()
        {
            // Gives the short type name, as "Cube (GameObject)", where Unity prints the full one,
            // as "Cube (UnityEngine.GameObject)".
            return name + " (" + GetType().Name + ")";
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return id;
        }

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Player.Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Player.Instantiate(original, parent);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            // The rotation is ignored, and the position is set only after Player.Instantiate has
            // already sent the clone's Awake and OnEnable; Unity applies both before Awake.
            T clone = Player.Instantiate(original, parent);
            GameObject go = clone as GameObject ?? (clone as Component).gameObject;
            go.transform.position = position;
            return clone;
        }

        public static void Destroy(Object obj)
        {
            Player.Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            Player.Destroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Marks the root of whatever hierarchy the object is in, where Unity applies
            // DontDestroyOnLoad only to root objects and warns for a child.
            GameObject go = target as GameObject ?? (target as Component).gameObject;
            go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T found in Player.FindActive<T>()) return found;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return new List<T>(Player.FindActive<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool dontDestroyOnLoad;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Each object here gets a RectTransform as its first component, where Unity gives a
            // plain Transform to objects that need no rect.
            Attach(new RectTransform());
            Player.AddRoot(this);
            foreach (Type type in components) AddComponent(type);
        }

        /// <summary>A bare object for Instantiate: its transform is added by the caller.</summary>
        internal GameObject(string name, bool bare)
        {
            this.name = name;
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (!t.gameObject.active) return false;
                }
                return !destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool wasActive = activeInHierarchy;
            active = value;
            Player.ActiveChanged(this, wasActive);
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            // RequireComponent is not honoured here: the components it names are not added, unlike
            // Unity.
            Component component = (Component)Activator.CreateInstance(componentType);
            Attach(component);
            Player.ComponentAdded(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed) return (T)(object)c;
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            foreach (T found in Player.Components<T>(this, false)) return found;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return new List<T>(Player.Components<T>(this, false)).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            // Compares the whole name only, so a path such as "Canvas/Panel" finds nothing here,
            // unlike Unity's Find.
            foreach (Transform t in Player.FindActive<Transform>())
            {
                if (t.gameObject.name == name) return t.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        [NonSerialized] internal bool awoken;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool enabledFlag = true;
        [NonSerialized] internal bool onEnableSent;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                Player.EnabledChanged(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;

        public void Invoke(string methodName, float time)
        {
            Player.Invoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Player.Invoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke(string methodName)
        {
            Player.CancelInvoke(this, methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Player.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Player.StartCoroutine(this, (IEnumerator)Player.Call(this, methodName));
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    /// <summary>The handle StartCoroutine returns; a coroutine can yield it to wait for the other one.</summary>
    public sealed class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal object waitFor;
        internal double resumeAt;
        internal bool done;
        internal int startedInFrame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
