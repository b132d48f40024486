using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The host's part of the engine: builds the scene named on the command line, runs the engine loop and
// takes typed commands (one a line, `#` starts a comment) as a player's taps and swipes.
static class Program
{
    // Each scene, and the types whose load-time methods its app holds (none named: all of them). The
    // framework's example is an app of its own: the game's load-time methods are not in it.
    static readonly Dictionary<string, (Action build, Type[] app)> Scenes = new Dictionary<string, (Action, Type[])>
    {
        ["game"] = (GameScene.Build, Type.EmptyTypes),
        ["widgets"] = (WidgetsScene.Build, new[] { typeof(HyperCasual.User.UserDataManager) }),
    };

    static int Main(string[] args)
    {
        if (args.Length != 1 || !Scenes.TryGetValue(args[0], out var scene))
        {
            Console.Error.WriteLine("usage: Host SCENE  (scenes: " + string.Join(", ", Scenes.Keys) + ")");
            return 2;
        }
        scene.build();
        EngineLoop.StartScene(scene.app);
        EngineLoop.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Split('#')[0].Trim();
            if (line.Length == 0) continue;
            try
            {
                Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
        return 0;
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "wait": EngineLoop.Run(Number(words[1])); return;
            case "show": Show(words.Length > 1 ? Object(words[1]) : null); return;
            case "touch": EngineLoop.Touch(Number(words[1]), Number(words[2])); break;
            case "drag": EngineLoop.Drag(Number(words[1]), Number(words[2])); break;
            case "lift": EngineLoop.Lift(); break;
            case "tap": PointerInput.Tap(Object(words[1])); break;
            case "press": PointerInput.Press(Object(words[1])); break;
            case "enter": PointerInput.Enter(Object(words[1])); break;
            case "release": PointerInput.Release(Object(words[1])); break;
            case "type":
                var field = Object(words[1]).GetComponent<InputField>();
                field.text = string.Join(" ", words.Skip(2));
                field.onEndEdit.Invoke(field.text);
                break;
            case "slide": Object(words[1]).GetComponent<Slider>().value = Number(words[2]); break;
            case "menu": Menu(EngineLoop.Find(words[1])?.GetComponents<Component>() ?? Settings(words[1]), string.Join(" ", words.Skip(2))); break;
            default: throw new ArgumentException("unknown command: " + words[0]);
        }
        EngineLoop.Frame();
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static GameObject Object(string path) => EngineLoop.Find(path) ?? throw new ArgumentException("no object at " + path);

    // A settings asset (a SettingsObject) named by its type; in the editor it carries its own context menu.
    static object[] Settings(string name)
    {
        var type = typeof(HyperCasual.SettingsObject<>).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && t.BaseType is { IsGenericType: true } b
            && b.GetGenericTypeDefinition() == typeof(HyperCasual.SettingsObject<>)) ?? throw new ArgumentException("no object or settings asset " + name);
        return new[] { type.BaseType.GetProperty("Instance").GetValue(null) };
    }

    // The editor's context-menu item: a method of a component on the object or of the settings asset, by [ContextMenu] name or method name.
    static void Menu(object[] targets, string item)
    {
        foreach (var component in targets)
        {
            foreach (var method in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var menu = method.GetCustomAttribute<ContextMenu>();
                if (menu != null && (menu.menuItem == item || method.Name == item))
                {
                    method.Invoke(component, null);
                    return;
                }
            }
        }
        throw new ArgumentException("no menu item " + item);
    }

    // What a screen would show: the active objects with their texts, sprites, buttons, sound volume and racers.
    static void Show(GameObject root)
    {
        var roots = root != null ? new[] { root } : EngineLoop.Roots.ToArray();
        foreach (var go in roots)
        {
            var parent = go.transform.parent;
            Print(go.transform, parent == null ? "" : Path(parent) + "/");
        }
    }

    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    static void Print(Transform t, string prefix)
    {
        if (!t.gameObject.activeInHierarchy) return;
        var path = prefix + t.name;
        var parts = new List<string>();
        var text = t.GetComponent<Text>();
        if (text != null) parts.Add("text=\"" + text.text?.Replace("\n", "\\n") + "\"");
        var image = t.GetComponent<Image>();
        if (image != null && image.sprite != null) parts.Add("sprite=" + image.sprite.name);
        var button = t.GetComponent<Button>();
        if (button != null) parts.Add(button.interactable ? "button" : "button(disabled)");
        var slider = t.GetComponent<Slider>();
        if (slider != null) parts.Add("slider=" + slider.value.ToString(CultureInfo.InvariantCulture));
        var field = t.GetComponent<InputField>();
        if (field != null) parts.Add("input=\"" + field.text + "\"");
        var audio = t.GetComponent<AudioSource>();
        if (audio != null) parts.Add("volume=" + audio.volume.ToString(CultureInfo.InvariantCulture));
        var racer = t.GetComponent<BallHolderController>();
        if (racer != null)
            parts.Add($"racer name=\"{racer.PlayerName}\" level={racer.Level} score={racer.GameScore} position={t.position}");
        Console.WriteLine(parts.Count == 0 ? path : path + "  " + string.Join("  ", parts));
        // A racer is shown as one line, not as the bones of its model.
        if (racer != null) return;
        foreach (Transform child in t)
        {
            Print(child, path + "/");
        }
    }
}
