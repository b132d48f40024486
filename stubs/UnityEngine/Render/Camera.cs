// Stand-in for UnityEngine.Camera (Unity is not available here): a perspective projection from the transform onto the screen.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public float aspect => (float)Screen.width / Screen.height;

        // Pixels from the bottom left, z the distance in front of the camera along its view.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = v.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector3((1 + v.x / (h * aspect)) * Screen.width / 2, (1 + v.y / h) * Screen.height / 2, v.z);
        }
    }
}
