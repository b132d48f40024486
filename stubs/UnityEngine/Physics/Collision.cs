// Stand-in for UnityEngine.Collision (Unity is not available here): what OnCollisionEnter receives about the other side.
namespace UnityEngine
{
    public class Collision
    {
        internal Collision(Collider other) { gameObject = other.gameObject; }

        // The other collider's object.
        public GameObject gameObject { get; }
    }
}
