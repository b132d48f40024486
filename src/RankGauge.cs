/*
 * Shows the player's rank, experience progress and money. Start reads the saved experience and
 * draws the initial state. It also subscribes to game states so the gauge hides at countdown,
 * shows on the result screen and refreshes money when the skin screen ends. OnUpdateView animates
 * the experience to a new value in a coroutine, moving through rank-ups. Update counts the money
 * label up toward the saved "Life" value whenever another script sets the static addMoney.
 */
using UnityEngine;
using UnityEngine.UI;
using HyperCasual;
using DG.Tweening;
using UniRx;

public class RankGauge : SingletonMonoBehaviour<RankGauge>
{
    [SerializeField]
    private Image rankIcon;

    [SerializeField]
    private Image gauge;

    [SerializeField]
    private UnityEngine.UI.Text nowExpText;

    [SerializeField]
    private UnityEngine.UI.Text requreExpText;

    [SerializeField]
    private UnityEngine.UI.Text MoneyText;


    int rank = 0;
    float currentExp = 0;

    /// <summary>
    /// Static and shared, so any script can trigger the count-up. It goes back to zero once the
    /// label catches up.
    /// </summary>
    public static int addMoney = 0;
    static float nowMoney = 0;

    void Start() {
        currentExp = ScoreManager.Instance.Exp;

        Init();

        StateManager.CountDown.OnStart.Subscribe (_ => {
            GameObject.Find("UI").transform.Find("MatchingUI").gameObject.SetActive(false);
            this.gameObject.SetActive(false);
        });

        StateManager.Result.OnStart.Subscribe (_ => {
            this.gameObject.SetActive(true);
        });


        StateManager.SkinUI.OnEnd.Subscribe (_ => {
            MoneyText.text = PlayerPrefs.GetInt("Life").ToString();
            nowMoney = PlayerPrefs.GetInt("Life");
        });

    }

    /// <summary>
    /// totalRequireExp holds cumulative thresholds, and index rank is the total needed to leave
    /// that rank. For example, with [100, 250], rank 1 and 180 exp: prevReq is 100, span 150, shown
    /// 80/150, fill ≈ 0.53.
    /// </summary>
    void Init() {
        rank = ScoreManager.Instance.Rank;

        var req = ScoreManager.totalRequireExp[rank];
        var prevReq = rank - 1 >= 0 ? ScoreManager.totalRequireExp[rank - 1] : 0;

        var now = (int)currentExp - prevReq;

        var ratio = (float)now / (req - prevReq);

        nowExpText.text = now.ToString();
        requreExpText.text = (req - prevReq).ToString();

        gauge.fillAmount = ratio;

        rankIcon.sprite = RankIcons.Instance.GetImageFromIdx(rank);

        MoneyText.text = PlayerPrefs.GetInt("Life").ToString();
        nowMoney = PlayerPrefs.GetInt("Life");
    }

    public void OnUpdateView(int next) {
        StartCoroutine(UpdateGauge(next));
    }
    
    void Update() {
        // The label rises by addMoney × 0.3 per second. For example, addMoney 100 adds 30 a
        // second. When it reaches the saved value, it snaps to that value and stops.
        if(addMoney > 0) {
            if(nowMoney < PlayerPrefs.GetInt("Life")) {
                nowMoney += addMoney * Time.deltaTime * 0.3f;
                MoneyText.text = ((int)nowMoney).ToString();
            } else {
                addMoney = 0;
                nowMoney = PlayerPrefs.GetInt("Life");
                MoneyText.text = ((int)nowMoney).ToString();
            }
        }
    }

    System.Collections.IEnumerator UpdateGauge(int nextExp) {
        // Each frame adds 40% of the current rank's span, so any rank takes about 2.5 seconds to
        // fill; multiple rank-ups play one after another. The last step stops at the target.
        while(currentExp < nextExp) {
            var req = ScoreManager.totalRequireExp[rank];
            var prevReq = rank - 1 >= 0 ? ScoreManager.totalRequireExp[rank - 1] : 0;
            currentExp = Mathf.Min(currentExp + Time.deltaTime * (req - prevReq) * 0.4f, nextExp);

            // Only one rank-up is checked per frame. Later thresholds are crossed on following
            // frames as the loop goes on.
            if(currentExp >= req) {
                rank ++;

                req = ScoreManager.totalRequireExp[rank];
                prevReq = ScoreManager.totalRequireExp[rank - 1];
            }

            var now = (int)currentExp - prevReq;
            nowExpText.text = now.ToString();
            requreExpText.text = (req - prevReq).ToString();
            
            var ratio = (currentExp - prevReq) / (req - prevReq);

            gauge.fillAmount = ratio;
            
            rankIcon.sprite = RankIcons.Instance.GetImageFromIdx(rank);

            yield return null;
        }

        // Snaps to the target, also when it is below the exp shown.
        currentExp = nextExp;

        yield break;
    }
}
