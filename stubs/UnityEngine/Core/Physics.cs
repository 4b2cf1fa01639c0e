// Stand-in for Unity's physics (no PhysX here): rigidbodies, axis-aligned box colliders, contacts and their messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }

        // Force and Acceleration act over one fixed step; Impulse and VelocityChange at once. Kinematic bodies ignore forces.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic) velocity += Change(force, mode);
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            AddForce(transform.rotation * force, mode);
        }

        // Plain: the inertia is taken as the mass.
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic) angularVelocity += Change(torque, mode);
        }

        private Vector3 Change(Vector3 v, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return v * (Physics.step / mass);
                case ForceMode.Acceleration: return v * Physics.step;
                case ForceMode.Impulse: return v / mass;
                default: return v;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    // An axis-aligned box (the rotation is not applied), scaled by the object's world scale.
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.lossyScale);
                return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }

    // What OnCollisionEnter/Exit receive: the other side of the contact.
    public class Collision
    {
        public Collider collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }

        internal Collision(Collider other) { collider = other; }
    }

    public static class Physics
    {
        internal const float step = 0.02f;
        private const float touch = 1e-4f; // boxes this close count as touching
        private const float friction = 0.6f;
        private static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        private static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        private static Dictionary<(Collider, Collider), Contact> contacts = new Dictionary<(Collider, Collider), Contact>();

        private struct Contact { public bool trigger; public Rigidbody bodyA, bodyB; }

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (ignore) ignored.Add(Key(a, b)); else ignored.Remove(Key(a, b));
        }

        private static (Collider, Collider) Key(Collider a, Collider b) { return a.id < b.id ? (a, b) : (b, a); }

        internal static void Reset(bool all)
        {
            contacts.Clear();
            if (all) ignored.Clear();
        }

        // One fixed step: move the bodies, find the overlapping pairs, push bodies apart, send the messages.
        internal static void Simulate()
        {
            var cols = new List<Collider>();
            foreach (GameObject go in Engine.live.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Rigidbody rb && !rb.destroyed && !rb.isKinematic)
                    {
                        if (rb.useGravity) rb.velocity += gravity * step;
                        rb.transform.position += rb.velocity * step;
                        Vector3 w = rb.angularVelocity;
                        if (w.sqrMagnitude > 0f)
                            rb.transform.rotation = Quaternion.AngleAxis(w.magnitude * step * Mathf.Rad2Deg, w) * rb.transform.rotation;
                    }
                    else if (c is Collider col && !col.destroyed && col.enabled) cols.Add(col);
                }
            }

            int n = cols.Count;
            var bodies = new Rigidbody[n];
            Vector3[] lo = new Vector3[n], hi = new Vector3[n];
            for (int i = 0; i < n; i++) { bodies[i] = cols[i].GetComponentInParent<Rigidbody>(); Measure(cols[i], lo, hi, i); }

            var now = new Dictionary<(Collider, Collider), Contact>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    if (lo[i].x > hi[j].x + touch || lo[j].x > hi[i].x + touch || lo[i].y > hi[j].y + touch
                        || lo[j].y > hi[i].y + touch || lo[i].z > hi[j].z + touch || lo[j].z > hi[i].z + touch) continue;
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if ((ra == null && rb == null) || ReferenceEquals(ra, rb)) continue;
                    Collider a = cols[i], b = cols[j];
                    var key = Key(a, b);
                    if (ignored.Contains(key)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !Dynamic(ra) && !Dynamic(rb)) continue; // as Unity: a contact needs a moving body
                    if (!trigger)
                    {
                        PushApart(a.bounds, ra, b.bounds, rb);
                        for (int k = 0; k < n; k++)
                            if (bodies[k] != null && (ReferenceEquals(bodies[k], ra) || ReferenceEquals(bodies[k], rb))) Measure(cols[k], lo, hi, k);
                    }
                    bool aFirst = ReferenceEquals(key.Item1, a);
                    now[key] = new Contact { trigger = trigger, bodyA = aFirst ? ra : rb, bodyB = aFirst ? rb : ra };
                }

            var before = contacts;
            contacts = now;
            foreach (var pair in before)
                if (!now.TryGetValue(pair.Key, out Contact c) || c.trigger != pair.Value.trigger) Notify(pair.Key, pair.Value, "Exit");
            foreach (var pair in now)
            {
                bool known = before.TryGetValue(pair.Key, out Contact old) && old.trigger == pair.Value.trigger;
                if (!known) Notify(pair.Key, pair.Value, "Enter");
                if (pair.Value.trigger) Notify(pair.Key, pair.Value, "Stay"); // as Unity: the step of entry too
            }
        }

        private static bool Dynamic(Rigidbody rb) { return rb != null && !rb.isKinematic; }

        private static void Measure(Collider c, Vector3[] lo, Vector3[] hi, int i)
        {
            Bounds b = c.bounds;
            lo[i] = b.min;
            hi[i] = b.max;
        }

        // The shortest way out, along one axis: a moving body leaves a static or kinematic one (two moving bodies share
        // the way); the velocity into the other is dropped and friction slows the sliding.
        private static void PushApart(Bounds a, Rigidbody ra, Bounds b, Rigidbody rb)
        {
            int axis = 0;
            float depth = float.MaxValue, side = 1f;
            for (int k = 0; k < 3; k++)
            {
                float up = b.max[k] - a.min[k], down = a.max[k] - b.min[k]; // how far a must go to leave b either way
                float d = Mathf.Min(up, down);
                if (d < depth) { depth = d; axis = k; side = up <= down ? 1f : -1f; }
            }
            Vector3 dir = Vector3.zero;
            dir[axis] = side; // from b towards a
            depth = Mathf.Max(depth, 0f);
            bool da = Dynamic(ra), db = Dynamic(rb);
            float share = da && db ? 0.5f : 1f;
            if (da) Move(ra, dir, depth * share);
            if (db) Move(rb, -dir, depth * share);
        }

        private static void Move(Rigidbody body, Vector3 dir, float depth)
        {
            body.transform.position += dir * depth;
            Vector3 v = body.velocity;
            float into = Vector3.Dot(v, dir);
            if (into >= 0f) return;
            v -= dir * into; // what is left slides along the surface
            // Unity's default material: dynamic friction 0.6 slows the sliding (Coulomb).
            float speed = v.magnitude;
            body.velocity = speed > 0f ? v * (Mathf.Max(0f, speed + into * friction) / speed) : v;
        }

        private static void Notify((Collider a, Collider b) key, Contact c, string phase)
        {
            string message = (c.trigger ? "OnTrigger" : "OnCollision") + phase;
            Deliver(key.a, c.bodyA, message, c.trigger ? (object)key.b : new Collision(key.b));
            Deliver(key.b, c.bodyB, message, c.trigger ? (object)key.a : new Collision(key.a));
        }

        // To the collider's own object and, for a collider of a parent's Rigidbody, also to that body's object.
        private static void Deliver(Collider c, Rigidbody body, string message, object arg)
        {
            Engine.SendToObject(c.gameObject, message, arg);
            if (body != null && !ReferenceEquals(body.gameObject, c.gameObject)) Engine.SendToObject(body.gameObject, message, arg);
        }
    }
}
