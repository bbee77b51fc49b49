// Stand-in for the game engine's 2D physics: bodies move by their velocity, colliders are boxes scaled by their
// transform, and the trigger and collision messages are sent when two colliders start or stop overlapping.
// There is no gravity (this game's settings) and no collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Physics2D.Step moves the bodies, then finds overlapping collider boxes by a sweep along x
    /// and reports only the pairs that are new or gone since the previous step.
    /// </summary>
    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
        public float mass = 1;
        public float gravityScale = 1;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        Vector2 force;
        Vector2? moveTarget;

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
        public float rotation { get { return transform.eulerAngles.z; } set { transform.rotation = Quaternion.Euler(0, 0, value); } }

        /// <summary>Only dynamic bodies react to forces.</summary>
        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) velocity += f / mass;
            else force += f;
        }

        /// <summary>Moves the body there in the next physics step.</summary>
        public void MovePosition(Vector2 p) { moveTarget = p; }

        internal void Step(float dt)
        {
            if (moveTarget.HasValue) position = moveTarget.Value;
            else if (bodyType != RigidbodyType2D.Static)
            {
                if (bodyType == RigidbodyType2D.Dynamic)
                {
                    velocity += force / mass * dt;
                    velocity *= 1f / (1f + drag * dt);
                }
                transform.position += (Vector3)(velocity * dt);
            }
            moveTarget = null;
            force = Vector2.zero;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        static int count;
        internal readonly int id = ++count;
        public bool isTrigger;
        public Vector2 offset;

        internal abstract Vector2 Size { get; }

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal void Box(out Vector2 min, out Vector2 max)
        {
            Vector3 s = transform.lossyScale;
            Vector2 center = transform.TransformPoint(offset);
            // Only the offset goes through the transform's rotation, so the box stays aligned with
            // the world axes, whereas Unity rotates a collider with its transform.
            Vector2 half = new Vector2(Mathf.Abs(Size.x * s.x), Mathf.Abs(Size.y * s.y)) / 2;
            min = center - half;
            max = center + half;
        }

        public bool OverlapPoint(Vector2 point)
        {
            Box(out Vector2 min, out Vector2 max);
            return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Size => size;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 Size => new Vector2(radius * 2, radius * 2);
    }

    /// <summary>Treated as a one-unit box.</summary>
    public class PolygonCollider2D : Collider2D
    {
        internal override Vector2 Size => Vector2.one;
    }

    public class Collision2D
    {
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;

        internal Collision2D(Collider2D other) { collider = other; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Clear() { contacts.Clear(); }

        static bool Live(Collider2D c) => !c.destroyed && c.enabled && c.go.activeInHierarchy;

        /// <summary>The collider containing the point that lies nearest the camera (lowest z).</summary>
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            Collider2D best = null;
            foreach (Collider2D c in Engine.colliders)
                if (Live(c) && (layerMask & (1 << c.go.layer)) != 0 && c.OverlapPoint(point)
                    && (best == null || c.transform.position.z <= best.transform.position.z))
                    best = c;
            return best;
        }

        /// <summary>As the scripts call it, with a zero direction: the collider at the origin.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            // Direction and distance are not used, so every call returns the collider under the
            // origin, whereas Unity casts along the direction and reports the first collider
            // within distance.
            return new RaycastHit2D { collider = OverlapPoint(origin, layerMask) };
        }

        static bool Dynamic(Rigidbody2D rb) => rb != null && rb.bodyType == RigidbodyType2D.Dynamic;

        static void Send(Collider2D to, string message, object arg)
        {
            if (to.destroyed || !to.go.activeInHierarchy) return;
            foreach (Component c in to.go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Engine.Call(mb, message, arg);
        }

        /// <summary>One physics step: move the bodies, then report the overlaps that began or ended.</summary>
        internal static void Step()
        {
            foreach (Rigidbody2D rb in Engine.bodies.ToArray())
                if (!rb.destroyed && rb.go.activeInHierarchy) rb.Step(Time.deltaTime);

            var live = new List<(Collider2D c, Vector2 min, Vector2 max, Rigidbody2D rb)>();
            foreach (Collider2D c in Engine.colliders)
            {
                if (!Live(c)) continue;
                c.Box(out Vector2 min, out Vector2 max);
                live.Add((c, min, max, c.attachedRigidbody));
            }
            live.Sort((a, b) => a.min.x.CompareTo(b.min.x));
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
            {
                var a = live[i];
                for (int j = i + 1; j < live.Count && live[j].min.x <= a.max.x; j++)
                {
                    var b = live[j];
                    if (b.min.y > a.max.y || b.max.y < a.min.y || a.c.go == b.c.go) continue;
                    if (a.rb == null && b.rb == null || a.rb != null && a.rb == b.rb) continue;
                    now.Add(a.c.id < b.c.id ? (a.c, b.c) : (b.c, a.c));
                }
            }
            foreach (var (a, b) in now.Where(p => !contacts.Contains(p)).ToList())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, "OnTriggerEnter2D", b);
                    Send(b, "OnTriggerEnter2D", a);
                }
                else if (Dynamic(a.attachedRigidbody) || Dynamic(b.attachedRigidbody))
                {
                    Send(a, "OnCollisionEnter2D", new Collision2D(b));
                    Send(b, "OnCollisionEnter2D", new Collision2D(a));
                }
            }
            // No OnCollisionExit2D and no Stay message is ever sent here, whereas Unity sends
            // OnCollisionExit2D when a collision ends and the Stay messages each step while a
            // contact lasts.
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p)).ToList())
            {
                if (a.destroyed || b.destroyed || !(a.isTrigger || b.isTrigger)) continue;
                Send(a, "OnTriggerExit2D", b);
                Send(b, "OnTriggerExit2D", a);
            }
            contacts = now;
        }
    }
}
