using System.Collections.Generic;
using HyperCasual;
using UniRx;
using UnityEngine;

/// <summary>
/// The round's rules: the rivals of the match, the racers' start on a full field, losing by death,
/// winning as the last one left, and the record of the round's end. During a round the racers are
/// its children after the two fixed ones (the field and the misc objects).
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

    /// <summary>The field's props; each round starts with a fresh copy of them.</summary>
    [SerializeField]
    GameObject propsPrefab;

    GameObject props;
    float roundTime;
    int reachedLevel;

    public List<BallHolderController> ActiveEnemies => rivals;

    protected override void AwakeValidly()
    {
        StateManager.Match.OnStart.Subscribe(_ =>
        {
            foreach (var rival in rivals)
            {
                rival.PlayerName = "玩家" + Random.Range(1, 1000);
                rival.Rank = ScoreManager.Instance.Rank;
                // Rivals rest in the lineup until the countdown, as the player does.
                rival.GetComponent<Rigidbody>().isKinematic = true;
            }
        });

        // Subscribed before any racer's Start, so the rivals stand in place before they record
        // their respawn point.
        StateManager.CountDown.OnStart.Subscribe(_ =>
        {
            SuccessUI.SuccessOpen = false;
            ResultUI.ResultOpen = false;
            ScoreManager.LoseOpen = false;
            // Infinite's clock starts over from the scene's time each round.
            if (roundTime == 0)
            {
                roundTime = InGameUI.Instance.timeCutDown;
            }
            InGameUI.Instance.timeCutDown = roundTime;
            // The props eaten in the last round come back.
            Destroy(props);
            props = Instantiate(propsPrefab, transform.GetChild(0));
            reachedLevel = 1;
            // The start ring is turned by a random angle each round: square to the field, it would start rivals as mirror
            // images that go for the same props and then run into each other.
            float turn = Random.value * Mathf.PI * 2;
            for (int i = 0; i < rivals.Count; i++)
            {
                var rival = rivals[i];
                rival.transform.SetParent(transform);
                rival.gameObject.SetActive(true);
                rival.initAttitude();
                float angle = turn + (i + 1) * Mathf.PI * 2 / (rivals.Count + 1);
                rival.transform.position = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * startRadius;
                rival.save = false;
                rival.GetComponent<Rigidbody>().isKinematic = false;
                rival.GetComponent<BoxCollider>().enabled = true;
            }
        });

        StateManager.Game.OnStart.Subscribe(_ =>
        {
            foreach (var rival in rivals)
            {
                rival.GetComponent<AIInputWrapper>().enabled = true;
            }
        });

        // The round's kills and the player's best level so far (an eaten player drops to level 1).
        Observable.Merge(StateManager.CountDown.OnFixedUpdate, StateManager.Game.OnFixedUpdate).Subscribe(_ =>
        {
            reachedLevel = Mathf.Max(reachedLevel, player.Level);
            ScoreManager.Instance.UpdateKillPerOneGame(player.killCount);
        });

        foreach (var rival in rivals)
        {
            // An eaten rival leaves play; the player left alone wins the round.
            rival.OnDead += () =>
            {
                rival.gameObject.SetActive(false);
                if (!rivals.Exists(r => r.gameObject.activeSelf) && StateManager.Instance.NowStateIs(StateManager.Game))
                {
                    SuccessUI.SuccessOpen = true;
                    GameObject.Find("UI").transform.Find("SuccessUI").gameObject.SetActive(true);
                    StateManager.Instance.ShiftTo(StateManager.Success);
                }
            };
        }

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
            // An eaten player places behind every rival still in play; else the ranking places it.
            var ranking = new InGameUI.ComparePersonByGameScore();
            int place = 1 + rivals.FindAll(r => r.gameObject.activeSelf && (player.isDead || ranking.Compare(r, player) < 0)).Count;
            ScoreManager.Instance.RecordRound(place, Mathf.Max(reachedLevel, player.Level) * 10, player.killCount);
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
