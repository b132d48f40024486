/*
 * Keeps the camera on the fixed direction it starts with from its target and moves it further away
 * as the target's x scale grows.
 */
using DG.Tweening;
using UnityEngine;

public class CameraRig : MonoBehaviour
{
    [SerializeField]
    Transform Target;

    Vector3 defaultDir;
    float defaultDistance;

    float currentDistance;

    [SerializeField]
    float ratioBySize = 1f;

    // Start is called before the first frame update
    void Start()
    {
        defaultDir = transform.position - Target.position;
        // Base distance is the starting offset length times (1 − ratioBySize).
        defaultDistance = defaultDir.magnitude * (1 - ratioBySize);
        defaultDir = defaultDir.normalized;
        currentDistance = defaultDistance;
    }

    // Update is called once per frame
    void Update()
    {
        // For example, an offset of 10 with ratio 0.5 gives a base of 5. At scale 2 the distance
        // is 10, and the camera sits 6 units away after the 0.6 factor.
        currentDistance = defaultDistance * (1 + ratioBySize * Target.localScale.x);
        transform.position = Target.position + defaultDir * currentDistance * 0.6f;
    }

    public void ChangeTarget(Transform newTarget)
    {
        Target = newTarget;
    }
}
