using UnityEngine;

/// <summary>
/// On the "UI" root: the chosen mode, the rewarded video's readiness, the skin try, and the title's
/// stand-reward countdown.
/// </summary>
public class ClickObject : MonoBehaviour
{
    public enum GameType
    {
        Normal,
        Infinite,
        Integral,
        Classcial
    }

    public static GameType type;
    public static bool hasVideo;
    /// <summary>True while the player races in a skin tried from the shop.</summary>
    public static bool TryUsing;
    /// <summary>Seconds of title left before the stand reward opens; 0 when none is due.</summary>
    public static float TitleCutDownTime;

    public static void IsVideo()
    {
        hasVideo = Ads.RewardedVideo.IsReady();
    }

    /// <summary>The doubled daily login reward, paid once the video is watched.</summary>
    public void AddLiftCount()
    {
        Ads.RewardedVideo.Show(watched =>
        {
            if (!watched)
            {
                return;
            }
            int reward = (PlayerPrefs.GetInt("SignInNum") * 5 + 5) * 2;
            PlayerPrefs.SetInt("Life", PlayerPrefs.GetInt("Life") + reward);
            RankGauge.addMoney = reward;
            transform.Find("TitleUI/DayLogin").gameObject.SetActive(false);
        });
    }

    void Update()
    {
        if (TitleCutDownTime > 0 && StateManager.Instance.NowStateIs(StateManager.Title))
        {
            TitleCutDownTime -= Time.deltaTime;
            if (TitleCutDownTime <= 0)
            {
                TitleUI.Instance.CutDownTimeRewardOpen();
            }
        }
    }
}
