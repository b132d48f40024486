using System.Collections.Generic;
using HyperCasual;
using UniRx;
using UnityEngine;

/// <summary>
/// The round's rules: the rivals of the match, the racers' start, losing by death, and the
/// record of the round's end. During a round the racers are its children after the two fixed ones.
/// </summary>
public class GameRuleController : SingletonMonoBehaviour<GameRuleController>
{
    public int PlayerNum = 4;

    [SerializeField]
    BallHolderController player;

    /// <summary>The scene's PlayerNum - 1 rivals.</summary>
    [SerializeField]
    List<BallHolderController> rivals = new List<BallHolderController>();

    [SerializeField]
    float startRadius = 10f;

    float roundTime;

    public List<BallHolderController> ActiveEnemies => rivals;

    protected override void AwakeValidly()
    {
        StateManager.Match.OnStart.Subscribe(_ =>
        {
            foreach (var rival in rivals)
            {
                rival.PlayerName = "玩家" + Random.Range(1, 1000);
                rival.Rank = ScoreManager.Instance.Rank;
            }
        });

        // Subscribed before any racer's Start, so the rivals stand in place before they record
        // their respawn point.
        StateManager.CountDown.OnStart.Subscribe(_ =>
        {
            SuccessUI.SuccessOpem = false;
            ResultUI.ResultOpen = false;
            ScoreManager.LoseOpen = false;
            // Infinite's clock starts over from the scene's time each round.
            if (roundTime == 0)
            {
                roundTime = InGameUI.Instance.timeCutDown;
            }
            InGameUI.Instance.timeCutDown = roundTime;
            for (int i = 0; i < rivals.Count; i++)
            {
                var rival = rivals[i];
                rival.transform.SetParent(transform);
                rival.gameObject.SetActive(true);
                rival.initAttitude();
                float angle = (i + 1) * Mathf.PI * 2 / (rivals.Count + 1);
                rival.transform.position = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * startRadius;
                rival.save = false;
                rival.GetComponent<AIInputWrapper>().enabled = true;
                rival.GetComponent<BoxCollider>().enabled = true;
            }
        });

        player.OnDead += () =>
        {
            if (StateManager.Instance.NowStateIs(StateManager.Game))
            {
                ScoreManager.LoseOpen = true;
                StateManager.Instance.ShiftTo(StateManager.LosePlayer);
            }
        };

        Observable.Merge(StateManager.LosePlayer.OnStart, StateManager.Success.OnStart).Subscribe(_ =>
        {
            var racers = new List<BallHolderController>(rivals) { player };
            racers.Sort(new InGameUI.ComparePersonByGameScore());
            ScoreManager.Instance.RecordRound(racers.IndexOf(player) + 1, player.Level * 10, player.killCount);
        });
    }

    void Update()
    {
        // The title's mode buttons open the lineup; the match starts with it.
        if (MatchingUI.Open && !StateManager.Instance.NowStateIs(StateManager.Match))
        {
            StateManager.Instance.ShiftTo(StateManager.Match);
        }
    }
}
