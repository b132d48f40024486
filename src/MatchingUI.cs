/*
 * Shows the lobby where the player and the active enemies appear in rows one by one before the
 * countdown. Start hides the object and builds PlayerNum rows and name labels ahead of time. When
 * the static Open flag is set, Update hides the labels, and LateUpdate clears the flag and either
 * goes straight to CountDown when the matching UI is disabled, or fills rows through AddEnemy and
 * runs StartMatchingAnimation. That coroutine shows row 0 at once and the rest after random
 * delays, then moves to CountDown; the end of Match hides the object again.
 */
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using HyperCasual;
using DG.Tweening;

public class MatchingUI : MonoBehaviour
{
    [SerializeField]
    private BallHolderController Player;
    [SerializeField]
    private Transform matchingPlayersBase;
    [SerializeField]
    private Transform matchingPlayerObj;
    [SerializeField]
    private Transform joinedPlayerNameBase;
    [SerializeField]
    private Text joinedPlayerNameText;
    [SerializeField]
    private GameObject Intrutuce;
    /// <summary>
    /// Static so code without a reference can ask for the lobby; it is read by Update and cleared
    /// by LateUpdate in the same frame.
    /// </summary>
    public static bool Open = false;

    List<BallHolderController> Players = new List<BallHolderController>();
    List<Transform> matchingPlayerUIs = new List<Transform>();
    List<Text> joinedPlayerNames = new List<Text>();
    // Start is called before the first frame update



    void Start()
    {
        // Update and LateUpdate only run while this object is active, so Open is only handled
        // after the object is switched back on.
        gameObject.SetActive(false);
        InitUI(GameRuleController.Instance.PlayerNum);
        StateManager.Match.OnStart.Subscribe(_ =>
        {
        });
        StateManager.Match.OnStart.DelayFrame(2).Subscribe(_ =>
        {
        });
        StateManager.Match.OnEnd.Subscribe(_ =>
        {
            gameObject.SetActive(false);
        });
    }
    /// <summary>
    /// Index of the next row and label to fill; reset to 0 before each fill.
    /// </summary>
    int joinedIndex = 0;

    void Continue()
    {
        if (!SettingManager.Instance.EnableMatchingUI) return;
        // The player always takes row 0 and enemies follow in ActiveEnemies order, so PlayerNum
        // must be at least one more than the enemy count or the row lists run out.
        AddEnemy(Player, true);
        Players.Add(Player);
        foreach (var enemy in GameRuleController.Instance.ActiveEnemies)
        {
            AddEnemy(enemy);
            Players.Add(enemy);
        }

        StartCoroutine(StartMatchingAnimation());
    }
    private void Update()
    {
        if (Open)
        {
            joinedIndex = 0;
            // Runs once per participant, the enemies plus the player, hiding each label.
            for (int i = 0; i < GameRuleController.Instance.ActiveEnemies.Count + 1; i++)
            {
                joinedPlayerNames[joinedIndex].gameObject.SetActive(false);
                joinedIndex++;
            }
        }
    }
    private void LateUpdate()
    {
        if (Open)
        {
            Open = false;
            if (!SettingManager.Instance.EnableMatchingUI)
            {
                // With the matching UI off, the lobby is skipped and no rows are filled.
                StateManager.Instance.ShiftTo(StateManager.CountDown);
                gameObject.SetActive(false);
                return;
            }
            joinedIndex = 0;
            Continue();
        }
    }

    private void InitUI(int enemyNum)
    {
        for (int i = 0; i < enemyNum; i++)
        {
            var row = Instantiate(matchingPlayerObj, matchingPlayersBase);
            var text = Instantiate(joinedPlayerNameText, joinedPlayerNameBase);
            row.gameObject.SetActive(false);
            text.gameObject.SetActive(false);
            matchingPlayerUIs.Add(row);
            joinedPlayerNames.Add(text);
        }
    }

    private void AddEnemy(BallHolderController enemy, bool isPlayer = false)
    {
        var row = matchingPlayerUIs[joinedIndex];
        // The rank icon goes on the first Image in the row, inactive children included.
        row.GetComponentInChildren<Image>(true).sprite = RankIcons.Instance.GetImageFromIdx(enemy.Rank);
        // Parenting without keeping world position, then the local pose is overwritten; the player
        // gets its own rotation.
        enemy.transform.SetParent(row.transform, false);
        enemy.transform.localPosition = new Vector3(0, 60, -50);
        enemy.transform.localRotation = isPlayer ? Quaternion.Euler(10, 150, -5) : Quaternion.Euler(0, 160, 0);
        enemy.transform.localScale = Vector3.one * 80;
        // Anything not named Player has its AI input and collider switched off while shown in the
        // lobby; this checks the object name, not its tag.
        if (enemy.gameObject.name != "Player")
        {
            enemy.GetComponent<AIInputWrapper>().enabled = false;
            enemy.GetComponent<BoxCollider>().enabled = false;
        }
        enemy.gameObject.SetActive(true);
        // The row is collapsed almost flat so the reveal tween can grow it back.
        row.localScale = new Vector3(1, 0.001f, 0.001f);
        // The label is the player's name followed by a fixed suffix; it stays hidden until its row
        // is revealed.
        joinedPlayerNames[joinedIndex].text = $"{enemy.PlayerName} 加入";
        joinedPlayerNames[joinedIndex].gameObject.SetActive(false);
        joinedIndex++;
    }

    private IEnumerator StartMatchingAnimation()
    {
        yield return new WaitForEndOfFrame();

        matchingPlayerUIs[0].localScale = new Vector3(1, 0, 0.4f);
        matchingPlayerUIs[0].DOScaleY(1, 0.2f).SetEase(Ease.OutBack);
        matchingPlayerUIs[0].gameObject.SetActive(true);
        joinedPlayerNames[0].gameObject.SetActive(true);
        for (int i = 1; i < Players.Count; i++)
        {
            // Squaring biases waits toward short ones: the delay falls between 0.01 and 1.41
            // seconds, and a random value of 0.5 gives 0.25 × 1.4 + 0.01 = 0.36 seconds.
            var rand = UnityEngine.Random.value;
            rand *= rand;

            yield return new WaitForSeconds(rand * 1.4f + 0.01f);

            matchingPlayerUIs[i].localScale = new Vector3(1, 0.001f, 0.4f);
            matchingPlayerUIs[i].DOScaleY(1, 0.2f).SetEase(Ease.OutBack);
            matchingPlayerUIs[i].gameObject.SetActive(true);
            joinedPlayerNames[i].gameObject.SetActive(true);

            Players[i].gameObject.transform.localPosition = new Vector3(0, 60, -50);
        }

        yield return new WaitForSeconds(1.3f);

        // Emptied so the next Open builds a fresh list; the rows and labels are reused.
        Players.Clear();

        StateManager.Instance.ShiftTo(StateManager.CountDown);
    }
}
