// Stand-in for UnityEngine.Physics (Unity is not available here): queries against the colliders of active objects,
// and a fixed step with gravity onto ground colliders, bodies pushed out of static ones and apart from each other, and
// OnCollisionEnter when solid colliders start to touch.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics
    {
        internal const float Dt = 0.02f;
        const float Eps = 1e-4f, Skin = 0.1f;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        // Every collider and body made (AddComponent and Instantiate construct them); destroyed ones are dropped.
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> rigidbodies = new List<Rigidbody>();

        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

        [ModuleInitializer]
        internal static void Hook()
        {
            EngineLoop.FixedStep += Step;
            EngineLoop.SceneReset += () => { touching.Clear(); colliders.Clear(); rigidbodies.Clear(); };
        }

        static List<Collider> Colliders(int layerMask) => colliders.Where(c => c != null && c.enabled &&
            (layerMask & (1 << c.gameObject.layer)) != 0 && c.gameObject.activeInHierarchy).ToList();

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Colliders(-1).Where(c => (c.ClosestPoint(position) - position).magnitude <= radius).ToArray();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            var d = direction.normalized;
            return Colliders(layerMask).Any(c => c.Raycast(origin, d, out var t) && t <= maxDistance);
        }

        internal static bool Overlap(Bounds a, Bounds b, float eps) =>
            a.min.x <= b.max.x + eps && b.min.x <= a.max.x + eps &&
            a.min.y <= b.max.y + eps && b.min.y <= a.max.y + eps &&
            a.min.z <= b.max.z + eps && b.min.z <= a.max.z + eps;

        static bool Touch(Collider a, Collider b)
        {
            return Overlap(a.bounds, b.bounds, Eps);
        }

        static bool Moving(Rigidbody rb) => rb != null && !rb.isKinematic;

        static void Step()
        {
            colliders.RemoveAll(c => c == null);
            rigidbodies.RemoveAll(r => r == null);
            var solid = Colliders(-1).Where(c => !c.isTrigger).ToList();
            var bodies = solid.Select(c => c.attachedRigidbody).ToList();
            foreach (var rb in rigidbodies.Where(r => !r.isKinematic && r.gameObject.activeInHierarchy).ToList()) Fall(rb, solid, bodies);
            Separate(solid, bodies);

            var now = new HashSet<(Collider, Collider)>();
            var started = new List<(Collider, Collider)>();
            for (int i = 0; i < solid.Count; i++)
                for (int j = i + 1; j < solid.Count; j++)
                {
                    if (!Moving(bodies[i]) && !Moving(bodies[j]) || bodies[i] == bodies[j]) continue;
                    var pair = (solid[i], solid[j]);
                    if (!Touch(solid[i], solid[j])) continue;
                    now.Add(pair);
                    if (!touching.Contains(pair) && !touching.Contains((solid[j], solid[i]))) started.Add(pair);
                }
            touching = now;
            foreach (var (a, b) in started) { Enter(a, b); Enter(b, a); }
        }

        // Gravity and velocity move the body; the top of a solid collider of another body or a static one that its
        // bottom reaches from above, or has sunk below by less than Skin (moved there by its transform), stops the
        // fall (no other collision response).
        static void Fall(Rigidbody rb, List<Collider> solid, List<Rigidbody> bodies)
        {
            var v = rb.velocity;
            if (rb.useGravity) v += gravity * Dt;
            var delta = v * Dt;
            var own = solid.Where((c, i) => bodies[i] == rb).Select(c => c.bounds).ToList();
            if (own.Count > 0 && delta.y < 0)
            {
                Vector3 lo = own[0].min, hi = own[0].max;
                foreach (var b in own) { lo = Vector3.Min(lo, b.min); hi = Vector3.Max(hi, b.max); }
                float bottom = lo.y, ground = float.NegativeInfinity;
                for (int i = 0; i < solid.Count; i++)
                {
                    if (bodies[i] == rb) continue;
                    var g = solid[i].bounds;
                    float top = g.max.y;
                    if (top <= bottom + Skin && top > bottom + delta.y && top > ground &&
                        g.min.x < hi.x && g.max.x > lo.x && g.min.z < hi.z && g.max.z > lo.z) ground = top;
                }
                if (ground > float.NegativeInfinity)
                {
                    delta.y = ground - bottom;
                    v = new Vector3(v.x * 0.9f, 0, v.z * 0.9f);
                }
            }
            rb.transform.position += delta;
            rb.velocity = v;
            PushOut(rb, solid, bodies);
        }

        // A body that has moved into a static solid collider from the side is pushed back out the way it came in (the
        // side its centre was on after the last step), along the shorter horizontal way, as the solver would.
        static void PushOut(Rigidbody rb, List<Collider> solid, List<Rigidbody> bodies)
        {
            var moved = rb.settled.HasValue ? rb.transform.position - rb.settled.Value : Vector3.zero;
            for (int i = 0; i < solid.Count; i++)
            {
                if (bodies[i] != null) continue;
                var g = solid[i].bounds;
                foreach (var c in solid.Where((c, j) => bodies[j] == rb))
                {
                    var b = c.bounds;
                    if (!Overlap(b, g, -Eps)) continue;
                    rb.transform.position += Out(b, g, b.center - moved);
                }
            }
            rb.settled = rb.transform.position;
        }

        // The shorter horizontal move that takes box b out of box g, to the side of g that the point from is on.
        static Vector3 Out(Bounds b, Bounds g, Vector3 from)
        {
            float sx = from.x < g.center.x ? g.min.x - b.max.x : g.max.x - b.min.x;
            float sz = from.z < g.center.z ? g.min.z - b.max.z : g.max.z - b.min.z;
            return Mathf.Abs(sx) < Mathf.Abs(sz) ? new Vector3(sx, 0, 0) : new Vector3(0, 0, sz);
        }

        // Two moving bodies that overlap are pushed apart, half each, by the shorter horizontal way out, along the line
        // between their centres: two that press into each other almost head-on slide off each other, as round bodies
        // would, rather than hold each other for ever.
        static void Separate(List<Collider> solid, List<Rigidbody> bodies)
        {
            for (int i = 0; i < solid.Count; i++)
                for (int j = i + 1; j < solid.Count; j++)
                {
                    if (!Moving(bodies[i]) || !Moving(bodies[j]) || bodies[i] == bodies[j]) continue;
                    Bounds a = solid[i].bounds, b = solid[j].bounds;
                    if (!Overlap(a, b, -Eps)) continue;
                    var push = Out(a, b, a.center) / 2;
                    var line = new Vector3(a.center.x - b.center.x, 0, a.center.z - b.center.z).normalized;
                    if (line != Vector3.zero) push = line * push.magnitude;
                    bodies[i].transform.position += push;
                    bodies[j].transform.position -= push;
                }
        }

        static void Enter(Collider self, Collider other)
        {
            var collision = new Collision(other);
            self.gameObject.SendMessage("OnCollisionEnter", collision);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject)
                rb.gameObject.SendMessage("OnCollisionEnter", collision);
        }
    }
}
