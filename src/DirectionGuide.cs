using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An arrow image at the screen's edge pointing toward a rival that is off screen; hidden while
/// the rival is on screen.
/// </summary>
public class DirectionGuide : MonoBehaviour
{
    public Camera camera;

    [SerializeField]
    float margin = 60f;

    BallHolderController racer;

    public void Init(BallHolderController racer, Color color)
    {
        this.racer = racer;
        GetComponent<Image>().color = color;
    }

    public void UpdatePosition()
    {
        // The countdown ticks before Init has named the rival.
        if (racer == null)
        {
            return;
        }
        Vector3 point = camera.WorldToScreenPoint(racer.transform.position);
        bool onScreen = point.z > 0 && point.x >= 0 && point.x <= Screen.width && point.y >= 0 && point.y <= Screen.height;
        // A rival that has left play gets no arrow.
        gameObject.SetActive(!onScreen && racer.gameObject.activeSelf);
        if (!gameObject.activeSelf)
        {
            return;
        }
        Vector3 center = new Vector3(Screen.width, Screen.height, 0) / 2;
        Vector3 dir = point - center;
        dir.z = 0;
        // Behind the camera the projection is mirrored.
        if (point.z < 0)
        {
            dir = -dir;
        }
        // Stretches the direction until it meets the edge inset by margin.
        float reach = Mathf.Min((center.x - margin) / Mathf.Abs(dir.x), (center.y - margin) / Mathf.Abs(dir.y));
        transform.position = center + dir * reach;
        transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
    }
}
