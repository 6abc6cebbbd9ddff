// Part of the stand-in for the Unity engine: Object, the base of scene things and assets, with
// Instantiate, Destroy, DontDestroyOnLoad and FindObjectOfType.
// A destroyed Object (or a component made with `new`, which belongs to no GameObject) compares equal
// to null and converts to false, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal string objName = "";
        [NonSerialized] internal bool destroyed;

        /// <summary>A component's name is its GameObject's name.</summary>
        public string name
        {
            get { Component c = this as Component; return (object)c != null && (object)c.go != null ? c.go.objName : objName; }
            set { Component c = this as Component; if ((object)c != null && (object)c.go != null) c.go.objName = value; else objName = value; }
        }

        internal static bool IsNull(Object o) => (object)o == null || o.destroyed || (o is Component c && (object)c.go == null);

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        // ---- Instantiate ----

        public static T Instantiate<T>(T original) where T : Object => Clone(original, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Clone(original, true, position, rotation);

        /// <summary>
        /// Copies the GameObject (or the component's GameObject) with its children, components and field
        /// values; references to objects inside the copied hierarchy point at the copies. The copy gets
        /// Awake/OnEnable once it is complete (deferred while a scene builder runs).
        /// </summary>
        static T Clone<T>(T original, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject copy = CopyTree(src, null, map, pairs);
            foreach (var (from, to) in pairs) CopyComponentFields(from, to, map);
            copy.objName = src.objName + "(Clone)";
            if (place) { copy.transform.position = position; copy.transform.rotation = rotation; }
            foreach (var (_, to) in pairs) if (to is MonoBehaviour b) Host.Appear(b);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.objName) { tag = src.tag, layer = src.layer };
            g.activeSelf = src.activeSelf;
            Transform st = src.transform, t = g.transform;
            t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
            if ((object)parent != null) { t.parentT = parent; parent.children.Add(t); }
            map[src] = g; map[st] = t;
            foreach (Component c in src.components.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                Host.Attach(g, n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in st.children.ToArray())
                if (!child.destroyed) CopyTree(child.go, t, map, pairs);
            return g;
        }

        static readonly HashSet<Type> engineBases = new HashSet<Type>
            { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        static void CopyComponentFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour bf) ((Behaviour)to).isEnabled = bf.isEnabled;
            for (Type t = from.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static void CopyAllFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        /// <summary>Objects of the copied hierarchy map to their copies; arrays, lists and [Serializable] class instances are copied.</summary>
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object) return map.TryGetValue(v, out object m) ? m : v;
            Type t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate) return v;
            if (map.TryGetValue(v, out object done)) return done;
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object e in (IList)v) nl.Add(CopyValue(e, map));
                return nl;
            }
            if (Serializer.IsSerializableClass(t))
            {
                object n = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = n;
                CopyAllFields(v, n, map);
                return n;
            }
            return v;
        }

        // ---- Destroy ----

        /// <summary>Destroys at the end of the frame, or t game seconds from now.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            Host.destroyQueue.Add((obj, Time.After(t)));
        }

        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Host.Kill(obj); }

        /// <summary>Keeps the object's root GameObject across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.go;
            if (!IsNull(g)) g.transform.root.go.keep = true;
        }

        // ---- Find ----

        /// <summary>The first (in creation order) component of type T on an active scene object, enabled or not.</summary>
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Host.Live(type)) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (Object o in Host.Live(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }
    }
}
