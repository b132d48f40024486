using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows what a locked item asks for: a description and its ratio text (a price or a rank).
/// </summary>
public class AchievementGauge : MonoBehaviour
{
    [SerializeField] private Text descriptionText;
    [SerializeField] private Text ratioText;

    public void UpdateStatus(string description, string ratioText)
    {
        descriptionText.text = description;
        this.ratioText.text = ratioText;
    }
}
