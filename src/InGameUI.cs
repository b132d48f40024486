/*
 * Drives the in-match overlay. It hides itself on the title screen and shows on countdown, then
 * binds a name anchor to the player and to each active enemy, plus a direction guide per enemy,
 * and repositions the guides every fixed step of countdown and game. Each frame it rewrites the
 * score text for the game type. In Infinite mode it also runs the round timer, ranks players by
 * level then score, and at zero shifts to success or loss depending on who ranks first. Kill
 * events raise a brief popup.
 */
using DG.Tweening;
using HyperCasual;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class InGameUI : SingletonMonoBehaviour<InGameUI>
{
    public float timeCutDown = 120f;
    [SerializeField]
    NameAnchor nameAnchorPrefab;
    [SerializeField]
    DirectionGuide directionGuidePrefab;
    [SerializeField]
    BallHolderController player;
    [SerializeField]
    Camera Camera;

    [SerializeField]
    Text scaleUpText;
    [SerializeField]
    Text killCountText;
    public List<BallHolderController> playerRank = new List<BallHolderController>();
    [SerializeField]
    GameObject ShowRank;
    [SerializeField]
    GameObject TimeOver;
    public static float Game2TimeCountDown = 0;

    List<NameAnchor> enemyNameList = new List<NameAnchor>();
    List<DirectionGuide> dirGuideList = new List<DirectionGuide>();

    Vector3 scaleupTextDefPos;
    Tween scaleUpTween;
    public static bool newReport;
    public static bool show;


    /// <summary>
    /// Orders by Level descending, with ties broken by GameScore descending; nulls come first. For
    /// example, levels 3 and 5 give 1, so the level-5 entry sorts ahead.
    /// </summary>
    public class ComparePersonByGameScore : IComparer<BallHolderController>
    {
        public int Compare(BallHolderController x, BallHolderController y)
        {
            if (x == null && y == null)
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }
            if (x.Level < y.Level)
            {
                return 1;
            }
            if (x.Level > y.Level)
            {
                return -1;
            }
            else
            {
                if (x.Level == y.Level)
                {
                    if (x.GameScore < y.GameScore)
                    {
                        return 1;
                    }
                    else if (x.GameScore > y.GameScore)
                    {
                        return -1;
                    }
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// Orders by KillCountSum descending, with nulls first; equal counts return 0.
    /// </summary>
    public class ComparePersonByKillCount : IComparer<BallHolderController>
    {
        public int Compare(BallHolderController x, BallHolderController y)
        {
            if (x == null && y == null)
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }
            if (x.KillCountSum < y.KillCountSum)
            {
                return 1;
            }
            if (x.KillCountSum > y.KillCountSum)
            {
                return -1;
            }
            return 0;
        }
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it breaks the delayed call. In Infinite mode it
    /// opens the result UI before shifting to the Result state.
    /// </summary>
    private void Over()
    {
        if(ClickObject.type == ClickObject.GameType.Infinite)
        {
            ResultUI.ResultOpen = true;
            GameObject.Find("UI").transform.Find("AllShowUI").GetChild(0).GetChild(0).gameObject.SetActive(true);
            GameObject.Find("UI").transform.Find("ResultUI").gameObject.SetActive(true);
        }
        StateManager.Instance.ShiftTo(StateManager.Result);
    }

    /// <summary>
    /// Same steps as Over, scheduled by name after a success.
    /// </summary>
    private void Win()
    {
        if (ClickObject.type == ClickObject.GameType.Infinite)
        {
            ResultUI.ResultOpen = true;
            GameObject.Find("UI").transform.Find("AllShowUI").GetChild(0).GetChild(0).gameObject.SetActive(true);
            GameObject.Find("UI").transform.Find("ResultUI").gameObject.SetActive(true);
        }
        StateManager.Instance.ShiftTo(StateManager.Result);
    }

    void Start()
    {
        // The state subscriptions below live on StateManager rather than on this object, which
        // lets CountDown reactivate it after this hide.
        gameObject.SetActive(false);

        scaleupTextDefPos = scaleUpText.transform.position;

        StateManager.Title.OnStart.Subscribe(_ => {
            gameObject.SetActive(false);
        });

        StateManager.CountDown.OnStart.Subscribe(_ => {
            gameObject.SetActive(true);
        });

        // Runs one frame after the countdown state starts. Slot 0 of enemyNameList is the player
        // and slots 1 onward are enemies; the enemy at slot i uses guide i-1. More active enemies
        // than PlayerNum-1 would index past the lists.
        StateManager.CountDown.OnStart.DelayFrame(1).Subscribe(_ => {
            // Update skips the Show calls while anchors are being rebound.
            show = false;
            var i = 0;

            // player name
            enemyNameList[i].Camera = Camera;
            enemyNameList[i++].SetPlayer(player);

            // enemy name
            foreach (var enemy in GameRuleController.Instance.ActiveEnemies)
            {
                enemyNameList[i].SetPlayer(enemy);
                dirGuideList[i - 1].Init(enemy, Random.ColorHSV());
                i++;
            }

            show = true;
            playerRank.Clear();
            // Every child of the player's parent from index 2 on is expected to carry a
            // BallHolderController; the first two children are left out of the ranking.
            for (int j = 2; j < player.transform.parent.transform.childCount; j++)
            {
                playerRank.Add(player.transform.parent.transform.GetChild(j).GetComponent<BallHolderController>());
            }
            // Clears all rank rows so no names from an earlier round remain.
            for (int j = 0; j < ShowRank.transform.childCount; j++)
            {
                ShowRank.transform.GetChild(j).transform.Find("Name").GetComponent<Text>().text = string.Empty;
                ShowRank.transform.GetChild(j).transform.Find("score").GetComponent<Text>().text = string.Empty;
            }
            player.KillCountSum = 0;
        });
        StateManager.CountDown.OnFixedUpdate.Subscribe(_ => {
            foreach (var dirGuide in dirGuideList)
            {
                dirGuide.UpdatePosition();
            }
        });
        StateManager.Game.OnFixedUpdate.Subscribe(_ => {
            foreach (var dirGuide in dirGuideList)
            {
                dirGuide.UpdatePosition();
            }
        });
        StateManager.LosePlayer.OnStart.Subscribe(_ => {
            Invoke("Over", 1f);
            gameObject.SetActive(false);
        });

        // Creates one name anchor per player and one guide per opponent, once; the countdown
        // callback above fills them.
        for (var i = 0; i < GameRuleController.Instance.PlayerNum; i++)
        {
            var nameAnchor = Instantiate(nameAnchorPrefab, transform);
            nameAnchor.Camera = Camera;
            enemyNameList.Add(nameAnchor);
        }
        for (var i = 0; i < GameRuleController.Instance.PlayerNum - 1; i++)
        {
            var dirGuide = Instantiate(directionGuidePrefab, transform);
            dirGuide.camera = Camera;
            dirGuideList.Add(dirGuide);
        }

        player.OnKillPlayer += (int count) => {
            // The popup is reset to its resting spot before each rise, so a kill during a running
            // tween starts it over; the earlier kill's rise or pending hide is cancelled.
            scaleUpTween?.Kill();
            scaleUpText.transform.position = scaleupTextDefPos;
            scaleUpText.gameObject.SetActive(true);
            // Shows count plus one, so count 2 reads +3. The text rises 30 units in 0.2 s, then
            // hides after a further second.
            scaleUpText.text = $"+{count + 1}";
            scaleUpTween = scaleUpText.transform.
                DOMoveY(scaleupTextDefPos.y + 30, 0.2f).
                SetEase(Ease.OutExpo).
                OnComplete(() => {
                    scaleUpTween = DOVirtual.DelayedCall(1f, () =>
                    {
                        scaleUpText.transform.position = scaleupTextDefPos;
                        scaleUpText.gameObject.SetActive(false);
                    });
                });
        };
        // Outside Integral mode, the text shows the player's GameScore on each kill-count update.
        ScoreManager.Instance.OnUpdateKillPerOneGame.Subscribe(count => {
            if (ClickObject.type != ClickObject.GameType.Integral)
                killCountText.text = $"积分:{player.GameScore}";
        });
    }

    void Update()
    {
        // show gates anchor display until the countdown callback has bound every anchor.
        if (show)
        {
            for (int i = 0; i < enemyNameList.Count; i++)
            {
                enemyNameList[i].Show();
            }
        }
        // Normal and Infinite show experience toward the next level from ExpLevel[Level - 1], so
        // Level 3 reads ExpLevel[2]. From level 15 the target shows as infinity, and Level must be
        // at least 1. Only Infinite shows the rank panel and timer.
        if (ClickObject.type == ClickObject.GameType.Normal)
        {
            ShowRank.transform.parent.parent.gameObject.SetActive(false);
            TimeOver.SetActive(false);
            if(player.Level < 15)
            {
                killCountText.text = $"经验:\n{player.GameScore}/{BallHolderController.ExpLevel[player.Level - 1]}";
            }
            else
            {
                killCountText.text = $"经验:\n{player.GameScore}/∞";
            }
        }
        else if (ClickObject.type == ClickObject.GameType.Infinite)
        {
            if (player.Level < 15)
            {
                killCountText.text = $"经验:\n{player.GameScore}/{BallHolderController.ExpLevel[player.Level - 1]}";
            }
            else
            {
                killCountText.text = $"经验:\n{player.GameScore}/∞";
            }
            ShowRank.transform.parent.parent.gameObject.SetActive(true);
            TimeOver.SetActive(true);
            
        }
        else
        {
            ShowRank.transform.parent.parent.gameObject.SetActive(false);
            TimeOver.SetActive(false);
        }
        // The timer runs only while it is visible, which is Infinite mode, and while the sibling
        // CountDownUI is hidden, so the pre-match countdown does not consume round time.
        if (TimeOver.activeSelf && !transform.parent.Find("CountDownUI").gameObject.activeSelf)
        {
            timeCutDown -= Time.deltaTime;

            // Minutes get a leading zero, and seconds get one when the remainder is 10 or less.
            // For example, 65.5 s leaves 5.5 and gives 01:05, while 70.3 s gives 01:10.
            if (timeCutDown % 60 > 10)
            {
                TimeOver.GetComponent<Text>().text = "0" + ((int)(timeCutDown / 60)).ToString() + ":" + ((int)(timeCutDown % 60)).ToString();
            }
            else
            {
                TimeOver.GetComponent<Text>().text = "0" + ((int)(timeCutDown / 60)).ToString() + ":0" + ((int)(timeCutDown % 60)).ToString();

            }
            // Re-sorted every frame so the board follows level and score changes.
            playerRank.Sort(new ComparePersonByGameScore());

            // playerRank needs at least as many entries as ShowRank has rows. Rows 0 to 2 list the
            // top three. The player's own place beyond that goes into row 3 and enlarges the
            // panel, but only if it falls within the row count.
            for (int i = 0; i < ShowRank.transform.childCount; i++)
            {
                if (i < 3)
                {
                    // 展示排行榜
                    //排名展示
                    ShowRank.transform.GetChild(i).transform.Find("Name").GetComponent<Text>().text = playerRank[i].PlayerName;
                    ShowRank.transform.GetChild(i).transform.Find("score").GetComponent<Text>().text = playerRank[i].Level.ToString();
                    
                    if (playerRank[i].gameObject.name == "Player")
                    {
                        // A player inside the top three keeps the panel at the shorter height.
                        ShowRank.transform.parent.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(240, 120);
                    }
                }
                else
                {
                    if (playerRank[i].gameObject.name == "Player")
                    {
                        ShowRank.transform.GetChild(3).transform.Find("PaiMing").GetComponent<Text>().text = "第"+ (i + 1).ToString();
                        ShowRank.transform.GetChild(3).transform.Find("Name").GetComponent<Text>().text = playerRank[i].PlayerName;
                        ShowRank.transform.GetChild(3).transform.Find("score").GetComponent<Text>().text = playerRank[i].Level.ToString();
                        ShowRank.transform.parent.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(240, 150);
                    }
                }
            }
            if(timeCutDown <= 5)
            {
                // Flips every half second: 4.7 s gives 9, which is odd, so the timer grows; 4.3 s
                // gives 8 and it shrinks. This makes it pulse in the last five seconds.
                if((int)(timeCutDown/0.5) % 2 == 1)
                {
                    TimeOver.transform.localScale += Vector3.one * Time.deltaTime;
                }
                else
                {
                    TimeOver.transform.localScale -= Vector3.one * Time.deltaTime;
                }
            }
            // Hiding the timer stops this block from running again next frame. The player wins
            // only when ranked first by level then score.
            if (timeCutDown <= 0)
            {
                timeCutDown = 0;
                TimeOver.SetActive(false);
                playerRank.Sort(new ComparePersonByGameScore());
                if (playerRank[0].name != "Player")
                {
                    ScoreManager.LoseOpen = true;
                    StateManager.Instance.ShiftTo(StateManager.LosePlayer);
                }
                else
                {
                    SuccessUI.SuccessOpen = true;
                    GameObject.Find("UI").transform.Find("SuccessUI").gameObject.SetActive(true);
                    StateManager.Instance.ShiftTo(StateManager.Success);
                }
            }
        }
        // Once the success flag is set, anchors stop showing, Win is scheduled three seconds out
        // and the overlay hides.
        if(SuccessUI.SuccessOpen)
        {
            show = false;
            Invoke("Win", 3f);
            gameObject.SetActive(false);
        }
    }
}
