/*
 * Moves a tutorial finger along a figure-eight, with x from a sign-kept squared sine and y from a
 * double-frequency sine.
 */
using UnityEngine;
using UnityEngine.UI;


public class TutorialMovement : MonoBehaviour
{
    [SerializeField]
    private RectTransform Finger;

    float t;
    [SerializeField]
    float animationSpeed = 0.01f;
    [SerializeField]
    float width = 180.0f;
    [SerializeField]
    float height = 80.0f;

    void Update()
    {
        t += animationSpeed;

        if (t > Mathf.PI * 2)
        {
            t -= Mathf.PI * 2;
        }

        var value = Mathf.Sin(t);
        // Keeps the sign but flattens x near the centre: 0.5 becomes 0.25, and -1 stays -1.
        value *= Mathf.Abs(value);

        Finger.localPosition = new Vector3(value * width, Mathf.Sin(2 * t) * height, 0f);
    }
}
