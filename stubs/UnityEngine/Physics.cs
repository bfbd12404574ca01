// Stand-in for the Unity engine (colliders, rigidbodies, trigger overlap): plain, no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A collider is a unit box unless it is a sphere or a sized box; its bounds follow the world position and scale.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.gameObject.GetComponent<Rigidbody>() is Rigidbody r) return r;
                return null;
            }
        }
        internal virtual Vector3 HalfSize => Abs(Vector3.Scale(Vector3.one, transform.lossyScale)) * 0.5f;
        internal virtual float Radius => -1f;
        internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize => Abs(Vector3.Scale(size, transform.lossyScale)) * 0.5f;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius
        {
            get { Vector3 s = Abs(transform.lossyScale); return radius * Math.Max(s.x, Math.Max(s.y, s.z)); }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;
        public bool useGravity = true;

        /// <summary>A force for one fixed step: the velocity changes by force * step / mass.</summary>
        public void AddForce(Vector3 force)
        {
            if (!isKinematic) velocity += force * (Time.fixedDeltaTime / mass);
        }
    }

    internal static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        internal static HashSet<(int, int)> contacts = new HashSet<(int, int)>();

        // Moves the bodies, then sends OnTriggerEnter to both sides of every pair that began to overlap:
        // at least one of them a trigger and at least one with a Rigidbody on itself or a parent, as in Unity.
        internal static void Step(float dt)
        {
            var cols = new List<Collider>();
            foreach (GameObject go in PlayerLoop.ActiveObjects())
                foreach (Component c in go.components)
                {
                    if (c is Rigidbody r && !r.isKinematic)
                    {
                        if (r.useGravity) r.velocity += gravity * dt;
                        r.transform.position += r.velocity * dt;
                    }
                    else if (c is Collider col && col.enabled) cols.Add(col);
                }
            var now = new HashSet<(int, int)>();
            var begun = new List<(Collider, Collider)>();
            var bodies = new Rigidbody[cols.Count];
            for (int i = 0; i < cols.Count; i++) bodies[i] = cols[i].attachedRigidbody;
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (!(a.isTrigger || b.isTrigger) || (bodies[i] == null && bodies[j] == null) || a.gameObject == b.gameObject) continue;
                    if (bodies[i] != null && bodies[i] == bodies[j] || !Overlap(a, b)) continue;
                    int ia = a.GetInstanceID(), ib = b.GetInstanceID();
                    var key = ia < ib ? (ia, ib) : (ib, ia);
                    now.Add(key);
                    if (!contacts.Contains(key)) begun.Add((a, b));
                }
            contacts = now;
            foreach (var (a, b) in begun)
            {
                Trigger(a, b);
                Trigger(b, a);
            }
        }

        // Trigger messages reach every script on the collider's object, enabled or not, as in Unity.
        static void Trigger(Collider self, Collider other)
        {
            if (!self || !other || !self.gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour m in self.gameObject.GetComponents<MonoBehaviour>())
                if (m.awoken && !m.destroyed) PlayerLoop.Call(m, "OnTriggerEnter", other);
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position;
            float ra = a.Radius, rb = b.Radius;
            if (ra >= 0 && rb >= 0) return (pa - pb).magnitude <= ra + rb;
            if (ra >= 0) return SphereBox(pa, ra, pb, b.HalfSize);
            if (rb >= 0) return SphereBox(pb, rb, pa, a.HalfSize);
            Vector3 ha = a.HalfSize, hb = b.HalfSize;
            return Math.Abs(pa.x - pb.x) <= ha.x + hb.x && Math.Abs(pa.y - pb.y) <= ha.y + hb.y && Math.Abs(pa.z - pb.z) <= ha.z + hb.z;
        }

        static bool SphereBox(Vector3 c, float r, Vector3 p, Vector3 h)
        {
            Vector3 d = c - p;
            Vector3 q = new Vector3(Math.Max(-h.x, Math.Min(h.x, d.x)), Math.Max(-h.y, Math.Min(h.y, d.y)), Math.Max(-h.z, Math.Min(h.z, d.z)));
            return (d - q).magnitude <= r;
        }
    }
}
