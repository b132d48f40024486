using UnityEngine;

/// <summary>
/// A pooled snowball: its size, the push it gets once thrown, how fast it grows, and the anchor
/// it is held at (null once thrown).
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class SnowBall : MonoBehaviour
{
    public float Size { get; set; }
    public Vector3 AccelDirection { get; set; }
    public float SizeUpRatio { get; set; }
    public Transform HolderAnchor { get; set; }
}
