using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine stand-in is one global world, so every test class shares this collection.
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection { }

public static class TestEngine
{
    static readonly string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
    static List<(FieldInfo field, object value)> firstValues;

    static TestEngine()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(dir, "prefs.json"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(dir, "data"));
    }

    // A new scene on a new install: no objects, no saved data, and the game's statics as after
    // Unity's domain reload on entering Play Mode.
    public static void Fresh()
    {
        EngineLoop.Reset();
        PlayerPrefs.DeleteAll();
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
        Directory.CreateDirectory(Path.Combine(dir, "data"));
        firstValues ??= StaticFields();
        foreach (var (field, value) in firstValues)
        {
            var type = field.FieldType;
            bool ownState = type.IsClass && type.Assembly == field.DeclaringType.Assembly
                && !typeof(UnityEngine.Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null;
            field.SetValue(null, ownState ? Activator.CreateInstance(type) : value);
        }
    }

    static List<(FieldInfo, object)> StaticFields()
    {
        var fields = new List<(FieldInfo, object)>();
        var assembly = typeof(BallHolderController).Assembly;
        var types = new HashSet<Type>();
        foreach (var type in assembly.GetTypes())
        {
            if (type.ContainsGenericParameters) continue;
            types.Add(type);
            for (var b = type.BaseType; b != null; b = b.BaseType)
                if (b.IsGenericType && b.Assembly == assembly) types.Add(b);
        }
        foreach (var type in types)
        {
            RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!field.IsLiteral && !field.IsInitOnly) fields.Add((field, field.GetValue(null)));
        }
        return fields;
    }
}
