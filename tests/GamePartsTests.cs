/*
 * Exercises the game's racers, props, swipe steering, AI rivals, vibration setting and off-screen
 * direction guide in scenes built by hand instead of from prefabs. Racer, Prop, Ui and Toggle
 * build the hierarchies the game components expect, and Inspector.Set fills their serialized
 * fields by name and hands back the component. Each test then starts the scene and advances time
 * with EngineLoop.Run or Frame, or sends screen touches with Touch, Drag and Lift. Objects are
 * placed 0.9 from a racer to touch it and 5 away to be apart, and haptic feedback is read from
 * console output captured by Stdout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using HyperCasual;
using HyperCasual.Vibration;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Sits in the same Engine collection as FrameworkTests, so xUnit never runs the two classes at the
/// same time.
/// </summary>
[Collection("Engine")]
public class GamePartsTests
{
    // A racer laid out as the game's prefabs are: the Model third, its body's renderers second,
    // the face with its nine face materials (8 the eating face) second among them.
    static BallHolderController Racer(string name, Vector3 position)
    {
        // Every racer is tagged Player whatever its name, and gravity is off so it is not pulled
        // down. The BoxCollider keeps the stub's default size of one, scaled by the transform.
        var go = new GameObject(name, typeof(Rigidbody), typeof(BoxCollider)) { tag = "Player" };
        go.transform.position = position;
        go.GetComponent<Rigidbody>().useGravity = false;
        var face = new GameObject("Face", typeof(MeshRenderer), typeof(ExampleSwapMaterials));
        face.GetComponent<ExampleSwapMaterials>().materials = new Material[9];
        Child(go, "Anchor");
        Child(go, "Ball");
        var body = Child(Child(go, "Model"), "Body");
        body.AddComponent<Animator>();
        Child(body, "Bones");
        var renderers = Child(body, "Renderers");
        Child(renderers, "BodyMesh");
        // The face is created first but parented last, after BodyMesh, which is what makes it the
        // second renderer.
        face.transform.SetParent(renderers.transform);
        if (name == "Player")
        {
            go.AddComponent<AudioSource>();
        }
        return go.AddComponent<BallHolderController>();
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static FoodProp Prop(int lvl, Vector3 position)
    {
        // Props are tagged Prop, and lvl is assigned after AddComponent; the tests compare it with
        // a racer's Level to decide what may be eaten.
        var go = new GameObject("Prop" + lvl, typeof(BoxCollider), typeof(MeshRenderer)) { tag = "Prop" };
        go.transform.position = position;
        var prop = go.AddComponent<FoodProp>();
        prop.lvl = lvl;
        return prop;
    }

    // The "UI" root with its IngameUI, which shows during a round.
    static void Ui(bool inRound)
    {
        // The UI root holds IngameUI, and inRound sets IngameUI active; the AI tests pass true,
        // while the steering and vibration tests pass false.
        Child(new GameObject("UI"), "IngameUI").SetActive(inRound);
    }

    /// <summary>
    /// Captures everything written to Console while run executes and returns it as text.
    /// </summary>
    static string Stdout(Action run)
    {
        var previous = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            run();
        }
        finally
        {
            // Restoring the previous writer in finally keeps Console redirected only for this
            // call, even when an assertion inside run throws.
            Console.SetOut(previous);
        }
        return output.ToString();
    }

    [Fact]
    public void SwipeSteersThePlayerAndStopsWhenLifted()
    {
        TestEngine.Fresh();
        new GameObject("StateManager", typeof(StateManager));
        Ui(false);
        var player = Racer("Player", Vector3.zero);
        player.gameObject.AddComponent<PlayerStateController>();
        var swipe = player.gameObject.AddComponent<SwipeController>();
        // The same SwipeController is set as input on both the player and the InputDirector, so
        // one swipe both moves the racer and turns the director.
        Inspector.Set(player, "input", swipe);
        var director = Inspector.Set(new GameObject("InputDirector").AddComponent<InputDirector>(), "input", swipe);
        EngineLoop.StartScene();
        EngineLoop.Run(0.1f);
        StateManager.Instance.ShiftTo(StateManager.Game);

        // Later drags are measured from this touch point. A 200 px drag to the right gives
        // Direction (1, 0, 0), and a 100 px drag up the screen gives (0, 0, 0.5), so screen y maps
        // to world z.
        EngineLoop.Touch(540, 960);
        EngineLoop.Frame();
        EngineLoop.Drag(740, 960);
        EngineLoop.Run(0.2f);
        Assert.Equal(Vector3.right, swipe.Direction);
        Assert.True(player.transform.position.x > 1);
        Assert.Equal(0, player.transform.position.z, 3);
        // The director is expected to face +x, the way the player is moving.
        Assert.Equal(1, director.transform.forward.x, 3);

        EngineLoop.Drag(540, 1060);
        EngineLoop.Run(0.2f);
        Assert.Equal(new Vector3(0, 0, 0.5f), swipe.Direction);
        Assert.True(player.transform.forward.z > 0.99f);

        // After the lift, a 0.05 s run lets the racer stop; the position recorded then must not
        // change over the next 0.2 s.
        EngineLoop.Lift();
        EngineLoop.Run(0.05f);
        var stopped = player.transform.position;
        EngineLoop.Run(0.2f);
        Assert.Equal(Vector3.zero, swipe.Direction);
        Assert.Equal(stopped, player.transform.position);
    }

    [Fact]
    public void PlayerEatsATouchedPropOfItsLevelOnceWithCarryOver()
    {
        TestEngine.Fresh();
        var player = Racer("Player", Vector3.zero);
        EngineLoop.StartScene();
        EngineLoop.Frame();
        player.Level = 2;
        player.GameScore = 9;
        // A level-3 prop 0.9 away on the other side also touches the player but must survive,
        // because its level is above the player's 2.
        var tooBig = Prop(3, new Vector3(0.9f, 0, 0));
        var prop = Prop(2, new Vector3(-0.9f, 0, 0));
        EngineLoop.Run(0.5f);

        // 9 + 2 passes ExpLevel[1] = 10: one level up, 1 carried over, the prop gone.
        Assert.Equal(3, player.Level);
        Assert.Equal(1, player.GameScore);
        Assert.True(prop == null);
        Assert.False(tooBig == null);
        Assert.Equal(1.3f, player.transform.localScale.x, 3);
    }

    [Fact]
    public void AiRivalWalksToAPropAndEatsIt()
    {
        TestEngine.Fresh();
        // IngameUI is active here, which is the in-round state used by both AI tests.
        Ui(true);
        var rival = Racer("Rival", Vector3.zero);
        rival.gameObject.AddComponent<AIInputWrapper>();
        var prop = Prop(1, new Vector3(2, 0, 0));
        // The prop is made a trigger and placed 2 units away, so the rival has to walk to it
        // within the 2 s run.
        prop.GetComponent<Collider>().isTrigger = true;
        EngineLoop.StartScene();
        EngineLoop.Frame();
        rival.GameScore = 2;
        EngineLoop.Run(2);

        Assert.True(prop == null);
        // Starting from score 2, eating the level-1 prop is expected to leave the rival at level 2
        // with nothing carried over.
        Assert.Equal(2, rival.Level);
        Assert.Equal(0, rival.GameScore);
        // An x beyond 0.5 shows that the rival moved toward the prop rather than eating it from
        // where it started.
        Assert.True(rival.transform.position.x > 0.5f);
    }

    [Fact]
    public void AiRivalTurnsFromAWall()
    {
        TestEngine.Fresh();
        Ui(true);
        // The stub's bounds give this wall centre (3, 1, 0) and size (1, 2, 8), so it spans x 2.5
        // to 3.5, y 0 to 2 and z -4 to 4.
        var wall = new GameObject("Wall", typeof(BoxCollider)) { tag = "Qiang" };
        wall.transform.position = new Vector3(3, 1, 0);
        wall.transform.localScale = new Vector3(1, 2, 8);
        var rival = Racer("Rival", Vector3.zero);
        rival.gameObject.AddComponent<AIInputWrapper>();
        EngineLoop.StartScene();
        EngineLoop.Run(3);

        // After 3 s the rival must be beyond x = -2, on the side away from the wall.
        Assert.True(rival.transform.position.x < -2);
    }

    [Fact]
    public void RacersEatOnlyStrictlyLowerLevels()
    {
        TestEngine.Fresh();
        var player = Racer("Player", Vector3.zero);
        var rival = Racer("Rival", new Vector3(5, 0, 0));
        EngineLoop.StartScene();
        EngineLoop.Frame();
        player.Level = 2;
        player.GameScore = 9;
        rival.Level = 2;
        rival.GameScore = 5;
        rival.transform.position = new Vector3(0.9f, 0, 0);
        EngineLoop.Run(0.1f);
        // Two racers of equal level (2 and 2) overlapping for 0.1 s change nothing on either side.
        Assert.Equal((2, 9), (player.Level, player.GameScore));
        Assert.Equal((2, 5), (rival.Level, rival.GameScore));

        // The rival is moved apart and a frame is run before its level drops, so the next overlap
        // begins after a separation.
        rival.transform.position = new Vector3(5, 0, 0);
        EngineLoop.Run(0.1f);
        rival.Level = 1;
        rival.transform.position = new Vector3(0.9f, 0, 0);
        EngineLoop.Run(0.1f);
        // 9 + twice the victim's level passes 10: level 3 with 1 left; the victim starts over.
        Assert.Equal((3, 1), (player.Level, player.GameScore));
        Assert.Equal((1, 0), (rival.Level, rival.GameScore));
        // The victim is marked dead, and the eater's kill count rises to 1.
        Assert.True(rival.isDead);
        Assert.Equal(1, player.KillCountSum);
    }

    /// <summary>
    /// Builds an EffectButtonToggle with On and Off children as its onContents and offContents; the
    /// tests read which child is active to see the state it shows.
    /// </summary>
    static EffectButtonToggle Toggle(string name)
    {
        var go = new GameObject(name);
        var toggle = go.AddComponent<EffectButtonToggle>();
        Inspector.Set(toggle, "onContents", Child(go, "On"));
        return Inspector.Set(toggle, "offContents", Child(go, "Off"));
    }

    [Fact]
    public void BeingEatenVibratesOnlyWhileTheSettingIsOn()
    {
        TestEngine.Fresh();
        Ui(false);
        var player = Racer("Player", Vector3.zero);
        player.gameObject.AddComponent<PlayerStateController>();
        var rival = Racer("Rival", new Vector3(5, 0, 0));
        rival.gameObject.AddComponent<AIInputWrapper>();
        EffectButtonToggle on = Toggle("VibrationOn"), off = Toggle("VibrationOff");
        // The list order fixes each toggle's place, so tapping off, the second toggle, is expected
        // to set the setting's Value to 1.
        var tabs = Inspector.Set(new GameObject("Tabs").AddComponent<ButtonTabController>(), "buttons", new List<EffectButtonToggle> { on, off });
        EngineLoop.StartScene();
        EngineLoop.Frame();
        // Init binds the tabs to the VibrationManager setting, and it is called only after the
        // first frame.
        tabs.Init(SettingsObject<VibrationManager>.Instance.Setting);
        rival.Level = 2;
        // One bump moves the level-2 rival onto the player for 0.1 s and away again, and returns
        // whatever was printed meanwhile.
        Func<string> bump = () => Stdout(() =>
        {
            rival.transform.position = new Vector3(0.9f, 0, 0);
            EngineLoop.Run(0.1f);
            rival.transform.position = new Vector3(5, 0, 0);
            EngineLoop.Run(0.1f);
        });

        // The setting starts on: the first toggle shows its On contents, and being eaten prints a
        // NotificationFailure haptic.
        Assert.True(on.transform.Find("On").gameObject.activeSelf);
        Assert.Contains("[haptics] NotificationFailure", bump());
        Assert.True(player.isDead);

        PointerInput.Tap(off.gameObject);
        Assert.Equal(1, SettingsObject<VibrationManager>.Instance.Setting.Value);
        Assert.True(off.transform.Find("On").gameObject.activeSelf);
        Assert.True(on.transform.Find("Off").gameObject.activeSelf);
        // With vibration off, the same bump prints nothing tagged [haptics].
        Assert.DoesNotContain("[haptics]", bump());

        PointerInput.Tap(on.gameObject);
        // Tapping the first toggle turns vibration back on, and the next bump prints the haptic
        // again.
        Assert.Contains("[haptics] NotificationFailure", bump());
    }

    [Fact]
    public void DirectionGuideShowsAtTheEdgeOnlyForARivalOffScreen()
    {
        TestEngine.Fresh();
        var camera = new GameObject("Camera").AddComponent<Camera>();
        // The camera sits 10 up and 10 back, looking at the origin, so a rival at the origin is on
        // screen and one at (100, 0, 0) is far beyond the right edge.
        camera.transform.position = new Vector3(0, 10, -10);
        camera.transform.LookAt(Vector3.zero);
        var rival = Racer("Rival", Vector3.zero);
        var guide = new GameObject("Guide", typeof(UnityEngine.UI.Image)).AddComponent<DirectionGuide>();
        guide.camera = camera;
        EngineLoop.StartScene();
        guide.Init(rival, new Color(1, 0, 0));

        // UpdatePosition is called directly rather than through frames, and it must hide the guide
        // while the rival is on screen.
        guide.UpdatePosition();
        Assert.False(guide.gameObject.activeSelf);

        rival.transform.position = new Vector3(100, 0, 0);
        guide.UpdatePosition();
        Assert.True(guide.gameObject.activeSelf);
        // The guide is expected 60 px in from the right screen edge in x, and tinted with the
        // colour given to Init.
        Assert.Equal(Screen.width - 60, guide.transform.position.x, 1);
        Assert.Equal(new Color(1, 0, 0), guide.GetComponent<UnityEngine.UI.Image>().color);
    }
}
