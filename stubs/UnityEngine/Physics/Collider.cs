// Stand-in for UnityEngine.Collider (Unity is not available here): the shape the stand-in physics tests against.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        protected Collider() { Physics.colliders.Add(this); }

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // The nearest Rigidbody on this object or up its parents.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        public abstract Bounds bounds { get; }
        internal abstract Vector3 ClosestPoint(Vector3 p);
        internal abstract bool Raycast(Vector3 origin, Vector3 dir, out float distance);
    }
}
