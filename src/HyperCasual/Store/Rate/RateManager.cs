using UnityEngine;

namespace HyperCasual.Store.Rate
{
    /// <summary>
    /// Records the rate dialog's answer in PlayerPrefs: the score given (0 until rated) and
    /// whether the player postponed.
    /// </summary>
    public class RateManager : SettingsObject<RateManager>
    {
        const string ScoreKey = "RateManager.Score";
        const string PostponedKey = "RateManager.Postponed";

        public int Score => PlayerPrefs.GetInt(ScoreKey, 0);
        public bool IsPostponed => PlayerPrefs.GetInt(PostponedKey, 0) == 1;

        public void Postpone()
        {
            PlayerPrefs.SetInt(PostponedKey, 1);
        }

        public void Rate(int score)
        {
            PlayerPrefs.SetInt(ScoreKey, score);
        }
    }
}
