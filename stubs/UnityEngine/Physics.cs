// Part of the stand-in for the Unity engine: physics. Rigidbodies and colliders hold their values;
// AddForce/AddTorque gather what the next physics step applies (Physics.Simulate, called by the host
// after each FixedUpdate). Colliders are world-axis boxes: the transform's position plus the scaled
// center, with the scaled size. Raycast hits enabled non-trigger colliders of active objects (layer
// mask honoured, not the ones it starts inside); triggers send OnTriggerEnter/Exit(Collider) to both
// objects when an enabled trigger starts/stops overlapping another enabled collider (not of the same
// object or rigidbody).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public Vector3 centerOfMass { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;

        // Gathered until the next physics step: accelerations and immediate velocity changes.
        [NonSerialized] internal Vector3 accel, deltaV, angAccel, angDeltaV;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => Gather(ref accel, ref deltaV, force, mode);
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => Gather(ref angAccel, ref angDeltaV, torque, mode);

        void Gather(ref Vector3 a, ref Vector3 dv, Vector3 v, ForceMode mode)
        {
            float m = mass > 0f ? mass : 1f;
            if (mode == ForceMode.Force) a += v / m;
            else if (mode == ForceMode.Acceleration) a += v;
            else if (mode == ForceMode.Impulse) dv += v / m;
            else dv += v;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalSize => Vector3.zero;

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale, size = Vector3.Scale(s, LocalSize);
                return new Bounds(transform.position + Vector3.Scale(s, LocalCenter), new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)));
            }
        }

        /// <summary>The Rigidbody on this object or the nearest ancestor.</summary>
        internal Rigidbody Body
        {
            get
            {
                for (Transform t = transform; (object)t != null; t = t.parentT)
                    if (t.go.GetComponent(typeof(Rigidbody)) is Rigidbody r) return r;
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => Vector3.one * (2f * radius);
    }

    /// <summary>The mesh is not modelled: the host gives the box it occupies (center, size).</summary>
    public class MeshCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }

    /// <summary>A wheel: no box of its own (rays and triggers skip it); the physics step sets isGrounded.</summary>
    public class WheelCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float suspensionDistance { get; set; } = 0.3f;
        public float motorTorque { get; set; }
        public float brakeTorque { get; set; }
        public bool isGrounded { get; private set; }
        [NonSerialized] Vector3 groundedCenter;

        /// <summary>Set by the physics step: whether the wheel touches ground, and its centre there.</summary>
        internal void SetGround(bool grounded, Vector3 center) { isGrounded = grounded; groundedCenter = center; }

        /// <summary>The wheel's centre and rotation: on the ground when grounded, else at full suspension travel.</summary>
        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = isGrounded ? groundedCenter : transform.position - transform.up * suspensionDistance;
            quat = transform.rotation;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => (object)collider == null ? null : collider.transform;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo,
            float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            if (direction.sqrMagnitude < 1e-12f) return false;
            var ray = new Ray(origin, direction);
            bool hit = false;
            foreach (Collider c in Colliders())
            {
                if (c.isTrigger || (layerMask & (1 << c.go.layer)) == 0) continue;
                Bounds b = c.bounds;
                if (b.Contains(origin) || !b.IntersectRay(ray, out float d) || d > maxDistance) continue;
                maxDistance = d;
                hit = true;
                hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(d), distance = d };
            }
            return hit;
        }

        /// <summary>Enabled colliders with a box, on active scene objects, in creation order.</summary>
        static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (Object o in Host.Live(typeof(Collider)))
                if (o is Collider c && c.enabled && !(c is WheelCollider)) list.Add(c);
            return list;
        }

        /// <summary>The physics step after each FixedUpdate (moves bodies; to be filled in).</summary>
        internal static void Simulate(float dt) { }

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Clear() => touching.Clear();

        /// <summary>Sends OnTriggerEnter/Exit for trigger pairs that started/stopped overlapping.</summary>
        internal static void UpdateTriggers()
        {
            List<Collider> cols = Colliders();
            var boxes = new List<(int i, Bounds b)>();
            for (int i = 0; i < cols.Count; i++) boxes.Add((i, cols[i].bounds));
            boxes.Sort((p, q) => p.b.min.x.CompareTo(q.b.min.x));
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count && boxes[j].b.min.x <= boxes[i].b.max.x; j++)
                {
                    Collider a = cols[Math.Min(boxes[i].i, boxes[j].i)], c = cols[Math.Max(boxes[i].i, boxes[j].i)];
                    if (!a.isTrigger && !c.isTrigger || ReferenceEquals(a.go, c.go)) continue;
                    Rigidbody ra = a.Body;
                    if ((object)ra != null && ReferenceEquals(ra, c.Body)) continue;
                    if (boxes[i].b.Intersects(boxes[j].b)) now.Add((a, c));
                }
            foreach (var p in now) if (!touching.Contains(p)) Notify(p, "OnTriggerEnter");
            foreach (var p in touching) if (!now.Contains(p) && Usable(p.Item1) && Usable(p.Item2)) Notify(p, "OnTriggerExit");
            touching = now;
        }

        static bool Usable(Collider c) => !c.destroyed && c.enabled && c.go.activeInHierarchy;

        static void Notify((Collider a, Collider b) p, string message)
        {
            if (!Usable(p.a) || !Usable(p.b)) return;
            Host.Send(p.a.go, message, p.b, true, false, false);
            Host.Send(p.b.go, message, p.a, true, false, false);
        }
    }
}
