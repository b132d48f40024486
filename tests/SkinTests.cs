using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using HyperCasual.User;
using HyperCasual.User.AchievementSystem;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class SkinTests
{
    // The next launch: a new scene and the game's statics started over; saved data stays.
    static void Relaunch()
    {
        EngineLoop.Reset();
        foreach (var type in typeof(Model).Assembly.GetTypes())
        {
            if (type.Name.StartsWith("<") || type.ContainsGenericParameters) continue;
            Rerun(type);
            if (type.BaseType is { IsGenericType: true } b && b.Assembly == type.Assembly) Rerun(b);
        }
    }

    // TypeInitializer.Invoke does nothing once a type is initialised: its .cctor is called from IL.
    static void Rerun(System.Type type)
    {
        foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
        }
        if (type.TypeInitializer == null) return;
        var rerun = new DynamicMethod("Rerun", null, System.Type.EmptyTypes, type.Module, true);
        var il = rerun.GetILGenerator();
        il.Emit(OpCodes.Call, type.TypeInitializer);
        il.Emit(OpCodes.Ret);
        rerun.Invoke(null, null);
    }

    [Fact]
    public void ARegistrationAgainKeepsTheStateTheSkinLinkAndOneListener()
    {
        TestEngine.Fresh();
        var skin = SkinManager.Instance.GetSkinGroup("Character").Skins[1];
        bool bought = false;
        var opened = new List<string>();
        // As SnowballAchievement.SetAchievement: the score subscription tries at once, before the
        // listener of this run is added.
        void Register()
        {
            var a = AchievementManager.Get("__Default").MakeNewAchievement("Top1", "购买价格:", () => bought, "Default");
            SkinManager.Instance.TryConnectAchievementAndSkin(skin, a);
            a.TryAchieving();
            a.RegisterRatioTextFunc(() => "600");
            a.AddListenerOnAchieved(x => opened.Add(x.Name));
        }
        Register();
        var first = skin.Achievement.NewAchievement;
        Register();
        bought = true;
        Register();
        first.TryAchieving();

        Assert.Same(first, skin.Achievement.NewAchievement);
        Assert.True(first.IsAchieved);
        Assert.Equal(new[] { "Top1" }, opened);
        Assert.Equal("600", first.RatioText);
    }

    [Fact]
    public void AnAchievementStaysAchievedOnTheNextLaunch()
    {
        TestEngine.Fresh();
        AchievementManager.Get("__Default").MakeNewAchievement("Top20", "达到", () => true, "Default").TryAchieving();
        Relaunch();
        var manager = AchievementManager.Get("__Default");
        Assert.True(manager.MakeNewAchievement("Top20", "达到", () => false, "Default").IsAchieved);
        Assert.False(manager.MakeNewAchievement("Top21", "达到", () => false, "Default").IsAchieved);
    }

    [Fact]
    public void TheChosenSkinIsKeptAndIsNewUntilWorn()
    {
        TestEngine.Fresh();
        var top3 = SkinManager.Instance.GetSkinGroup("Character").Skins[3];
        Assert.Equal("Default", SkinManager.Instance.GetSelectedSkin("Character").Name);
        var achievement = AchievementManager.Get("__Default").MakeNewAchievement("Top3", "购买价格:", () => true, "Default");
        SkinManager.Instance.TryConnectAchievementAndSkin(top3, achievement);
        Assert.False(top3.IsNew());
        achievement.TryAchieving();
        Assert.True(top3.IsNew());

        SkinManager.Instance.SelectSkin(top3, new Color(1, 0.5f, 0.25f));
        Assert.False(top3.IsNew());
        Relaunch();
        Assert.Equal("Top3", SkinManager.Instance.GetSelectedSkin("Character").Name);
        Assert.Equal(new Color(1, 0.5f, 0.25f), SkinManager.Instance.GetSelectedColor(Color.white));
    }
}
