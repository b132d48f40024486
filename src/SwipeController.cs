using UnityEngine;

/// <summary>
/// Steering from a finger drag: the offset from where the finger went down, screen x to world x
/// and screen y to world z, reaches length 1 at dragLength pixels. Zero while no finger is down.
/// </summary>
public class SwipeController : ISnowBallInput
{
    [SerializeField]
    float dragLength = 200f;

    Vector3 touchStart;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            touchStart = Input.mousePosition;
        }
        if (Input.GetMouseButton(0))
        {
            Vector3 drag = (Input.mousePosition - touchStart) / dragLength;
            Direction = new Vector3(drag.x, 0, drag.y);
        }
        else
        {
            Direction = Vector3.zero;
        }
    }
}
