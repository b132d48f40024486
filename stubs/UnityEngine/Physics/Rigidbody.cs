// Stand-in for UnityEngine.Rigidbody (Unity is not available here): a body moved by the stand-in physics each fixed step.
namespace UnityEngine
{
    public enum ForceMode { Acceleration = 5 }

    public class Rigidbody : Component
    {
        public Rigidbody() { Physics.rigidbodies.Add(this); }

        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 velocity { get; set; }
        // Where the last physics step left it.
        internal Vector3? settled;

        public Vector3 position { get => transform.position; set => transform.position = value; }

        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion r) { transform.rotation = r; }

        // Acceleration, the only mode: mass plays no part.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic) velocity += force * Physics.Dt;
        }
    }
}
