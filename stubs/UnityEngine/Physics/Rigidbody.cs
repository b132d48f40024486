// Stand-in for UnityEngine.Rigidbody (Unity is not available here): a body moved by the stand-in physics each fixed step.
namespace UnityEngine
{
    public enum ForceMode { Force, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Rigidbody : Component
    {
        public Rigidbody() { Physics.rigidbodies.Add(this); }

        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1;
        public Vector3 velocity { get; set; }
        // Where the last physics step left it.
        internal Vector3? settled;

        public Vector3 position { get => transform.position; set => transform.position = value; }

        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion r) { transform.rotation = r; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Physics.Dt; break;
                case ForceMode.Acceleration: velocity += force * Physics.Dt; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
    }
}
