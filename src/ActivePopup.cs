using HyperCasual;
using HyperCasual.User.AchievementSystem;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The popup that names a newly achieved achievement until its close button is tapped.
/// </summary>
public class ActivePopup : SingletonMonoBehaviour<ActivePopup>
{
    [SerializeField] private GameObject panel;
    [SerializeField] private Text achievementName;

    public void OpenAchievePopup(Achievement achievement)
    {
        achievementName.text = achievement.Name;
        panel.SetActive(true);
    }

    public void OnClickClose()
    {
        panel.SetActive(false);
    }
}
