// Stand-in for the Unity engine: plain 2D physics. Every collider is an axis-aligned box; bodies fall and move,
// solid bodies are pushed out of solid static colliders, and touching colliders get one enter message.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Impulse
    }

    public struct LayerMask
    {
        private int _value;

        public static implicit operator int(LayerMask mask)
        {
            return mask._value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { _value = value };
        }

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Select(n => System.Array.IndexOf(Engine.layers, n)).Where(i => i >= 0).Sum(i => 1 << i);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float gravityScale = 1f;

        // A body's mass is 1.
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += force;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal virtual Vector2 Size => new Vector2(0f, 0f);

        internal Vector2 Center => transform.position;

        internal Vector2 Half => new Vector2(System.Math.Abs(Size.x * transform.localScale.x) / 2f, System.Math.Abs(Size.y * transform.localScale.y) / 2f);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 Size => size;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        /// <summary>
        /// A circle counts as its bounding square here, unlike Unity.
        /// </summary>
        internal override Vector2 Size => new Vector2(radius * 2f, radius * 2f);
    }

    public class Collision2D
    {
        public Collision2D(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        public GameObject gameObject { get; }
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            // The test uses a box grown by the radius, so points near its corners hit farther out
            // than Unity's round test allows.
            return Colliders().FirstOrDefault(c => (layerMask >> c.gameObject.layer & 1) != 0
                && Overlap(c.Center - point, c.Half + new Vector2(radius, radius)).x >= 0f);
        }

        // How far two boxes overlap on each axis, given the distance of their centres and the sum of their halves.
        private static Vector2 Overlap(Vector2 distance, Vector2 halves)
        {
            Vector2 overlap = new Vector2(halves.x - System.Math.Abs(distance.x), halves.y - System.Math.Abs(distance.y));
            return overlap.x < 0f || overlap.y < 0f ? new Vector2(-1f, -1f) : overlap;
        }

        private static List<Collider2D> Colliders()
        {
            return Engine.Live.SelectMany(o => o.components).OfType<Collider2D>().Where(c => c.enabled).ToList();
        }

        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody2D body in Engine.Live.SelectMany(o => o.components).OfType<Rigidbody2D>())
            {
                if (!body.isKinematic)
                {
                    body.velocity.y -= 9.81f * body.gravityScale * deltaTime;
                }
                body.transform.position += (Vector3)(body.velocity * deltaTime);
            }

            List<Collider2D> colliders = Colliders();
            Dictionary<Collider2D, Rigidbody2D> bodies = colliders.ToDictionary(c => c, c => c.GetComponent<Rigidbody2D>());
            foreach (Collider2D collider in colliders.Where(c => !c.isTrigger && bodies[c] && !bodies[c].isKinematic))
            {
                Rigidbody2D body = bodies[collider];
                // Bodies are pushed out only from solid colliders without a Rigidbody2D, so two
                // bodies pass through each other, unlike Unity, though they still get
                // OnCollisionEnter2D.
                foreach (Collider2D solid in colliders.Where(c => !c.isTrigger && !bodies[c]))
                {
                    Vector2 distance = collider.Center - solid.Center;
                    Vector2 overlap = Overlap(distance, collider.Half + solid.Half);
                    if (overlap.x <= 0f || overlap.y <= 0f)
                    {
                        continue;
                    }
                    if (overlap.x < overlap.y)
                    {
                        body.transform.position += new Vector3(distance.x < 0f ? -overlap.x : overlap.x, 0f, 0f);
                        body.velocity.x = 0f;
                    }
                    else
                    {
                        body.transform.position += new Vector3(0f, distance.y < 0f ? -overlap.y : overlap.y, 0f);
                        body.velocity.y = 0f;
                    }
                }
            }

            List<(Collider2D, Collider2D)> touching = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject != b.gameObject && (bodies[a] || bodies[b]) && Overlap(a.Center - b.Center, a.Half + b.Half).x >= 0f)
                    {
                        touching.Add(a.id < b.id ? (a, b) : (b, a));
                    }
                }
            }
            List<(Collider2D, Collider2D)> entered = touching.Where(p => !contacts.Contains(p)).ToList();
            contacts.Clear();
            contacts.UnionWith(touching);

            // No stay or exit messages follow, unlike Unity.
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                if (!a || !b || !a.enabled || !b.enabled)
                {
                    continue;
                }
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.SendAll(a.gameObject, "OnTriggerEnter2D", b);
                    Engine.SendAll(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Engine.SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
                    Engine.SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
                }
            }
        }
    }
}
