// Stand-in for Unity's 2D physics (Collider2D, BoxCollider2D, PolygonCollider2D, Rigidbody2D,
// Physics2D, RaycastHit2D, LayerMask), written for this project's build. Nothing moves by force:
// colliders are plain shapes in world space (a box or a polygon through the object's transform),
// queries test them with plain geometry, and each frame the player loop finds the trigger
// contacts (a trigger collider touching another collider, one of them on a Rigidbody2D) and sends
// OnTriggerEnter2D, OnTriggerStay2D and OnTriggerExit2D as the engine does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Builds each collider's outline in world space by passing its corners, plus the offset,
    /// through its transform, and answers point and ray queries against those outlines with
    /// Geometry2D. Each frame Simulate takes the live colliders from the player loop and pairs each
    /// collider on a Rigidbody2D with every overlapping collider of another body or of none, when
    /// one of the two is a trigger. It keeps those pairs in s_contacts and compares them with the
    /// last frame's pairs to pick the enter, stay or exit message for both sides. IsTouchingLayers
    /// reads the stored pairs, so it reflects the last Simulate.
    /// </summary>
    public struct LayerMask
    {
        private int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }
    }

    /// <summary>
    /// Bodies here have only isKinematic and are never moved, unlike Unity, where a dynamic
    /// Rigidbody2D is moved by gravity and by contacts.
    /// </summary>
    public sealed class Rigidbody2D : Component
    {
        public bool isKinematic { get; set; }
    }

    public abstract class Collider2D : Behaviour
    {
        [SerializeField]
        private bool m_IsTrigger;
        [SerializeField]
        private Vector2 m_Offset;

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        /// <summary>The shape's corners in the collider's own space, before the offset.</summary>
        internal abstract Vector2[] LocalPath();

        internal Vector2[] WorldPath()
        {
            Vector2[] path = LocalPath();
            Vector2[] world = new Vector2[path.Length];
            for (int i = 0; i < path.Length; ++i)
            {
                world[i] = transform.TransformPoint(path[i] + m_Offset);
            }
            return world;
        }

        internal Rigidbody2D Body
        {
            get { return gameObject.GetComponentInParent<Rigidbody2D>(); }
        }

        internal bool Live
        {
            get { return Object.IsAlive(this) && enabled && gameObject.activeInHierarchy; }
        }

        public bool OverlapPoint(Vector2 point)
        {
            return Geometry2D.Contains(WorldPath(), point);
        }

        /// <summary>Whether the last physics step found this collider touching one on the layers.</summary>
        public bool IsTouchingLayers(int layerMask)
        {
            return Physics2D.Touching(this, layerMask);
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField]
        private Vector2 m_Size = Vector2.one;

        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override Vector2[] LocalPath()
        {
            Vector2 h = m_Size * 0.5f;
            return new[] { new Vector2(-h.x, -h.y), new Vector2(-h.x, h.y), new Vector2(h.x, h.y), new Vector2(h.x, -h.y) };
        }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        [SerializeField]
        private Vector2[] m_Points = { new Vector2(-0.5f, -0.5f), new Vector2(-0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, -0.5f) };

        public Vector2[] points
        {
            get { return (Vector2[])m_Points.Clone(); }
            set { m_Points = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
        }

        internal override Vector2[] LocalPath()
        {
            return m_Points;
        }
    }

    public struct RaycastHit2D
    {
        internal Collider2D m_Collider;
        internal float m_Distance;

        public Collider2D collider
        {
            get { return m_Collider; }
        }

        public Transform transform
        {
            get { return m_Collider != null ? m_Collider.transform : null; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.m_Collider != null;
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        private static List<KeyValuePair<Collider2D, Collider2D>> s_contacts = new List<KeyValuePair<Collider2D, Collider2D>>();

        private static List<Collider2D> LiveColliders()
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (GameObject go in PlayerLoop.GameObjects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.ComponentList)
                    {
                        Collider2D col = c as Collider2D;
                        if (col != null && col.Live)
                        {
                            found.Add(col);
                        }
                    }
                }
            }
            return found;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            return Raycast(origin, direction, distance, DefaultRaycastLayers);
        }

        /// <summary>The first collider along the ray on the given layers. A ray that starts
        /// inside a collider hits it at once; a zero direction tests only the origin.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D();
            best.m_Distance = float.PositiveInfinity;
            Vector2 dir = direction.normalized;
            float reach = float.IsInfinity(distance) ? 1e6f : Math.Max(0.0f, distance);
            foreach (Collider2D col in LiveColliders())
            {
                if ((layerMask & (1 << col.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector2[] path = col.WorldPath();
                float t = Geometry2D.Contains(path, origin) ? 0.0f : dir == Vector2.zero ? float.PositiveInfinity : Geometry2D.RayEntry(path, origin, dir * reach) * reach;
                if (t < best.m_Distance)
                {
                    best.m_Collider = col;
                    best.m_Distance = t;
                }
            }
            if (best.m_Collider == null)
            {
                best.m_Distance = 0.0f;
            }
            return best;
        }

        /// <summary>Called by the player loop each frame: finds the trigger contacts and sends
        /// their messages to both objects (and to the bodies' objects).</summary>
        internal static void Simulate()
        {
            // This runs once per rendered frame from RunFrame, unlike Unity, where 2D physics by
            // default steps on the fixed timestep and may run several times or not at all in a
            // frame.
            List<Collider2D> all = LiveColliders();
            List<KeyValuePair<Collider2D, Collider2D>> now = new List<KeyValuePair<Collider2D, Collider2D>>();
            foreach (Collider2D a in all)
            {
                Rigidbody2D bodyA = a.Body;
                if (bodyA == null)
                {
                    continue;
                }
                Vector2[] pathA = a.WorldPath();
                foreach (Collider2D b in all)
                {
                    Rigidbody2D bodyB = b.Body;
                    // Pairs where neither collider is a trigger are skipped, so this stub never
                    // sends OnCollisionEnter2D, OnCollisionStay2D or OnCollisionExit2D, unlike
                    // Unity, which sends them for touching non-trigger colliders that involve a
                    // dynamic body.
                    if (b == a || bodyB == bodyA || (!a.isTrigger && !b.isTrigger))
                    {
                        continue;
                    }
                    // A pair of bodied colliders is found from both sides: keep one.
                    if (bodyB != null && b.GetInstanceID() < a.GetInstanceID())
                    {
                        continue;
                    }
                    // No layer collision matrix is checked, unlike Unity, where colliders on
                    // layers set to ignore each other never touch or trigger.
                    if (Geometry2D.Overlap(pathA, b.WorldPath()))
                    {
                        now.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
                    }
                }
            }
            List<KeyValuePair<Collider2D, Collider2D>> before = s_contacts;
            s_contacts = now;
            foreach (KeyValuePair<Collider2D, Collider2D> pair in before)
            {
                if (!now.Contains(pair))
                {
                    Send("OnTriggerExit2D", pair.Key, pair.Value);
                }
            }
            foreach (KeyValuePair<Collider2D, Collider2D> pair in now)
            {
                Send(before.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D", pair.Key, pair.Value);
            }
        }

        private static void Send(string message, Collider2D a, Collider2D b)
        {
            SendTo(message, a, b);
            SendTo(message, b, a);
        }

        private static void SendTo(string message, Collider2D self, Collider2D other)
        {
            if (!self.Live)
            {
                return;
            }
            self.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            Rigidbody2D body = self.Body;
            if (body != null && body.gameObject != self.gameObject)
            {
                body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            }
        }

        internal static bool Touching(Collider2D collider, int layerMask)
        {
            foreach (KeyValuePair<Collider2D, Collider2D> pair in s_contacts)
            {
                Collider2D other = pair.Key == collider ? pair.Value : pair.Value == collider ? pair.Key : null;
                if (other != null && (layerMask & (1 << other.gameObject.layer)) != 0)
                {
                    return true;
                }
            }
            return false;
        }

        internal static void Reset()
        {
            s_contacts.Clear();
        }
    }

    /// <summary>Plain 2D geometry over closed paths (polygons given by their corners).</summary>
    internal static class Geometry2D
    {
        public static bool Contains(Vector2[] path, Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
            {
                Vector2 a = path[i], b = path[j];
                if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        /// <summary>The fraction (0..1) along the segment from p by d where it first crosses an
        /// edge of the path; infinity if it never does.</summary>
        public static float RayEntry(Vector2[] path, Vector2 p, Vector2 d)
        {
            float best = float.PositiveInfinity;
            for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
            {
                float t, u;
                if (Cross(p, d, path[j], path[i] - path[j], out t, out u) && t < best)
                {
                    best = t;
                }
            }
            return best;
        }

        public static bool Overlap(Vector2[] a, Vector2[] b)
        {
            if (a.Length == 0 || b.Length == 0)
            {
                return false;
            }
            for (int i = 0, j = a.Length - 1; i < a.Length; j = i++)
            {
                for (int k = 0, l = b.Length - 1; k < b.Length; l = k++)
                {
                    float t, u;
                    if (Cross(a[j], a[i] - a[j], b[l], b[k] - b[l], out t, out u))
                    {
                        return true;
                    }
                }
            }
            return Contains(b, a[0]) || Contains(a, b[0]);
        }

        /// <summary>Whether segments p + t·r and q + u·s (t, u in 0..1) meet.</summary>
        private static bool Cross(Vector2 p, Vector2 r, Vector2 q, Vector2 s, out float t, out float u)
        {
            float denominator = r.x * s.y - r.y * s.x;
            Vector2 qp = q - p;
            t = u = 0.0f;
            if (Math.Abs(denominator) < 1e-12f)
            {
                return false;
            }
            t = (qp.x * s.y - qp.y * s.x) / denominator;
            u = (qp.x * r.y - qp.y * r.x) / denominator;
            return t >= 0.0f && t <= 1.0f && u >= 0.0f && u <= 1.0f;
        }
    }
}
