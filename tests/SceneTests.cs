using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class SceneTests
{
    static void Tap(string path) => PointerInput.Tap(EngineLoop.Find(path));

    [Fact]
    public void ClassicRoundRunsThroughTheLayoutAndBackToTheTitle()
    {
        TestEngine.Fresh();
        GameScene.Build();
        EngineLoop.StartScene();
        EngineLoop.Run(3);
        Tap("UI/TitleUI/DayLogin/Panel/Get");
        Assert.Equal(10, PlayerPrefs.GetInt("Life"));

        Tap("UI/TitleUI/Classic");
        for (int i = 0; i < 1200 && !StateManager.Instance.NowStateIs(StateManager.Game); i++)
        {
            EngineLoop.Frame();
        }
        Assert.True(StateManager.Instance.NowStateIs(StateManager.Game));
        var player = EngineLoop.Find("GameRuleController/Player").transform;
        Assert.NotNull(player.GetChild(2).GetComponent<Model>());

        // A bigger rival runs into the player, which ends a Classic round.
        var rival = EngineLoop.Find("GameRuleController/Rival1").GetComponent<BallHolderController>();
        rival.Level = 3;
        rival.transform.position = player.position;
        EngineLoop.Run(2);
        Assert.Equal("失败", EngineLoop.Find("UI/ResultUI/ResultText").GetComponent<Text>().text);
        Assert.Equal(1, ScoreManager.Instance.PlayCount);

        // The kill camera follows the rival that ate the player.
        var camera = EngineLoop.Find("Main Camera").transform;
        var offset = camera.position - rival.transform.position;
        rival.transform.position += new Vector3(3, 0, 0);
        EngineLoop.Frame();
        Assert.Equal(offset, camera.position - rival.transform.position);

        Tap("UI/ResultUI/Back");
        EngineLoop.Run(0.1f);
        Assert.True(StateManager.Instance.NowStateIs(StateManager.Title));
        Assert.True(EngineLoop.Find("UI/TitleUI").activeSelf);
    }

    [Fact]
    public void EverySecondRoundTheLightingStepsOnWithTheDaySetting()
    {
        TestEngine.Fresh();
        GameScene.Build();
        EngineLoop.StartScene();
        EngineLoop.Run(1);
        Assert.Equal(new Color(0.6f, 0.6f, 0.65f), RenderSettings.ambientLight);
        RenderSettings.ambientLight = Color.black;
        StateManager.Instance.ShiftTo(StateManager.Back);
        EngineLoop.Run(0.1f);
        Assert.Equal(Color.black, RenderSettings.ambientLight);
        StateManager.Instance.ShiftTo(StateManager.Back);
        EngineLoop.Run(0.1f);
        Assert.Equal(new Color(0.6f, 0.6f, 0.65f), RenderSettings.ambientLight);
        Assert.True(EngineLoop.Find("GameRuleController/Misc").activeSelf);
    }
}
