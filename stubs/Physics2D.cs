// Stand-in for Unity's 2D physics: Rigidbody2D velocity moving its object each fixed step, box and
// circle colliders in world space (scale applied, rotation ignored), OnTriggerEnter2D to both
// objects when a pair starts to overlap, and Physics2D.Raycast returning the nearest hit.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only the velocity is kept, and the step moves objects by it with no gravity, mass or
    /// collision response, unlike a default dynamic Unity body, which also falls with a gravity
    /// scale of 1.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal Rigidbody2D Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.gameObject.GetComponent<Rigidbody2D>() is Rigidbody2D rb) return rb;
                return null;
            }
        }
        internal Vector2 Center => transform.position;
        internal Vector2 Scale { get { Vector3 s = transform.LossyScale; return new Vector2(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
        internal abstract Vector2 HalfExtents { get; }
        internal abstract bool Overlaps(Collider2D other);
        internal abstract float RayDistance(Vector2 origin, Vector2 dir);
    }

    public class BoxCollider2D : Collider2D
    {
        /// <summary>
        /// The default size here is 100 by 100, unlike Unity's BoxCollider2D, which defaults to 1
        /// by 1 or to the size of an attached sprite.
        /// </summary>
        public Vector2 size = new Vector2(100, 100);
        internal override Vector2 HalfExtents => new Vector2(size.x * Scale.x / 2, size.y * Scale.y / 2);
        internal override bool Overlaps(Collider2D other)
        {
            Vector2 d = Center - other.Center, a = HalfExtents;
            if (other is CircleCollider2D c)
            {
                float r = c.Radius, dx = Mathf.Max(Mathf.Abs(d.x) - a.x, 0), dy = Mathf.Max(Mathf.Abs(d.y) - a.y, 0);
                return dx * dx + dy * dy <= r * r;
            }
            Vector2 b = other.HalfExtents;
            return Mathf.Abs(d.x) <= a.x + b.x && Mathf.Abs(d.y) <= a.y + b.y;
        }
        internal override float RayDistance(Vector2 o, Vector2 dir)
        {
            Vector2 min = Center - HalfExtents, max = Center + HalfExtents;
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 2; i++)
            {
                float oi = i == 0 ? o.x : o.y, di = i == 0 ? dir.x : dir.y, lo = i == 0 ? min.x : min.y, hi = i == 0 ? max.x : max.y;
                if (Mathf.Abs(di) < 1e-6f) { if (oi < lo || oi > hi) return -1; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        /// <summary>
        /// The default radius here is 50, unlike Unity's CircleCollider2D, which defaults to 0.5 or
        /// fits an attached sprite.
        /// </summary>
        public float radius = 50;
        internal float Radius => radius * Mathf.Max(Scale.x, Scale.y);
        internal override Vector2 HalfExtents => new Vector2(Radius, Radius);
        internal override bool Overlaps(Collider2D other) => other is BoxCollider2D ? other.Overlaps(this) : Vector2.Distance(Center, other.Center) <= Radius + ((CircleCollider2D)other).Radius;
        internal override float RayDistance(Vector2 o, Vector2 dir)
        {
            Vector2 m = o - Center;
            float b = m.x * dir.x + m.y * dir.y, c = m.x * m.x + m.y * m.y - Radius * Radius;
            if (c <= 0) return 0;
            float disc = b * b - c;
            return b > 0 || disc < 0 ? -1 : -b - Mathf.Sqrt(disc);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Transform transform => collider?.transform;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Live() => Engine.behaviours.OfType<Collider2D>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();

        internal static void Step()
        {
            foreach (GameObject go in Engine.objects.Where(o => o.activeInHierarchy).ToList())
                if (go.GetComponent<Rigidbody2D>() is Rigidbody2D rb && (rb.velocity.x != 0 || rb.velocity.y != 0))
                    go.transform.position += (Vector3)(rb.velocity * Time.fixedDeltaTime);
            List<Collider2D> live = Live();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    Rigidbody2D ra = a.Body, rb = b.Body;
                    if ((a.isTrigger || b.isTrigger) && (ra != null || rb != null) && ra != rb && a.Overlaps(b)) now.Add((a, b));
                }
            // Only pairs that are newly overlapping get a message here, so OnTriggerStay2D and
            // OnTriggerExit2D are never sent, unlike Unity, which sends both.
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                if (a.gameObject.activeInHierarchy) Engine.Send(a.gameObject, "OnTriggerEnter2D", b, true);
                if (b.gameObject.activeInHierarchy) Engine.Send(b.gameObject, "OnTriggerEnter2D", a, true);
            }
            touching = now;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction * (1 / direction.magnitude);
            RaycastHit2D hit = new RaycastHit2D();
            float best = float.MaxValue;
            foreach (Collider2D c in Live().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                float d = c.RayDistance(origin, dir);
                if (d >= 0 && d <= distance && d < best) { best = d; hit = new RaycastHit2D { collider = c, point = origin + dir * d }; }
            }
            return hit;
        }
    }
}
