// Stand-in for the Unity engine: circle colliders, trigger contacts after each fixed step, and the
// overlap and raycast queries. No solver: nothing is pushed, bounced or slowed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        internal virtual float Radius => 0;
        internal Vector2 Centre => transform.TransformPoint(offset);
        internal bool Live => !destroyed && enabled && !gameObject.IsAsset && gameObject.activeInHierarchy;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float Radius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public float distance;
        public Collider2D collider;
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        internal static Dictionary<(int, int), (Collider2D, Collider2D)> contacts = new Dictionary<(int, int), (Collider2D, Collider2D)>();

        static List<Collider2D> Colliders(int layerMask) => Engine.objects
            .Where(g => (layerMask & 1 << g.layer) != 0)
            .SelectMany(g => g.GetComponents<Collider2D>())
            .Where(c => c.Live).ToList();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Colliders(layerMask).Where(c => Vector2.Distance(c.Centre, point) < radius + c.Radius).ToArray();

        /// <summary>
        /// Every collider the ray meets within distance, nearest first; the point is where the ray
        /// enters the circle, or the origin when it starts inside.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            Vector2 d = direction.normalized;
            foreach (Collider2D c in Colliders(layerMask))
            {
                Vector2 toOrigin = origin - c.Centre;
                float b = toOrigin.x * d.x + toOrigin.y * d.y, r = c.Radius;
                float disc = b * b - (toOrigin.sqrMagnitude - r * r);
                float t = toOrigin.sqrMagnitude <= r * r ? 0 : -b - (float)Math.Sqrt(Math.Max(disc, 0));
                if (disc >= 0 && t >= 0 && t <= distance)
                {
                    hits.Add(new RaycastHit2D { point = origin + d * t, distance = t, collider = c });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        /// <summary>
        /// After the fixed step: pairs with a trigger that begin to touch get OnTriggerEnter2D, pairs
        /// that stop touching or lose a collider get OnTriggerExit2D, on every script of both sides.
        /// </summary>
        internal static void Step()
        {
            List<Collider2D> live = Colliders(~0);
            Dictionary<(int, int), (Collider2D, Collider2D)> now = new Dictionary<(int, int), (Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Vector2.Distance(a.Centre, b.Centre) < a.Radius + b.Radius)
                    {
                        now[(a.id, b.id)] = (a, b);
                    }
                }
            }
            foreach (KeyValuePair<(int, int), (Collider2D a, Collider2D b)> pair in contacts)
            {
                if (now.ContainsKey(pair.Key)) continue;
                Tell(pair.Value.a, pair.Value.b, "OnTriggerExit2D");
                Tell(pair.Value.b, pair.Value.a, "OnTriggerExit2D");
            }
            Dictionary<(int, int), (Collider2D, Collider2D)> before = contacts;
            contacts = now;
            foreach (KeyValuePair<(int, int), (Collider2D a, Collider2D b)> pair in now)
            {
                if (before.ContainsKey(pair.Key)) continue;
                Tell(pair.Value.a, pair.Value.b, "OnTriggerEnter2D");
                Tell(pair.Value.b, pair.Value.a, "OnTriggerEnter2D");
            }
        }

        /// <summary>
        /// Colliders about to be destroyed leave their contacts now, while the scripts of both
        /// sides are still there to get OnTriggerExit2D.
        /// </summary>
        internal static void Leave(List<Component> parts)
        {
            foreach (KeyValuePair<(int, int), (Collider2D a, Collider2D b)> pair in contacts.Where(p => parts.Contains(p.Value.Item1) || parts.Contains(p.Value.Item2)).ToList())
            {
                contacts.Remove(pair.Key);
                Tell(pair.Value.a, pair.Value.b, "OnTriggerExit2D");
                Tell(pair.Value.b, pair.Value.a, "OnTriggerExit2D");
            }
        }

        static void Tell(Collider2D self, Collider2D other, string message)
        {
            if (!self.gameObject || !self.gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour b in self.gameObject.GetComponents<MonoBehaviour>())
            {
                if (b.awoken) Engine.Send(b, message, other);
            }
        }
    }
}
