using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A racer's name, kept on screen over its head.
/// </summary>
public class NameAnchor : MonoBehaviour
{
    public Camera Camera;

    [SerializeField]
    Text nameText;

    [SerializeField]
    float height = 1.5f;

    BallHolderController player;

    public void SetPlayer(BallHolderController player)
    {
        this.player = player;
        nameText.text = player.PlayerName;
    }

    public void Show()
    {
        // A racer that has left play has no name on screen.
        gameObject.SetActive(player.gameObject.activeSelf);
        // The head rises with the racer's scale.
        transform.position = Camera.WorldToScreenPoint(player.transform.position + Vector3.up * height * player.transform.localScale.y);
    }
}
