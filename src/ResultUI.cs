using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The result panel: won or lost, and the rank gauge filling with the round's exp. Its button
/// leaves the round.
/// </summary>
public class ResultUI : MonoBehaviour
{
    /// <summary>True while the result panel is open.</summary>
    public static bool ResultOpen;

    [SerializeField]
    Text resultText;

    void Start()
    {
        StateManager.Result.OnStart.Subscribe(_ =>
        {
            ResultOpen = true;
            gameObject.SetActive(true);
            resultText.text = ScoreManager.LoseOpen ? "失败" : "胜利";
        });
        // A frame later, when RankGauge has shown itself for the result.
        StateManager.Result.OnStart.DelayFrame(1).Subscribe(_ =>
        {
            RankGauge.Instance.OnUpdateView(ScoreManager.Instance.Exp);
        });
        StateManager.Result.OnEnd.Subscribe(_ =>
        {
            ResultOpen = false;
            gameObject.SetActive(false);
        });
        gameObject.SetActive(false);
    }

    public void OnClickBack()
    {
        StateManager.Instance.ShiftTo(StateManager.Back);
    }
}
