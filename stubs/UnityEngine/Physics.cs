// Stand-in for Unity's physics: sphere and box colliders (boxes follow their transform's rotation
// and scale), triggers, layer masks, raycasts, overlap queries, and a Rigidbody that flies,
// falls and bounces with OnCollisionEnter. Trigger enter/exit messages go to both objects when
// one side is a trigger and one side has a Rigidbody. Units get no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Answers collision and trigger queries by testing every live collider in the engine's object
    /// list, and advances rigidbodies one fixed step at a time, using a ray along the velocity to
    /// find a bounce.
    /// </summary>
    public enum QueryTriggerInteraction { UseGlobal, Ignore }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;

        internal bool Live => this && gameObject.activeInHierarchy;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        public abstract Vector3 ClosestPoint(Vector3 position);

        /// <summary>Distance along the unit direction d to the surface, for a ray from outside.</summary>
        internal abstract bool Intersect(Vector3 origin, Vector3 d, out float distance, out Vector3 normal);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal Vector3 WorldCenter => transform.TransformPoint(center);
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }

        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 delta = position - WorldCenter;
            return delta.magnitude <= WorldRadius ? position : WorldCenter + delta.normalized * WorldRadius;
        }

        internal override bool Intersect(Vector3 origin, Vector3 d, out float distance, out Vector3 normal)
        {
            Vector3 oc = origin - WorldCenter;
            float r = WorldRadius, b = Vector3.Dot(oc, d), c = oc.sqrMagnitude - r * r, disc = b * b - c;
            distance = -b - (float)Math.Sqrt(Math.Max(disc, 0));
            normal = (origin + d * distance - WorldCenter).normalized;
            return c > 0 && disc >= 0 && distance >= 0;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        private Vector3 Local(Vector3 p) => transform.InverseTransformPoint(p) - center;

        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 l = Local(position), h = size / 2;
            var clamped = new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
            return clamped == l ? position : transform.TransformPoint(clamped + center);
        }

        internal override bool Intersect(Vector3 origin, Vector3 d, out float distance, out Vector3 normal)
        {
            Vector3 o = Local(origin), dir = Local(origin + d) - o, h = size / 2;
            float[] po = { o.x, o.y, o.z }, pd = { dir.x, dir.y, dir.z }, ph = { h.x, h.y, h.z };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = 0;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(po[i]) > ph[i]) inside = false;
                if (Math.Abs(pd[i]) < 1e-9f)
                {
                    if (Math.Abs(po[i]) > ph[i]) far = -1;
                    continue;
                }
                float t1 = (-ph[i] - po[i]) / pd[i], t2 = (ph[i] - po[i]) / pd[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > near) { near = t1; axis = i; }
                far = Math.Min(far, t2);
            }
            distance = near;
            var n = new Vector3(axis == 0 ? 1 : 0, axis == 1 ? 1 : 0, axis == 2 ? 1 : 0);
            normal = transform.TransformDirection(n * -Math.Sign(pd[axis])).normalized;
            return !inside && near <= far && near >= 0;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        /// <summary>
        /// Unity's Rigidbody has no bounciness; there it belongs to a physics material on the
        /// collider.
        /// </summary>
        public float bounciness = 0.5f;
        public Vector3 velocity { get; set; }
        /// <summary>Radians per second, as in Unity.</summary>
        public Vector3 angularVelocity { get; set; }

        internal bool Live => this && !isKinematic && gameObject.activeInHierarchy;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// UseGlobal always counts triggers here, where Unity reads Physics.queriesHitTriggers, and
        /// this enum has no Collide value.
        /// </summary>
        private static IEnumerable<Collider> Colliders(int layerMask, QueryTriggerInteraction q) =>
            Engine.objects.Where(o => ((1 << o.layer) & layerMask) != 0 && o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<Collider>())
                .Where(c => c.Live && !(c.isTrigger && q == QueryTriggerInteraction.Ignore));

        private static IEnumerable<RaycastHit> Hits(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            Vector3 d = direction.normalized;
            foreach (Collider c in Colliders(layerMask, q).ToList())
                if (c.Intersect(origin, d, out float t, out Vector3 n) && t <= maxDistance)
                    yield return new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c };
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Raycast(origin, direction, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = Hits(origin, direction, maxDistance, layerMask, queryTriggerInteraction).OrderBy(h => h.distance).FirstOrDefault();
            return hitInfo.collider != null;
        }

        /// <summary>In no set order, as in Unity.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction) =>
            Hits(origin, direction, maxDistance, layerMask, queryTriggerInteraction).ToArray();

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Colliders(layerMask, QueryTriggerInteraction.UseGlobal).Where(c => (c.ClosestPoint(position) - position).magnitude <= radius).ToArray();

        /// <summary>
        /// For two boxes this tests only whether a's point nearest b's centre lies in b, which can
        /// disagree with Unity's exact box overlap.
        /// </summary>
        private static bool Overlap(Collider a, Collider b)
        {
            SphereCollider s = a as SphereCollider ?? b as SphereCollider;
            if (s != null)
            {
                Collider other = s == a ? b : a;
                return (other.ClosestPoint(s.WorldCenter) - s.WorldCenter).magnitude <= s.WorldRadius;
            }
            Vector3 p = a.ClosestPoint(b.transform.TransformPoint(b.center));
            return b.ClosestPoint(p) == p;
        }

        /// <summary>One fixed step: moves free bodies, then sends trigger enter and exit messages.</summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody body in Engine.objects.SelectMany(o => o.components.OfType<Rigidbody>()).Where(b => b.Live).ToList())
            {
                if (body.useGravity) body.velocity += gravity * dt;
                Transform t = body.transform;
                float radius = body.GetComponent<SphereCollider>()?.WorldRadius ?? 0, move = body.velocity.magnitude * dt;
                RaycastHit hit = Hits(t.position, body.velocity, move + radius, ~0, QueryTriggerInteraction.Ignore)
                    .Where(h => h.collider.attachedRigidbody != body).OrderBy(h => h.distance).FirstOrDefault();
                t.rotation = Quaternion.Euler(body.angularVelocity.x * Mathf.Rad2Deg * dt, body.angularVelocity.y * Mathf.Rad2Deg * dt, body.angularVelocity.z * Mathf.Rad2Deg * dt) * t.rotation;
                if (hit.collider == null)
                {
                    t.position += body.velocity * dt;
                    continue;
                }
                t.position += body.velocity.normalized * Math.Max(0, hit.distance - radius);
                body.velocity = Vector3.Reflect(body.velocity, hit.normal) * body.bounciness;
                // The message goes out on every step that hits, not only on first contact, and
                // Unity's OnCollisionStay and OnCollisionExit are never sent.
                Engine.Send(body.gameObject, "OnCollisionEnter", new Collision { gameObject = hit.collider.gameObject });
                Engine.Send(hit.collider.gameObject, "OnCollisionEnter", new Collision { gameObject = body.gameObject });
            }

            List<Collider> all = Colliders(~0, QueryTriggerInteraction.UseGlobal).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if ((a.isTrigger || b.isTrigger) && (a.attachedRigidbody || b.attachedRigidbody) && a.gameObject != b.gameObject && Overlap(a, b))
                        now.Add((a, b));
                }
            // Unity also sends OnTriggerStay on each step a pair stays overlapped; this stub sends
            // only enter and exit.
            foreach (var (a, b) in now.Except(touching).ToList()) Message("OnTriggerEnter", a, b);
            foreach (var (a, b) in touching.Except(now).Where(p => p.Item1.Live && p.Item2.Live).ToList()) Message("OnTriggerExit", a, b);
            touching = now;
        }

        private static void Message(string name, Collider a, Collider b)
        {
            Engine.Send(a.gameObject, name, b);
            Engine.Send(b.gameObject, name, a);
        }
    }
}
