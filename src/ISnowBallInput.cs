/*
 * Base for input sources: subclasses set Direction, and the setter shortens it to length one
 * whenever it is longer.
 */
using UnityEngine;

public class ISnowBallInput : MonoBehaviour
{
    Vector3 direction;
    public Vector3 Direction
    {
        get { return direction; }
        protected set
        {
            direction = value;
            if (direction.magnitude > 1)
            {
                direction = direction.normalized;
            }
        }
    }
}
