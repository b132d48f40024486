// Stand-in for UnityEngine.SphereCollider (Unity is not available here): a sphere scaled by the largest axis of the transform.
using System;

namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal Vector3 WorldCenter => transform.position + Vector3.Scale(center, transform.lossyScale);
        internal float WorldRadius
        {
            get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }

        public override Bounds bounds => new Bounds(WorldCenter, Vector3.one * (2 * WorldRadius));

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            var d = p - WorldCenter;
            float r = WorldRadius;
            return d.magnitude <= r ? p : WorldCenter + d.normalized * r;
        }

        // Like Unity, a ray that starts inside the sphere does not hit it.
        internal override bool Raycast(Vector3 origin, Vector3 dir, out float distance)
        {
            var oc = origin - WorldCenter;
            float r = WorldRadius, b = Vector3.Dot(oc, dir), c = oc.sqrMagnitude - r * r, disc = b * b - c;
            distance = disc < 0 ? 0 : -b - (float)Math.Sqrt(disc);
            return c >= 0 && disc >= 0 && distance >= 0;
        }
    }
}
