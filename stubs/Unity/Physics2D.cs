// Stand-in for the Unity engine (UnityEngine): Rigidbody2D, the 2D colliders and a physics step that moves
// bodies under gravity and reports trigger overlaps (OnTriggerEnter2D / OnTriggerExit2D). No collision
// response, no rotation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; }
        public float mass { get; set; }

        public Rigidbody2D() { gravityScale = 1; mass = 1; }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            float m = mass > 0 ? mass : 1;
            // Unity applies a Force during the next physics step; this stub adds force / mass ×
            // fixedDeltaTime to velocity at once, and a mass of 0 or less counts as 1.
            velocity = velocity + force / m * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        // The Rigidbody2D on this object or the nearest ancestor.
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentT)
                {
                    Rigidbody2D rb = t.go.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal Vector2 Center
        {
            get
            {
                Vector3 p = transform.position, s = transform.lossyScale;
                return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
            }
        }

        internal abstract Vector2 HalfSize { get; }

        public Bounds bounds
        {
            get
            {
                Vector2 c = Center, h = HalfSize;
                return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(h.x * 2, h.y * 2, 0));
            }
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; }
        public BoxCollider2D() { size = Vector2.one; }

        internal override Vector2 HalfSize
        {
            get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); }
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; }
        public CircleCollider2D() { radius = 0.5f; }

        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
        }

        internal override Vector2 HalfSize { get { float r = WorldRadius; return new Vector2(r, r); } }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        sealed class Contact
        {
            public Collider2D a, b;
            public long key;
        }
        static List<Contact> contacts = new List<Contact>();

        internal static void Reset() { contacts = new List<Contact>(); }

        // Moves the bodies, then sends the trigger messages of overlaps begun and ended.
        internal static void Step(float dt)
        {
            List<Component> all = Host.Snap<Component>();
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (Component c in all)
            {
                if (c.destroyed || !c.go.activeInHierarchy) continue;
                Rigidbody2D rb = c as Rigidbody2D;
                if (rb != null)
                {
                    rb.velocity = rb.velocity + gravity * rb.gravityScale * dt;
                    Vector3 p = rb.transform.position;
                    rb.transform.position = new Vector3(p.x + rb.velocity.x * dt, p.y + rb.velocity.y * dt, p.z);
                }
                Collider2D col = c as Collider2D;
                if (col != null && col.enabled) colliders.Add(col);
            }

            List<Contact> now = new List<Contact>();
            HashSet<long> nowKeys = new HashSet<long>();
            Rigidbody2D[] bodies = new Rigidbody2D[colliders.Count];
            for (int i = 0; i < colliders.Count; i++) bodies[i] = colliders[i].attachedRigidbody;
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (bodies[i] == null && bodies[j] == null) continue;
                    if (bodies[i] == bodies[j]) continue;
                    // isTrigger is never checked here, so any overlapping pair that has a body
                    // sends trigger messages, unlike Unity, where at least one of the two
                    // colliders must be a trigger.
                    if (!Overlap(colliders[i], colliders[j])) continue;
                    Contact k = new Contact();
                    k.a = colliders[i];
                    k.b = colliders[j];
                    k.key = Key(k.a, k.b);
                    now.Add(k);
                    nowKeys.Add(k.key);
                }
            }
            HashSet<long> oldKeys = new HashSet<long>();
            foreach (Contact k in contacts) oldKeys.Add(k.key);
            List<Contact> old = contacts;
            contacts = now;
            foreach (Contact k in old)
            {
                if (!nowKeys.Contains(k.key)) Send(k, false);
            }
            foreach (Contact k in now)
            {
                if (!oldKeys.Contains(k.key)) Send(k, true);
            }
        }

        static long Key(Collider2D a, Collider2D b)
        {
            int x = Math.Min(a.id, b.id), y = Math.Max(a.id, b.id);
            return ((long)x << 32) | (uint)y;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            CircleCollider2D ca = a as CircleCollider2D, cb = b as CircleCollider2D;
            Vector2 pa = a.Center, pb = b.Center;
            if (ca != null && cb != null)
            {
                float r = ca.WorldRadius + cb.WorldRadius;
                return (pa - pb).sqrMagnitude < r * r;
            }
            if (ca == null && cb == null)
            {
                Vector2 ha = a.HalfSize, hb = b.HalfSize;
                return Math.Abs(pa.x - pb.x) < ha.x + hb.x && Math.Abs(pa.y - pb.y) < ha.y + hb.y;
            }
            CircleCollider2D circle = ca ?? cb;
            Collider2D box = ca != null ? b : a;
            Vector2 c = circle.Center, bc = box.Center, h = box.HalfSize;
            Vector2 nearest = new Vector2(Mathf.Clamp(c.x, bc.x - h.x, bc.x + h.x), Mathf.Clamp(c.y, bc.y - h.y, bc.y + h.y));
            float rad = circle.WorldRadius;
            return (c - nearest).sqrMagnitude < rad * rad;
        }

        // To the scripts of each collider's object, and of its body's object when that is another one.
        static void Send(Contact k, bool enter)
        {
            Deliver(k.a, k.b, enter);
            Deliver(k.b, k.a, enter);
        }

        static void Deliver(Collider2D self, Collider2D other, bool enter)
        {
            if (self.destroyed) return;
            Rigidbody2D rb = self.attachedRigidbody;
            Deliver(self.go, other, enter);
            if (rb != null && !ReferenceEquals(rb.go, self.go)) Deliver(rb.go, other, enter);
        }

        static void Deliver(GameObject go, Collider2D other, bool enter)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                Host.Call(mb, enter ? mb.M.OnTriggerEnter2D : mb.M.OnTriggerExit2D, other);
            }
        }
    }
}
