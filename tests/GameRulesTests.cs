/*
 * Builds small arenas of managers and racers by hand, sets their serialized fields through
 * Inspector, and steps EngineLoop to check the state machine, round scoring, the eating rules, the
 * countdown, the result screen and the settings screen. Each test begins with TestEngine.Fresh. It
 * writes any PlayerPrefs it needs before creating the managers that read them. It calls Start only
 * after all the objects are wired, because StartScene is what runs their startup. Where a test
 * calls TestEngine.Relaunch, it checks the values loaded afterwards against those recorded in the
 * round.
 */
using System.Collections.Generic;
using HyperCasual;
using HyperCasual.Vibration;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class GameRulesTests
{
    /// <summary>
    /// Parents with worldPositionStays false, so the new object keeps a local zero pose under its
    /// parent, and returns the added component so callers can wire it directly.
    /// </summary>
    static T Make<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    // A racer as the arena holds it: two children, then its Model as child 2.
    static BallHolderController Racer(string name, Transform parent, Vector3 position)
    {
        // Every racer carries the Player tag, rivals included. Only the racer named "Player" has
        // no AIInputWrapper, so the name alone decides which racer is the player.
        var go = new GameObject(name) { tag = "Player" };
        go.transform.SetParent(parent, false);
        go.transform.position = position;
        go.AddComponent<Rigidbody>().useGravity = false;
        go.AddComponent<BoxCollider>();
        var racer = go.AddComponent<BallHolderController>();
        if (name != "Player") go.AddComponent<AIInputWrapper>().enabled = false;
        new GameObject("Anchor").transform.SetParent(go.transform, false);
        new GameObject("Shadow").transform.SetParent(go.transform, false);
        Prefabs.Character("Top1", go.transform);
        return racer;
    }

    // The managers and an arena of the player and two rivals, 5 units apart.
    static (BallHolderController player, List<BallHolderController> rivals) Arena()
    {
        Make<StateManager>("StateManager");
        Make<ScoreManager>("ScoreManager");
        var rules = Make<GameRuleController>("GameRuleController");
        // Fixed0 and Fixed1 take the first two child slots under GameRuleController, ahead of the
        // racers.
        Make<Transform>("Fixed0", rules.transform);
        Make<Transform>("Fixed1", rules.transform);
        var player = Racer("Player", rules.transform, Vector3.zero);
        var rivals = new List<BallHolderController>
        {
            Racer("Rival1", rules.transform, new Vector3(5, 0, 0)),
            Racer("Rival2", rules.transform, new Vector3(-5, 0, 0)),
        };
        // PlayerNum 3 counts the player plus the two rivals; each field is set by name, as the
        // scene would set it.
        Inspector.Set(rules, "PlayerNum", 3);
        Inspector.Set(rules, "player", player);
        Inspector.Set(rules, "rivals", rivals);
        return (player, rivals);
    }

    static Text Label(string name, Transform parent) => Make<Text>(name, parent);

    /// <summary>
    /// StartScene runs the components' startup, and the 0.1 s run lets StateManager settle into
    /// Title before a test shifts it.
    /// </summary>
    static void Start()
    {
        EngineLoop.StartScene();
        EngineLoop.Run(0.1f);
    }

    static StateManager States => StateManager.Instance;

    [Fact]
    public void TitleStartsAfterTheSceneAndBackLeadsToIt()
    {
        TestEngine.Fresh();
        Make<StateManager>("StateManager");
        var log = new List<string>();
        // Only these callbacks write to the log, so the shift to Game adds nothing to it.
        StateManager.Title.OnStart.Subscribe(_ => log.Add("Title"));
        StateManager.Back.OnStart.Subscribe(_ => log.Add("Back"));
        StateManager.Back.OnEnd.Subscribe(_ => log.Add("/Back"));
        var gameFrames = 0;
        StateManager.Game.OnUpdate.Subscribe(_ => gameFrames++);

        Start();
        Assert.True(States.NowStateIs(StateManager.Title));
        States.ShiftTo(StateManager.Game);
        EngineLoop.Run(0.5f);
        // Half a second gives about 30 updates, roughly 60 a second; the range allows one frame
        // either way for where the run starts and stops.
        Assert.InRange(gameFrames, 29, 31);
        States.ShiftTo(StateManager.Back);
        // A single frame is enough for Back to start, end and hand over to Title, so the log reads
        // Back, /Back, Title after the first Title.
        EngineLoop.Frame();

        Assert.Equal(new[] { "Title", "Back", "/Back", "Title" }, log);
        Assert.True(States.NowStateIs(StateManager.Title));
    }

    [Fact]
    public void OpeningTheLineupStartsTheMatchWithRivalsNamedAndRankedLikeThePlayer()
    {
        TestEngine.Fresh();
        // The saved rank is written before the arena exists, so the managers read 4 at startup.
        PlayerPrefs.SetInt("Rank", 4);
        var (_, rivals) = Arena();
        Start();

        // The static flag is what opens the lineup; one frame later the state is Match.
        MatchingUI.Open = true;
        EngineLoop.Frame();

        Assert.True(States.NowStateIs(StateManager.Match));
        foreach (var rival in rivals)
        {
            // Each rival name is a fixed prefix followed by one to three digits.
            Assert.Matches("^玩家[0-9]{1,3}$", rival.PlayerName);
            Assert.Equal(4, rival.Rank);
        }
    }

    [Fact]
    public void RoundEndRecordsPlaceExpRankAndPlayCountForTheNextLaunch()
    {
        TestEngine.Fresh();
        // Exp 95 is saved before ScoreManager is made, so the round starts from it.
        PlayerPrefs.SetInt("Exp", 95);
        var (player, rivals) = Arena();
        Start();
        // Level decides place: rival 0 at level 5 outranks the player at level 3, which gives
        // second place.
        player.Level = 3;
        rivals[0].Level = 5;

        States.ShiftTo(StateManager.Game);
        // Success is reached through Game, as in play, and this shift is what records the round.
        States.ShiftTo(StateManager.Success);

        var score = ScoreManager.Instance;
        // Exp rises by 30, from 95 to 125, one play is counted, and 125 sits at rank 1.
        Assert.Equal((2, 125, 1, 1), (score.playerOrder, score.Exp, score.Rank, score.PlayCount));
        // A new ScoreManager after Relaunch reads the same Exp, Rank and PlayCount, so the round
        // outlives the relaunch.
        TestEngine.Relaunch();
        Make<ScoreManager>("ScoreManager");
        EngineLoop.StartScene();
        score = ScoreManager.Instance;
        Assert.Equal((125, 1, 1), (score.Exp, score.Rank, score.PlayCount));
    }

    [Fact]
    public void BeingEatenInInfiniteRespawnsInsteadOfEndingTheRound()
    {
        TestEngine.Fresh();
        // The mode is a static flag, set before the arena is built so the round plays as Infinite.
        ClickObject.type = ClickObject.GameType.Infinite;
        // The countdown label sits at UI/IngameUI/bg/Text. It starts hidden, so seeing it shown
        // later is the respawn's doing.
        var bg = Make<Transform>("bg", Make<Transform>("IngameUI", Make<Transform>("UI")));
        Label("Text", bg);
        bg.gameObject.SetActive(false);
        var (player, rivals) = Arena();
        Start();
        States.ShiftTo(StateManager.Game);
        player.Level = 2;
        rivals[0].Level = 3;
        // At 0.5 units the rival overlaps the player, and its higher level lets it eat the player
        // within the 0.2 s run.
        rivals[0].transform.position = new Vector3(0.5f, 0, 0);
        EngineLoop.Run(0.2f);

        // Being eaten in Infinite drops the player back to level 1 without ending the round, so no
        // loss opens and no play is counted.
        Assert.Equal(1, player.Level);
        Assert.False(States.NowStateIs(StateManager.LosePlayer));
        Assert.False(ScoreManager.LoseOpen);
        Assert.Equal(0, ScoreManager.Instance.PlayCount);
        // The countdown shows while the player waits below the field.
        Assert.True(bg.gameObject.activeSelf);
    }

    [Fact]
    public void ASavedRacerIsNotEatenByAHigherLevel()
    {
        TestEngine.Fresh();
        var (player, rivals) = Arena();
        Start();
        States.ShiftTo(StateManager.Game);
        player.Level = 2;
        // Only the save flag differs from the Infinite test: the levels and the overlap are the
        // same, yet here the player keeps its level and lives.
        player.save = true;
        rivals[0].Level = 3;
        rivals[0].transform.position = new Vector3(0.5f, 0, 0);
        EngineLoop.Run(0.2f);

        Assert.Equal(2, player.Level);
        Assert.False(player.isDead);
    }

    [Fact]
    public void CountDownCountsThreeTwoOneThenStartsTheGame()
    {
        TestEngine.Fresh();
        Make<StateManager>("StateManager");
        var countDown = Make<CountDownUI>("CountDownUI");
        var text = Label("Text", countDown.transform);
        Inspector.Set(countDown, "countText", text);
        Start();
        // The panel stays hidden until its state begins.
        Assert.False(countDown.gameObject.activeSelf);

        States.ShiftTo(StateManager.CountDown);
        Assert.True(countDown.gameObject.activeSelf);
        Assert.Equal("3", text.text);
        // The digit drops once per whole second. Checking at 1.5 s and 2.5 s stays clear of the
        // changes, and by 3.1 s the count has run out and Game has begun.
        EngineLoop.Run(1.5f);
        Assert.Equal("2", text.text);
        EngineLoop.Run(1f);
        Assert.Equal("1", text.text);
        // Showing 1 does not end the state yet; only the 0.6 s after it does.
        Assert.True(States.NowStateIs(StateManager.CountDown));
        EngineLoop.Run(0.6f);

        Assert.True(States.NowStateIs(StateManager.Game));
        Assert.False(countDown.gameObject.activeSelf);
    }

    [Fact]
    public void ResultSaysWonOrLostFillsTheGaugeAndItsButtonGoesBackToTitle()
    {
        TestEngine.Fresh();
        // Exp 50 is saved before ScoreManager and RankGauge start, so the gauge opens on 50.
        PlayerPrefs.SetInt("Exp", 50);
        Make<StateManager>("StateManager");
        Make<ScoreManager>("ScoreManager");
        var icons = Make<RankIcons>("RankIcons");
        // Two named sprites let the icon's rank be read back by name.
        Inspector.Set(icons, "rankIcons", new[] { new Sprite { name = "Rank0" }, new Sprite { name = "Rank1" } });
        var gauge = Make<RankGauge>("RankGauge");
        var nowExp = Label("NowExp", gauge.transform);
        var icon = Make<Image>("Icon", gauge.transform);
        Inspector.Set(gauge, "rankIcon", icon);
        Inspector.Set(gauge, "gauge", Make<Image>("Gauge", gauge.transform));
        Inspector.Set(gauge, "nowExpText", nowExp);
        Inspector.Set(gauge, "requreExpText", Label("RequireExp", gauge.transform));
        Inspector.Set(gauge, "MoneyText", Label("Money", gauge.transform));
        var result = Make<ResultUI>("ResultUI");
        var text = Label("Text", result.transform);
        var button = Make<Button>("Button", result.transform);
        Inspector.Set(result, "resultText", text);
        // The button is wired as the scene wires it, so the tap below reaches OnClickBack through
        // onClick.
        button.onClick.AddListener(result.OnClickBack);
        Start();
        Assert.Equal("50", nowExp.text);

        // The round is recorded before the result opens, and LoseOpen picks which result text is
        // shown.
        ScoreManager.Instance.RecordRound(2, 70, 0);
        ScoreManager.LoseOpen = true;
        States.ShiftTo(StateManager.Result);
        Assert.True(ResultUI.ResultOpen);
        Assert.Equal("失败", text.text);
        // The gauge fills over time, so 3 s pass before its text and icon are read.
        EngineLoop.Run(3f);
        Assert.Equal("20", nowExp.text);
        Assert.Equal("Rank1", icon.sprite.name);

        // A pointer tap, rather than a direct call, exercises the button path. One frame later the
        // state is Title, and both the panel and the flag are cleared.
        PointerInput.Tap(button.gameObject);
        EngineLoop.Frame();
        Assert.True(States.NowStateIs(StateManager.Title));
        Assert.False(result.gameObject.activeSelf);
        Assert.False(ResultUI.ResultOpen);

        // With LoseOpen cleared, the same Result state shows the won text instead.
        ScoreManager.LoseOpen = false;
        States.ShiftTo(StateManager.Result);
        Assert.Equal("胜利", text.text);
    }

    [Fact]
    public void SettingsOpenInTheirStateSwitchVibrationAndCloseToTitle()
    {
        TestEngine.Fresh();
        Make<StateManager>("StateManager");
        var ui = Make<Transform>("UI");
        var allShow = Make<Transform>("AllShowUI", ui);
        var settings = Make<SettingUI>("SettingUI", ui);
        var tabs = Make<ButtonTabController>("Tabs", settings.transform);
        var buttons = new List<EffectButtonToggle>();
        foreach (var name in new[] { "On", "Off" })
        {
            var button = Make<EffectButtonToggle>(name, tabs.transform);
            Inspector.Set(button, "onContents", Make<Transform>("Lit", button.transform).gameObject);
            Inspector.Set(button, "offContents", Make<Transform>("Dim", button.transform).gameObject);
            buttons.Add(button);
        }
        Inspector.Set(tabs, "buttons", buttons);
        Inspector.Set(settings, "vibrationTabs", tabs);
        Start();
        Assert.False(settings.gameObject.activeSelf);

        // AllShowUI is hidden here, so seeing it again after the close shows that closing restores
        // it.
        allShow.gameObject.SetActive(false);
        States.ShiftTo(StateManager.SettingUI);
        Assert.True(settings.gameObject.activeSelf);
        // Tapping the second toggle stores its index, 1, as the vibration setting and lights that
        // button's own contents.
        PointerInput.Tap(buttons[1].gameObject);
        Assert.Equal(1, SettingsObject<VibrationManager>.Instance.Setting.Value);
        Assert.True(buttons[1].transform.Find("Lit").gameObject.activeSelf);
        // Closing is called directly; it shifts to Title and brings AllShowUI back.
        settings.OnClickClose();

        Assert.True(States.NowStateIs(StateManager.Title));
        Assert.True(allShow.gameObject.activeSelf);
        Assert.False(settings.gameObject.activeSelf);
    }

    [Fact]
    public void StandRewardOpensWhenTheTitleHasShownForItsCountdown()
    {
        TestEngine.Fresh();
        // GameScene.Build gives the full title layout, where the reward sits at
        // UI/TitleUI/StandReward.
        GameScene.Build();
        Start();
        var stand = EngineLoop.Find("UI/TitleUI/StandReward");
        // The countdown is cut to 1 s after Start so the timings below stay short.
        ClickObject.TitleCutDownTime = 1;

        // Two seconds in SettingUI don't count towards the countdown. The reward stays hidden
        // there and for the first 0.8 s back on the title, then shows by 1.1 s.
        States.ShiftTo(StateManager.SettingUI);
        EngineLoop.Run(2f);
        Assert.False(stand.activeSelf);
        States.ShiftTo(StateManager.Title);
        EngineLoop.Run(0.8f);
        Assert.False(stand.activeSelf);
        EngineLoop.Run(0.3f);

        Assert.True(stand.activeSelf);
    }

    [Theory]
    [InlineData(449, 2)]
    [InlineData(450, 3)]
    public void RankFollowsTheCumulativeExpTable(int exp, int rank)
    {
        TestEngine.Fresh();
        Make<ScoreManager>("ScoreManager");
        EngineLoop.StartScene();
        var ranks = new List<int>();
        // The subscription gets the current rank, 0, at once, then the new rank after the round.
        ScoreManager.Instance.OnUpdateRank.Subscribe(ranks.Add);

        // With 449 the rank stays 2 and with 450 it reaches 3, so 450 is the cumulative step
        // between them; the rank is also saved under Rank.
        ScoreManager.Instance.RecordRound(1, exp, 0);

        Assert.Equal(rank, ScoreManager.Instance.Rank);
        Assert.Equal(new[] { 0, rank }, ranks);
        Assert.Equal(rank, PlayerPrefs.GetInt("Rank"));
    }

    [Fact]
    public void RankingPutsHigherLevelFirstThenHigherScoreAndNullsBeforeAll()
    {
        TestEngine.Fresh();
        // The comparer is given bare racers with only Level and GameScore set.
        BallHolderController At(int level, int score)
        {
            var racer = Make<BallHolderController>("Racer");
            racer.Level = level;
            racer.GameScore = score;
            return racer;
        }
        var a = At(2, 1);
        var b = At(3, 0);
        var c = At(2, 5);
        var racers = new List<BallHolderController> { a, null, b, c };

        // Trace: b at level 3 leads, c and a share level 2 and c's score of 5 beats a's 1, and the
        // null entry sorts ahead of all.
        racers.Sort(new InGameUI.ComparePersonByGameScore());

        Assert.Equal(new[] { null, b, c, a }, racers);
    }
}
