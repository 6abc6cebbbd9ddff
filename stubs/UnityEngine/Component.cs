// Part of the stand-in for the Unity engine: Component (a part of a GameObject), Behaviour (a
// component that can be enabled) and Transform (position, rotation and scale in a parent/child tree).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the tag manager.
        /// </summary>
        public string tag { get => go.tag; set => go.tag = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);

        public void BroadcastMessage(string methodName) => go.BroadcastMessage(methodName);
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool isEnabled = true;

        /// <summary>For a MonoBehaviour, switching it sends OnEnable/OnDisable (when its object is active).</summary>
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour b && !IsNull(b)) { if (value) Host.Wake(b); else Host.Sleep(b); }
            }
        }
    }

    /// <summary>
    /// Local position/rotation/scale under the parent. World values compose parent rotation and scale
    /// (scale taken per axis). Setting the parent keeps the world pose unless told otherwise.
    /// Enumerating a Transform gives its children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }

        /// <summary>
        /// This is internal in this stub, where Unity's lossyScale is public.
        /// </summary>
        internal Vector3 lossyScale => (object)parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);

        public Vector3 position
        {
            get => (object)parentT == null ? lp : parentT.TransformPoint(lp);
            set => lp = (object)parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => (object)parentT == null ? lr : parentT.rotation * lr;
            set => lr = (object)parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        /// <summary>Turns by the Euler angles about the object's own axes.</summary>
        public void Rotate(Vector3 eulers) => lr = lr * Quaternion.Euler(eulers);

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d);
        }

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root { get { Transform t = this; while ((object)t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException in this stub, where
        /// Unity throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (IsNull(p)) p = null;
            if (ReferenceEquals(p, parentT)) return;
            bool wasActive = go.activeInHierarchy, wasKept = root.go.keep;
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (p == null && wasKept) go.keep = true;
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                if (p != null) { Vector3 ps = p.lossyScale; ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z)); }
                else ls = ws;
            }
            Host.ActiveChanged(go, wasActive);
        }

        /// <summary>
        /// Enumerates a copy of the child list, so children reparented or added during the loop
        /// don't change what is visited; Unity's enumerator reads the live child list by index.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}
