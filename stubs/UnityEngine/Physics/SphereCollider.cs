// Stand-in for UnityEngine.SphereCollider (Unity is not available here): a sphere of radius 0.5 at the transform's
// position, scaled by the largest axis of the transform.
using System;

namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        internal Vector3 WorldCenter => transform.position;
        internal float WorldRadius
        {
            get { var s = transform.lossyScale; return 0.5f * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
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
