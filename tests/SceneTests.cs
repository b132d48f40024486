/*
 * Builds the whole game scene and plays it with EngineLoop frames and pointer taps from the title
 * onward. It checks whole rounds end to end: eating, placing, the kill camera, pooling, refilling
 * the field, the lineup and countdown, the clock, the ranking board and the lighting. Objects are
 * found by their scene paths, so the tests rely on the hierarchy names that GameScene.Build
 * creates. Round and UntilState do the shared setup and waiting, and a wait that never reaches its
 * state fails the test instead of running on.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class SceneTests
{
    static void Tap(string path) => PointerInput.Tap(EngineLoop.Find(path));

    /// <summary>
    /// Racers are children of GameRuleController, named Player and Rival1 to Rival5.
    /// </summary>
    static BallHolderController Racer(string name) => EngineLoop.Find("GameRuleController/" + name).GetComponent<BallHolderController>();

    /// <summary>
    /// Counts the props still on the field, which are the children of the spawned props container.
    /// </summary>
    static int Props => EngineLoop.Find("GameRuleController/Field/Props(Clone)").transform.childCount;

    static void UntilState(StateManager.State state)
    {
        // Waits at most 1200 frames; after that, the assert fails the test if the state never
        // came.
        for (int i = 0; i < 1200 && !StateManager.Instance.NowStateIs(state); i++)
        {
            EngineLoop.Frame();
        }
        Assert.True(StateManager.Instance.NowStateIs(state));
    }

    // A new install's game scene, a mode tapped on the title, and the round begun.
    static BallHolderController Round(string mode)
    {
        TestEngine.Fresh();
        GameScene.Build();
        EngineLoop.StartScene();
        EngineLoop.Run(3);
        Tap("UI/TitleUI/" + mode);
        UntilState(StateManager.Game);
        return Racer("Player");
    }

    [Fact]
    public void ClassicRoundRunsThroughTheLayoutAndBackToTheTitle()
    {
        TestEngine.Fresh();
        GameScene.Build();
        EngineLoop.StartScene();
        EngineLoop.Run(3);
        // Claiming the daily reward first gives 10 coins and takes the login panel off the title.
        Tap("UI/TitleUI/DayLogin/Panel/Get");
        Assert.Equal(10, PlayerPrefs.GetInt("Life"));

        Tap("UI/TitleUI/Classic");
        UntilState(StateManager.Game);
        var player = EngineLoop.Find("GameRuleController/Player").transform;
        // The model is child 2 of the racer, after its two fixed children.
        Assert.NotNull(player.GetChild(2).GetComponent<Model>());

        // The player eats a prop and grows to level 3; then a bigger rival runs into it, which ends
        // a Classic round in last place with the exp of the level it reached.
        var prop = EngineLoop.Find("GameRuleController/Field/Props(Clone)").transform.GetChild(0);
        prop.GetComponent<FoodProp>().lvl = 1;
        player.position = prop.position;
        EngineLoop.Run(0.5f);
        // Unity's overloaded equality reports a destroyed object as null, so this checks the prop
        // was eaten and removed.
        Assert.True(prop == null);
        player.GetComponent<BallHolderController>().Level = 3;
        EngineLoop.Run(0.1f);
        // Every other racer drops to level 1 and score 0, so the last place below comes from being
        // eaten and not from the standings.
        foreach (var other in GameRuleController.Instance.ActiveEnemies)
        {
            other.Level = 1;
            other.GameScore = 0;
        }
        var rival = Racer("Rival1");
        rival.Level = 4;
        rival.transform.position = player.position;
        EngineLoop.Run(2);
        Assert.Equal("失败", EngineLoop.Find("UI/ResultUI/ResultText").GetComponent<Text>().text);
        // One play is counted with 30 exp, and place 6 is last of the six racers.
        Assert.Equal((1, 30, 6), (ScoreManager.Instance.PlayCount, ScoreManager.Instance.Exp, ScoreManager.Instance.playerOrder));

        // The kill camera follows the rival that ate the player.
        var camera = EngineLoop.Find("Main Camera").transform;
        // Moving the rival 3 units and finding the same offset shows the camera tracks it from
        // frame to frame.
        var offset = camera.position - rival.transform.position;
        rival.transform.position += new Vector3(3, 0, 0);
        EngineLoop.Frame();
        Assert.Equal(offset, camera.position - rival.transform.position);

        Tap("UI/ResultUI/Back");
        EngineLoop.Run(0.1f);
        Assert.True(StateManager.Instance.NowStateIs(StateManager.Title));
        Assert.True(EngineLoop.Find("UI/TitleUI").activeSelf);
        // Every wheel trail is back in the pool, each once.
        int pooled = 0;
        // Counts the inactive trail objects under PoolManager. Matching the pool's count means
        // every trail came back and none is queued twice.
        foreach (Transform item in EngineLoop.Find("PoolManager").transform)
        {
            pooled += !item.gameObject.activeSelf && item.GetComponent<TrailForPool>() != null ? 1 : 0;
        }
        Assert.Equal(pooled, PoolManager.Instance.wheelTrailPool.Count);

        // The next round starts on the full field again.
        Tap("UI/TitleUI/Classic");
        // One frame into the countdown, the field has been refilled to all 80 props.
        UntilState(StateManager.CountDown);
        EngineLoop.Frame();
        Assert.Equal(80, Props);

        // The player eats the rival that ate it last round, and the camera stays on the player.
        UntilState(StateManager.Game);
        // The levels are reversed, so the player now eats the rival that won last round.
        player.GetComponent<BallHolderController>().Level = 5;
        rival.Level = 1;
        rival.transform.position = player.position;
        EngineLoop.Run(1);
        Assert.False(rival.gameObject.activeSelf);
        // The same offset after moving the player shows that the kill camera has let go of last
        // round's rival.
        offset = camera.position - player.position;
        player.position += new Vector3(3, 0, 0);
        EngineLoop.Frame();
        Assert.Equal(offset, camera.position - player.position);
    }

    [Fact]
    public void ALineupWithMoreSlotsThanRacersStillLeadsToTheCountdown()
    {
        TestEngine.Fresh();
        GameScene.Build();
        // PlayerNum is raised to 7 before startup, which gives more slots than the six racers in
        // the scene.
        EngineLoop.Find("GameRuleController").GetComponent<GameRuleController>().PlayerNum = 7;
        EngineLoop.StartScene();
        EngineLoop.Run(3);
        Tap("UI/TitleUI/Classic");
        UntilState(StateManager.CountDown);
    }

    [Fact]
    public void ASecondInfiniteRoundStartsWithAFullClock()
    {
        Round("Infinite");
        // Cutting the clock to 0.5 s ends the first round quickly.
        InGameUI.Instance.timeCutDown = 0.5f;
        UntilState(StateManager.Result);
        Tap("UI/ResultUI/Back");
        EngineLoop.Run(0.1f);
        Tap("UI/TitleUI/Infinite");
        UntilState(StateManager.Game);
        EngineLoop.Run(1);
        Assert.True(StateManager.Instance.NowStateIs(StateManager.Game));
        // A clock carried over from the spent round would have ended this one within the second,
        // so the range shows it was refilled.
        Assert.InRange(InGameUI.Instance.timeCutDown, 110f, 120f);
    }

    [Fact]
    public void ThePlayerEatingEveryRivalWinsAClassicRoundAndTheHudCountsTheKills()
    {
        var player = Round("Classic");
        player.Level = 3;
        var kills = EngineLoop.Find("UI/IngameUI/KillCount").GetComponent<Text>();
        // The counter starts at 0 and rises by 2 per rival eaten, reaching 10 after the fifth.
        Assert.Equal("积分:0", kills.text);
        for (int i = 1; i <= 5; i++)
        {
            var rival = Racer("Rival" + i);
            rival.Level = 1;
            rival.transform.position = player.transform.position;
            EngineLoop.Run(0.1f);
            Assert.False(rival.gameObject.activeSelf);
            // Name tags are shown for the player and the rivals still in play only.
            int tags = 0;
            // Counts the active NameAnchor children under IngameUI: one for the player plus one
            // for each rival still active.
            foreach (Transform tag in EngineLoop.Find("UI/IngameUI").transform)
            {
                tags += tag.gameObject.activeSelf && tag.GetComponent<NameAnchor>() != null ? 1 : 0;
            }
            Assert.Equal(1 + GameRuleController.Instance.ActiveEnemies.FindAll(r => r.gameObject.activeSelf).Count, tags);
            Assert.Equal("积分:" + 2 * i, kills.text);
        }
        // With every rival gone the success panel shows, and 3.5 s later the result reads won,
        // with first place, 30 exp and one play.
        Assert.True(EngineLoop.Find("UI/SuccessUI").activeSelf);

        EngineLoop.Run(3.5f);
        Assert.Equal("胜利", EngineLoop.Find("UI/ResultUI/ResultText").GetComponent<Text>().text);
        Assert.Equal((1, 30, 1), (ScoreManager.Instance.playerOrder, ScoreManager.Instance.Exp, ScoreManager.Instance.PlayCount));
    }

    [Fact]
    public void RivalsRestInTheLineupAndTheCountdownAndMoveOnceTheRoundBegins()
    {
        TestEngine.Fresh();
        GameScene.Build();
        EngineLoop.StartScene();
        EngineLoop.Run(3);
        Tap("UI/TitleUI/Classic");
        // The rival is taken right after the tap, while the lineup is open.
        var rival = GameRuleController.Instance.ActiveEnemies[0].transform;
        var seat = rival.localPosition;
        for (int i = 0; i < 600 && !StateManager.Instance.NowStateIs(StateManager.CountDown); i++)
        {
            // The position is read before each frame, so when the loop stops on CountDown the seat
            // holds the last position seen in the lineup.
            seat = rival.localPosition;
            EngineLoop.Frame();
        }
        Assert.Equal(new Vector3(0, 60, -50), seat);

        EngineLoop.Frame();
        // One frame into the countdown gives the starting spot. Two seconds later the rival has
        // not moved, and one second into Game it has.
        var start = rival.position;
        EngineLoop.Run(2);
        Assert.Equal(start, rival.position);
        UntilState(StateManager.Game);
        EngineLoop.Run(1);
        Assert.NotEqual(start, rival.position);
    }

    [Fact]
    public void WithThePlayerStandingStillTheRivalsEatTheFieldAndGrow()
    {
        Round("Infinite");
        // A minute passes with the player idle. Either fewer than 60 props remain or some rival is
        // past level 2, and the message reports the props left.
        EngineLoop.Run(60);
        Assert.True(Props < 60 || GameRuleController.Instance.ActiveEnemies.Exists(r => r.Level > 2), Props + " props left");
    }

    [Fact]
    public void InfiniteRankingShowsThePlayersOwnPlaceBelowTheTopThree()
    {
        var player = Round("Infinite");
        for (int i = 1; i <= 5; i++)
        {
            // Rivals take levels 2 to 6, so the player, left at its starting level, is sixth.
            // Row4, the row below the top three, shows the player's own place and name.
            Racer("Rival" + i).Level = 1 + i;
        }
        EngineLoop.Run(0.1f);
        var row = EngineLoop.Find("UI/IngameUI/RankBoard/Frame/ShowRank/Row4").transform;
        Assert.Equal("第6", row.Find("PaiMing").GetComponent<Text>().text);
        Assert.Equal(player.PlayerName, row.Find("Name").GetComponent<Text>().text);
    }

    [Fact]
    public void EverySecondRoundTheLightingStepsOnWithTheDaySetting()
    {
        TestEngine.Fresh();
        GameScene.Build();
        EngineLoop.StartScene();
        EngineLoop.Run(1);
        // The lighting applied at startup is overwritten with black, to see when the lighting is
        // applied again.
        Assert.Equal(new Color(0.6f, 0.6f, 0.65f), RenderSettings.ambientLight);
        RenderSettings.ambientLight = Color.black;
        // The first Back leaves the black in place. The second applies the day setting, which here
        // is the startup colour, and turns Misc on.
        StateManager.Instance.ShiftTo(StateManager.Back);
        EngineLoop.Run(0.1f);
        Assert.Equal(Color.black, RenderSettings.ambientLight);
        StateManager.Instance.ShiftTo(StateManager.Back);
        EngineLoop.Run(0.1f);
        Assert.Equal(new Color(0.6f, 0.6f, 0.65f), RenderSettings.ambientLight);
        Assert.True(EngineLoop.Find("GameRuleController/Misc").activeSelf);
    }
}
