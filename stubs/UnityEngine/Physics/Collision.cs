// Stand-in for UnityEngine.Collision (Unity is not available here): what OnCollisionEnter receives about the other side.
namespace UnityEngine
{
    public class Collision
    {
        internal Collision(Collider other) { collider = other; }

        public Collider collider { get; }
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => rigidbody != null ? rigidbody.transform : collider.transform;
    }
}
