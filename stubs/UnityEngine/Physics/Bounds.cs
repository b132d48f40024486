// Stand-in for UnityEngine.Bounds (Unity is not available here): an axis-aligned box.
namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, extents;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size / 2; }

        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
    }
}
