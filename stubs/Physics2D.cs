// Stand-in for Unity's 2D physics (not Box2D): axis-aligned boxes, gravity and motion per axis
// with push-out from solid colliders, collision and trigger messages, and a point raycast.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        internal static readonly Dictionary<string, int> names = new Dictionary<string, int>();
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static int NameToLayer(string name) => names.TryGetValue(name, out int l) ? l : -1;
        /// <summary>Host side: names a layer.</summary>
        public static void SetName(int layer, string name) => names[name] = layer;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool isKinematic;
        /// <summary>
        /// Stored but never applied; no rotation is simulated in this stub, unlike Unity.
        /// </summary>
        public float angularVelocity;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public new Rigidbody2D rigidbody2D
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D b = t.GetComponent<Rigidbody2D>();
                    if (b) return b;
                }
                return null;
            }
        }
        internal virtual Vector2 LocalSize => Vector2.one;
        internal virtual Vector2 LocalCenter => Vector2.zero;
        internal Rect Box
        {
            get
            {
                Vector3 s = transform.lossyScale, p = transform.position;
                float w = Math.Abs(LocalSize.x * s.x), h = Math.Abs(LocalSize.y * s.y);
                return new Rect(p.x + LocalCenter.x * s.x - w / 2, p.y + LocalCenter.y * s.y - h / 2, w, h);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 center;
        internal override Vector2 LocalSize => size;
        internal override Vector2 LocalCenter => center;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// A circle is treated as a square box with sides twice the radius, not as a round shape as
        /// in Unity.
        /// </summary>
        internal override Vector2 LocalSize => Vector2.one * (2 * radius);
    }

    /// <summary>
    /// Uses the base unit box and ignores any polygon points, unlike Unity, which collides with the
    /// polygon's shape.
    /// </summary>
    public class PolygonCollider2D : Collider2D { }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Vector2 relativeVelocity { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        const float Gravity = -9.81f, Eps = 1e-4f;
        static HashSet<(Collider2D, Collider2D)> lastContacts = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> lastTriggers = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() { lastContacts.Clear(); lastTriggers.Clear(); }

        static List<Collider2D> Colliders() => Host.Find(o => true)
            .SelectMany(o => o.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();

        /// <summary>
        /// Only tests whether the origin lies inside a box, picking the lowest z; direction and
        /// distance are ignored, while Unity casts along the ray and returns the nearest hit.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Collider2D hit = Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Contains(c.Box, origin))
                .OrderBy(c => c.transform.position.z).FirstOrDefault();
            return new RaycastHit2D { collider = hit };
        }

        static bool Contains(Rect r, Vector2 p) => p.x >= r.x && p.x <= r.x + r.width && p.y >= r.y && p.y <= r.y + r.height;
        static bool Overlap(Rect a, Rect b, float e) =>
            a.x < b.x + b.width + e && b.x < a.x + a.width + e && a.y < b.y + b.height + e && b.y < a.y + a.height + e;

        internal static void Step(float dt)
        {
            List<Collider2D> all = Colliders();
            var bodyOf = all.ToDictionary(c => c, c => c.rigidbody2D);
            var contacts = new Dictionary<(Collider2D, Collider2D), Vector2>();
            var bodies = Host.Find(o => true).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null && !b.isKinematic).ToList();
            foreach (Rigidbody2D body in bodies)
            {
                body.velocity.y += Gravity * body.gravityScale * dt;
                var own = all.Where(c => !c.isTrigger && bodyOf[c] == body).ToList();
                var others = all.Where(c => !c.isTrigger && bodyOf[c] != body).ToList();
                for (int axis = 0; axis < 2; axis++)
                {
                    float d = (axis == 0 ? body.velocity.x : body.velocity.y) * dt;
                    if (d == 0) continue;
                    var hits = new List<(Collider2D own, Collider2D other, float allowed)>();
                    foreach (Collider2D a in own)
                        foreach (Collider2D b in others)
                        {
                            Rect ra = a.Box, rb = b.Box;
                            float aMin = axis == 0 ? ra.x : ra.y, aMax = aMin + (axis == 0 ? ra.width : ra.height);
                            float bMin = axis == 0 ? rb.x : rb.y, bMax = bMin + (axis == 0 ? rb.width : rb.height);
                            bool across = axis == 0 ? ra.y < rb.y + rb.height - Eps && rb.y < ra.y + ra.height - Eps
                                                    : ra.x < rb.x + rb.width - Eps && rb.x < ra.x + ra.width - Eps;
                            if (!across) continue;
                            if (d > 0 && aMax <= bMin + Eps && aMax + d > bMin) hits.Add((a, b, Math.Max(0, bMin - aMax)));
                            if (d < 0 && aMin >= bMax - Eps && aMin + d < bMax) hits.Add((a, b, Math.Min(0, bMax - aMin)));
                        }
                    Vector2 before = body.velocity;
                    if (hits.Count > 0)
                    {
                        d = d > 0 ? hits.Min(h => h.allowed) : hits.Max(h => h.allowed);
                        foreach (var h in hits.Where(h => Math.Abs(h.allowed - d) < Eps))
                        {
                            Rigidbody2D ob = bodyOf[h.other];
                            contacts[(h.own, h.other)] = before - (ob ? ob.velocity : Vector2.zero);
                        }
                        if (axis == 0) body.velocity.x = 0; else body.velocity.y = 0;
                    }
                    Vector3 p = body.transform.position;
                    if (axis == 0) p.x += d; else p.y += d;
                    body.transform.position = p;
                }
            }
            // Only OnCollisionEnter2D, OnTriggerEnter2D and OnTriggerStay2D are sent; unlike
            // Unity, no OnCollisionStay2D, OnCollisionExit2D or OnTriggerExit2D.
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var pair in contacts)
            {
                var (a, b) = pair.Key;
                if (now.Contains((b, a))) continue;
                now.Add((a, b));
                if (lastContacts.Contains((a, b)) || lastContacts.Contains((b, a))) continue;
                a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = b, relativeVelocity = pair.Value }, SendMessageOptions.DontRequireReceiver);
                b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = a, relativeVelocity = Vector2.zero - pair.Value }, SendMessageOptions.DontRequireReceiver);
            }
            lastContacts = now;

            var triggers = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D t in all.Where(c => c.isTrigger))
                foreach (Collider2D c in all)
                    if (c != t && bodyOf[c] != bodyOf[t] && (bodyOf[c] || bodyOf[t]) && !triggers.Contains((c, t)) && Overlap(t.Box, c.Box, Eps))
                        triggers.Add((t, c));
            foreach (var (t, c) in triggers)
            {
                if (!t || !c) continue;
                string m = lastTriggers.Contains((t, c)) || lastTriggers.Contains((c, t)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                t.gameObject.SendMessage(m, c, SendMessageOptions.DontRequireReceiver);
                c.gameObject.SendMessage(m, t, SendMessageOptions.DontRequireReceiver);
            }
            lastTriggers = triggers;
        }
    }
}
