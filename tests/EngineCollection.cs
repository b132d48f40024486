using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine stand-in is one global world, so every test class shares this collection.
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection { }

public static class TestEngine
{
    static readonly string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
    static int installs;

    static TestEngine()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(dir, "data"));
    }

    // A first launch on a new install: no saved data, PlayerPrefs in a new file.
    public static void Fresh()
    {
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
        Directory.CreateDirectory(Path.Combine(dir, "data"));
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(dir, "prefs" + ++installs + ".json"));
        Relaunch();
    }

    // The next launch: no objects, and the game's statics started over as after Unity's domain
    // reload on entering Play Mode; saved data stays.
    public static void Relaunch()
    {
        EngineLoop.Reset();
        foreach (var type in typeof(BallHolderController).Assembly.GetTypes())
        {
            if (type.Name.StartsWith("<") || type.ContainsGenericParameters) continue;
            Rerun(type);
            if (type.BaseType is { IsGenericType: true } b && b.Assembly == type.Assembly) Rerun(b);
        }
    }

    // TypeInitializer.Invoke does nothing once a type is initialised, so its .cctor is called from IL.
    static void Rerun(Type type)
    {
        foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
        }
        if (type.TypeInitializer == null) return;
        var rerun = new DynamicMethod("Rerun", null, Type.EmptyTypes, type.Module, true);
        var il = rerun.GetILGenerator();
        il.Emit(OpCodes.Call, type.TypeInitializer);
        il.Emit(OpCodes.Ret);
        rerun.Invoke(null, null);
    }
}
