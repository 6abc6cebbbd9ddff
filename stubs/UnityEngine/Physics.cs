// Part of the stand-in for the Unity engine: physics, plain and 2D-ish (bodies move in x/y and turn
// about z, as the level needs). Rigidbodies and colliders hold their values; AddForce/AddTorque gather
// what the next physics step applies (Physics.Simulate, called by the host after each FixedUpdate).
// Colliders are world-axis boxes: the transform's position plus the scaled center, with the scaled
// size. Raycast hits enabled non-trigger colliders of active objects (layer
// mask honoured, not the ones it starts inside); triggers send OnTriggerEnter/Exit(Collider) to both
// objects when an enabled trigger starts/stops overlapping another enabled collider (not of the same
// object or rigidbody).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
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
            else dv += v / m;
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
        public float radius { get; set; } = 0.5f;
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
                hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(d) };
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

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        // Plain choices of this stand-in: every body turns as if its mass sat 1 unit from its centre
        // of mass, its turning is damped at AngularDrag (per second), and a body lying on a static box
        // loses speed along it at the Friction rate (per second).
        const float Gyration = 1f, AngularDrag = 0.05f, Friction = 2f;

        /// <summary>
        /// The physics step after each FixedUpdate. Each non-kinematic Rigidbody: gathered forces,
        /// gravity and the drive and brakes of its grounded wheels change its velocities; drag and
        /// constraints apply; it moves and turns (about its centre of mass). Then its wheels hold it
        /// up: a wheel is grounded when the top of a static box lies within radius + suspensionDistance
        /// of its attachment point along the wheel's down, and the body is lifted (and its fall at that
        /// point stopped) until the point rests radius + half the suspension above it. Its own solid
        /// colliders are pushed out of static boxes along the axis of least overlap. Static: a solid
        /// collider with no Rigidbody or a kinematic one.
        /// </summary>
        internal static void Simulate(float dt)
        {
            var solids = new List<(Collider c, Rigidbody rb)>();
            foreach (Collider c in Colliders()) if (!c.isTrigger) solids.Add((c, c.Body));
            var wheels = new List<WheelCollider>();
            foreach (Object o in Host.Live(typeof(WheelCollider))) if (((WheelCollider)o).enabled) wheels.Add((WheelCollider)o);
            foreach (Object o in Host.Live(typeof(Rigidbody)))
            {
                var rb = (Rigidbody)o;
                if (!rb.isKinematic) Move(rb, dt, solids, wheels.FindAll(w => ReferenceEquals(w.Body, rb)));
                rb.accel = rb.deltaV = rb.angAccel = rb.angDeltaV = Vector3.zero;
            }
        }

        static void Move(Rigidbody rb, float dt, List<(Collider c, Rigidbody rb)> solids, List<WheelCollider> wheels)
        {
            float m = rb.mass > 0f ? rb.mass : 1f, inertia = m * Gyration * Gyration;
            Transform t = rb.transform;
            Vector3 v = rb.velocity + rb.accel * dt + rb.deltaV + (rb.useGravity ? gravity * dt : Vector3.zero);
            Vector3 w = rb.angularVelocity + rb.angAccel * dt + rb.angDeltaV;
            Vector3 fwd = t.forward;
            foreach (WheelCollider wc in wheels)
            {
                if (!wc.isGrounded) continue;
                float r = wc.radius > 0f ? wc.radius : 0.5f, stop = wc.brakeTorque / r / m * dt;
                v += fwd * (wc.motorTorque / r / m * dt);
                if (stop > 0f) v -= fwd * Mathf.Clamp(Vector3.Dot(v, fwd), -stop, stop);
            }
            v /= 1f + rb.drag * dt;
            w /= 1f + AngularDrag * dt;
            Freeze(rb.constraints, ref v, ref w);
            t.position += v * dt;
            Turn(rb, w * dt);

            for (int pass = 0; pass < 3; pass++)
                foreach (WheelCollider wc in wheels)
                {
                    Vector3 p = wc.transform.position;
                    if (!Ground(wc, rb, solids, out float dist)) continue;
                    float lift = (wc.radius + wc.suspensionDistance * 0.5f - dist) * wc.transform.up.y;
                    if (lift <= 0f) continue;
                    float rx = p.x - t.TransformPoint(rb.centerOfMass).x, k = 1f / m + rx * rx / inertia;
                    float move = lift / k;
                    t.position += Vector3.up * (move / m);
                    Turn(rb, new Vector3(0f, 0f, move * rx / inertia));
                    float fall = v.y + w.z * rx;
                    if (fall >= 0f) continue;
                    v.y -= fall / k / m;
                    w.z -= fall / k * rx / inertia;
                }
            foreach (WheelCollider wc in wheels)
            {
                bool grounded = Ground(wc, rb, solids, out float dist) && dist <= wc.radius + wc.suspensionDistance;
                wc.SetGround(grounded, wc.transform.position - wc.transform.up * (dist - wc.radius));
            }

            foreach (var own in solids)
            {
                if (!ReferenceEquals(own.rb, rb)) continue;
                foreach (var other in solids)
                {
                    if (!Static(other.rb, rb)) continue;
                    Bounds a = own.c.bounds, b = other.c.bounds;
                    float ox = Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x);
                    float oy = Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y);
                    float oz = Math.Min(a.max.z, b.max.z) - Math.Max(a.min.z, b.min.z);
                    if (ox <= 0f || oy <= 0f || oz <= 0f) continue;
                    if (oy <= ox)
                    {
                        float up = a.center.y >= b.center.y ? 1f : -1f;
                        t.position += Vector3.up * (up * oy);
                        if (v.y * up < 0f) v.y = 0f;
                        if (up > 0f) { v.x /= 1f + Friction * dt; v.z /= 1f + Friction * dt; w /= 1f + Friction * dt; }
                    }
                    else
                    {
                        float side = a.center.x >= b.center.x ? 1f : -1f;
                        t.position += Vector3.right * (side * ox);
                        if (v.x * side < 0f) v.x = 0f;
                    }
                }
            }
            Freeze(rb.constraints, ref v, ref w);
            rb.velocity = v;
            rb.angularVelocity = w;
        }

        static bool Static(Rigidbody other, Rigidbody self) => (object)other == null || (!ReferenceEquals(other, self) && other.isKinematic);

        /// <summary>The distance along the wheel's down (-up) from its attachment point to the nearest top
        /// of a static box (negative, down to -(radius + suspensionDistance), for a wheel sunk into it);
        /// none when the wheel does not point down (an overturned car lies on its own colliders).</summary>
        static bool Ground(WheelCollider wc, Rigidbody rb, List<(Collider c, Rigidbody rb)> solids, out float dist)
        {
            Vector3 p = wc.transform.position, down = -wc.transform.up;
            float reach = wc.radius + wc.suspensionDistance;
            dist = float.PositiveInfinity;
            if (down.y > -0.3f) return false;
            foreach (var s in solids)
            {
                if (!Static(s.rb, rb)) continue;
                Bounds b = s.c.bounds;
                float d = (b.max.y - p.y) / down.y;
                Vector3 q = p + down * d;
                if (d < -reach || d >= dist || q.x < b.min.x || q.x > b.max.x || q.z < b.min.z || q.z > b.max.z) continue;
                dist = d;
            }
            return dist < float.PositiveInfinity;
        }

        /// <summary>Turns the body about its centre of mass by the angle vector (radians, world axes).</summary>
        static void Turn(Rigidbody rb, Vector3 angle)
        {
            float a = angle.magnitude;
            if (a < 1e-9f) return;
            Transform t = rb.transform;
            Vector3 com = t.TransformPoint(rb.centerOfMass);
            Quaternion d = Quaternion.AngleAxis(a * Mathf.Rad2Deg, angle / a);
            Vector3 arm = d * (t.position - com);
            t.rotation = d * t.rotation;
            t.position = com + arm;
        }

        static void Freeze(RigidbodyConstraints f, ref Vector3 v, ref Vector3 w)
        {
            if ((f & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            if ((f & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
            if ((f & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
        }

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
