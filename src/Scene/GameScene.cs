/*
 * Builds the game scene in code: managers, the rule controller with the arena and six racers,
 * pooled prefabs, lighting, camera, input, the rescue arm and every UI screen. Small helpers
 * create named objects, UI elements, images, labels and buttons, while Set and Data write private
 * serialized fields by name through Inspector.Set. Build's order is also its wiring order: the
 * player and camera exist before the objects that point at them, and the skin shop is built before
 * the title.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using HyperCasual;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's scene in its plainest form, built before EngineLoop.StartScene(): every object the
/// scripts look up by name or child index, their serialized fields as the Inspector holds them, and
/// the buttons wired to their handlers as the editor would. Art is placeholders with names only.
/// </summary>
public static partial class GameScene
{
    /// <summary>
    /// The player plus five rivals; the rival loop runs from 1 to PlayerNum - 1.
    /// </summary>
    const int PlayerNum = 6;

    public static void Build()
    {
        var managers = Make("GameManager");
        managers.AddComponent<StateManager>();
        managers.AddComponent<ScoreManager>();
        managers.AddComponent<SettingManager>();
        managers.AddComponent<SnowballAchievement>();
        managers.AddComponent<MainThreadActionContainer>();
        // One rank icon per entry of ScoreManager.totalRequireExp, named Rank0 upward.
        var rankIcons = new Sprite[ScoreManager.totalRequireExp.Length];
        for (int i = 0; i < rankIcons.Length; i++)
        {
            rankIcons[i] = Spr("Rank" + i);
        }
        Set(managers.AddComponent<RankIcons>(), "rankIcons", rankIcons);

        var rules = Make("GameRuleController").AddComponent<GameRuleController>();
        var misc = Arena(rules);
        var player = Player(rules.transform);
        var rivals = new List<BallHolderController>();
        for (int i = 1; i < PlayerNum; i++)
        {
            var rival = Racer("Rival" + i, rules.transform);
            Set(rival, "input", rival.gameObject.AddComponent<AIInputWrapper>());
            // Racer has already made the hold-position and shadow children, so the model lands as
            // child 2. The rivals wear Top7, Top14, Top21, Top28 and Top35.
            Prefabs.Character("Top" + i * 7, rival.transform);
            rival.gameObject.SetActive(false);
            rivals.Add(rival);
        }
        rules.PlayerNum = PlayerNum;
        Set(rules, "player", player);
        Set(rules, "rivals", rivals);

        var pool = Make("PoolManager").AddComponent<PoolManager>();
        // The pooled originals are parented under Prefabs.Shelf, not under the pool.
        Set(pool, "snowballPrefab", Make("SnowBall", Prefabs.Shelf).AddComponent<SnowBall>());
        Set(pool, "snowballCrashEffectPrefab", Make("CrashEffect", Prefabs.Shelf).AddComponent<ParticleForPool>());
        Set(pool, "blowEffectPrefab", Make("BlowEffect", Prefabs.Shelf).AddComponent<ParticleForPool>());
        Set(pool, "wheelTrailPrefab", Make("WheelTrail", Prefabs.Shelf).AddComponent<TrailForPool>());

        var lighting = Make("LightingController").AddComponent<LightingController>();
        Set(lighting, "LPWater", Prefabs.Mat("LPWater"));
        // Data fills the private Day settings object from name and value pairs: here the Misc
        // object returned by Arena and four colors.
        Data(lighting, "Day", "MiscObjecs", misc, "SunColor", new Color(1f, 0.95f, 0.8f), "SeaColor", new Color(0.2f, 0.5f, 0.8f),
            "Ambient", new Color(0.6f, 0.6f, 0.65f), "WheelTrailColor", Color.white);

        var cameraObject = Make("Main Camera");
        var camera = cameraObject.AddComponent<Camera>();
        var rig = cameraObject.AddComponent<CameraRig>();
        Set(rig, "Target", player.transform);
        Set(rig, "ratioBySize", 0.5f);
        var cameraState = cameraObject.AddComponent<CameraState>();
        Set(cameraState, "Player", player);
        Set(cameraState, "camera", camera);
        Set(cameraState, "cameraRig", rig);
        // The title and game views share position and rotation; only the field of view widens,
        // from 40 to 60.
        Data(cameraState, "InTitleSetting", "position", new Vector3(0, 8, -8), "rotation", new Vector3(45, 0, 0), "FieldOfView", 40f);
        Data(cameraState, "InGameSetting", "position", new Vector3(0, 8, -8), "rotation", new Vector3(45, 0, 0), "FieldOfView", 60f);

        var director = Make("InputDirector").AddComponent<InputDirector>();
        Set(director, "target", player.transform);
        // The director reads the same SwipeController that the player's input field holds.
        Set(director, "input", player.GetComponent<SwipeController>());

        var arm = Make("RescueArm").AddComponent<RescueArm>();
        var grip = player.GetComponent<PositionConstraint>();
        // The player's PositionConstraint follows the arm with full weight, held two units below
        // it.
        grip.AddSource(new ConstraintSource { sourceTransform = arm.transform, weight = 1 });
        grip.translationOffset = new Vector3(0, -2, 0);
        Set(arm, "playerConstraint", grip);
        Set(arm, "arm1", Make("Arm1", arm.transform).transform);
        Set(arm, "arm2", Make("Arm2", arm.transform).transform);

        Make("Music").AddComponent<AudioSource>();
        var island = Make("IslandInTitle");
        Make("ModelViewer", island.transform);
        var skinCamera = SkinCamera();

        var ui = Ui("UI", null);
        var click = ui.AddComponent<ClickObject>();
        // The shop subscribes to the title's start first, so the title reads its fresh new-skin flag.
        SkinShop(ui.transform, player.gameObject, skinCamera);
        Title(ui.transform, click, player, island, skinCamera);
        RankGauge(Ui("AllShowUI", ui.transform).transform);
        InGame(ui.transform, player, camera);
        var countDown = Ui("CountDownUI", ui.transform).AddComponent<CountDownUI>();
        Set(countDown, "countText", Label("Count", countDown.transform));
        Matching(ui.transform, player);
        var result = Ui("ResultUI", ui.transform).AddComponent<ResultUI>();
        Set(result, "resultText", Label("ResultText", result.transform));
        Btn("Back", result.transform, result.OnClickBack);
        Label("Text", Ui("SuccessUI", ui.transform).AddComponent<SuccessUI>().transform, "胜利!");
        Setting(ui.transform);
        var popup = Ui("ActivePopup", ui.transform).AddComponent<ActivePopup>();
        var panel = Ui("Panel", popup.transform, false);
        Set(popup, "panel", panel);
        Set(popup, "achievementName", Label("Name", panel.transform));
        Btn("Close", panel.transform, popup.OnClickClose);
    }

    /// <summary>
    /// The field (ground on layer FieldCollider, walls at its edge; the props are a prefab that each
    /// round puts on it) and the Day misc objects: GameRuleController's two fixed children.
    /// </summary>
    static GameObject Arena(GameRuleController rules)
    {
        var field = Make("Field", rules.transform).transform;
        var ground = Make("Ground", field);
        ground.layer = LayerMask.NameToLayer("FieldCollider");
        var box = ground.AddComponent<BoxCollider>();
        // The ground is 44 wide and deep with its center 0.5 below the origin, so its top face
        // lies at y = 0.
        box.size = new Vector3(44, 1, 44);
        box.center = new Vector3(0, -0.5f, 0);

        var props = Make("Props", Prefabs.Shelf).transform;
        Set(rules, "propsPrefab", props.gameObject);
        // Index 0 is never read, because lvl is at least 1.
        var snow = new[] { null, Prefabs.Mat("Prop1"), Prefabs.Mat("Prop2"), Prefabs.Mat("Prop3") };
        // A 9 by 9 grid from -16 to 16 in steps of 4, minus the center, gives 80 props.
        for (int x = -16; x <= 16; x += 4)
        {
            for (int z = -16; z <= 16; z += 4)
            {
                if (x == 0 && z == 0)
                {
                    continue;
                }
                // Ring distance decides the level. Distance 4 gives 4/4-1 = 0, raised to 1; 8
                // gives 1; 12 gives 2; 16 gives 3.
                int lvl = Math.Max(1, Math.Max(Math.Abs(x), Math.Abs(z)) / 4 - 1);
                // Sizes run 0.4, 0.5 and 0.6, and a height of half the size puts each prop's base
                // on the ground.
                float size = 0.3f + 0.1f * lvl;
                var prop = Block("Prop", props, "Prop", new Vector3(x, size / 2, z), Vector3.one * size, snow[lvl]);
                // Props are triggers, so racers pass through them.
                prop.GetComponent<BoxCollider>().isTrigger = true;
                prop.AddComponent<FoodProp>().lvl = lvl;
            }
        }
        var ice = Prefabs.Mat("Wall");
        // The walls along z reach over the corners, so nothing slips out between two walls.
        for (int k = -2; k <= 2; k++)
        {
            foreach (var side in new[] { -20, 20 })
            {
                // The 9-wide walls at z = ±20 span x from -20.5 to 20.5 and overlap their
                // neighbors by 1. The 8-long walls at x = ±20 meet end to end from -20 to 20.
                Block("Wall", field, "Qiang", new Vector3(k * 8, 1, side), new Vector3(9, 2, 1), ice).AddComponent<ShowMesh>();
                Block("Wall", field, "Qiang", new Vector3(side, 1, k * 8), new Vector3(1, 2, 8), ice).AddComponent<ShowMesh>();
            }
        }
        // Made after Field, so Field is child 0 and Misc child 1 of the rules object; the racers
        // are added later.
        return Make("Misc", rules.transform);
    }

    static GameObject Block(string name, Transform parent, string tag, Vector3 position, Vector3 scale, Material material)
    {
        var go = Make(name, parent);
        go.tag = tag;
        go.transform.position = position;
        go.transform.localScale = scale;
        go.AddComponent<MeshRenderer>().sharedMaterial = material;
        go.AddComponent<BoxCollider>();
        return go;
    }

    /// <summary>A racer: children 0 and 1 placeholders, its Model as child 2.</summary>
    static BallHolderController Racer(string name, Transform parent)
    {
        var go = Make(name, parent);
        go.tag = "Player";
        go.AddComponent<Rigidbody>();
        var body = go.AddComponent<BoxCollider>();
        // The collider is a 0.4 by 0.4 column spanning y from 0 to 1, standing on the racer's
        // origin.
        body.center = new Vector3(0, 0.5f, 0);
        body.size = new Vector3(0.4f, 1, 0.4f);
        var racer = go.AddComponent<BallHolderController>();
        Set(racer, "snowBallHoldPos", Make("SnowBallHoldPos", go.transform));
        Make("Shadow", go.transform);
        return racer;
    }

    /// <summary>The player; SkinManager puts the worn Model on it as child 2 at launch.</summary>
    static BallHolderController Player(Transform parent)
    {
        var player = Racer("Player", parent);
        Set(player, "input", player.gameObject.AddComponent<SwipeController>());
        player.gameObject.AddComponent<PlayerStateController>();
        player.gameObject.AddComponent<AudioSource>();
        // The constraint gets its source later, when Build attaches the rescue arm.
        player.gameObject.AddComponent<PositionConstraint>();
        return player;
    }

    static GameObject Make(string name, Transform parent = null) => Prefabs.Make(name, parent);

    static GameObject Ui(string name, Transform parent, bool active = true)
    {
        var go = Make(name, parent);
        go.AddComponent<RectTransform>();
        go.SetActive(active);
        return go;
    }

    static Image Img(string name, Transform parent, bool active = true)
    {
        var image = Ui(name, parent, active).AddComponent<Image>();
        image.sprite = Spr(name);
        return image;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Ui(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        var button = Img(name, parent).gameObject.AddComponent<Button>();
        // A null handler leaves the button with no listener.
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    static Sprite Spr(string name) => new Sprite { name = name };

    static Sprite[] Sprites(params string[] names) => Array.ConvertAll(names, Spr);

    static void Set(object target, string field, object value) => Inspector.Set(target, field, value);

    /// <summary>A serialized settings class field (private nested types included) with its values.</summary>
    static void Data(object target, string field, params object[] values)
    {
        // The field must be a non-public instance field of the target. Its declared type is what
        // gets created, and a non-public constructor is allowed.
        var type = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).FieldType;
        var data = Activator.CreateInstance(type, true);
        // Values alternate name and value, so ("position", v, "FieldOfView", 40f) sets two public
        // fields of the new object.
        for (int i = 0; i < values.Length; i += 2)
        {
            type.GetField((string)values[i]).SetValue(data, values[i + 1]);
        }
        Set(target, field, data);
    }
}
