// Part of the stand-in for the Unity engine: GameObject, a named, tagged thing in the scene holding
// a Transform and components. GetComponentInChildren/GetComponentsInChildren look at active objects
// only (self included) unless includeInactive is given, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;   // made while Host.Prefab builds: outside the scene, gets no messages
        internal bool keep;       // DontDestroyOnLoad (on a root)
        internal bool dying;      // being destroyed (messages under way)

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name)
        {
            objName = name;
            isPrefab = Host.prefabDepth > 0;
            Host.objects.Add(this);
            transform = new Transform();
            Host.Attach(this, transform);
        }

        public GameObject gameObject => this;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; (object)t != null; t = t.parentT)
                    if (!t.go.activeSelf) return false;
                return true;
            }
        }

        /// <summary>Activating sends Awake (first time) and OnEnable down the hierarchy; deactivating sends OnDisable and stops coroutines.</summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value || destroyed) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            Host.ActiveChanged(this, was);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the missing [RequireComponent] types first; public list/array/[Serializable] fields start filled as a loaded scene has them.</summary>
        public Component AddComponent(Type type)
        {
            if (destroyed) throw new InvalidOperationException("AddComponent on a destroyed GameObject");
            if (type == typeof(Transform)) return transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if ((object)GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            Host.Attach(this, c);
            Serializer.Init(c);
            if (c is MonoBehaviour b) Host.Appear(b);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public Component GetComponentInChildren(Type type)
        {
            if (!activeInHierarchy) return null;
            Component c = GetComponent(type);
            if ((object)c != null) return c;
            foreach (Transform child in transform.children)
                if ((c = child.go.GetComponentInChildren(type)) != null) return c;
            return null;
        }

        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            list.AddRange(g.GetComponents<T>());
            foreach (Transform child in g.transform.children) Collect(child.go, includeInactive, list);
        }

        // ---- messages ----

        /// <summary>Calls the named method (whatever its access) on every MonoBehaviour of this active object.</summary>
        public void SendMessage(string methodName) => Host.Send(this, methodName, null, false, false, true);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Host.Send(this, methodName, value, true, false, false);

        /// <summary>SendMessage to this object and all its active descendants.</summary>
        public void BroadcastMessage(string methodName) => Host.Send(this, methodName, null, false, true, true);

        /// <summary>The first active scene object with this name (creation order), or null.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in Host.objects)
                if (!g.destroyed && !g.isPrefab && g.objName == name && g.activeInHierarchy) return g;
            return null;
        }
    }

    public enum SendMessageOptions { DontRequireReceiver }
}
