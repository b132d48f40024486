/*
 * Registers a fixed set of achievements at startup, each tied by its id to a skin of the same name
 * in the "Character" skin group. Most of them compare the integer stored under "VideoUnClock" in
 * PlayerPrefs with a different value, and they are re-checked whenever ScoreManager's
 * OnUpdateSkinVideo stream emits. Two of them compare ScoreManager.Rank with a threshold and are
 * re-checked on OnUpdateRank. When an achievement is achieved, its listener opens a numbered slot
 * on the SkinUI component under the "UI" object and then shows the achievement popup. Init starts
 * all of this through Unity's load hook by calling SetAchievement on the singleton instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UniRx;
using HyperCasual;
using HyperCasual.User;
using HyperCasual.User.AchievementSystem;

/// <summary>
/// Singleton holder for these achievements. All of its behaviour is set up inside SetAchievement
/// and then driven by the ScoreManager streams, not by an update loop of this component.
/// </summary>
public class SnowballAchievement : SingletonMonoBehaviour<SnowballAchievement>
{
    AchievementManager achievementManager;
    /// <summary>
    /// Receives each achievement in the order SetAchievement creates it: Top1 through Top19, then
    /// Top20 and Top21, then Top22 onward.
    /// </summary>
    List<Achievement>achievements = new List<Achievement>();
    /// <summary>
    /// Unity calls this static method because of the attribute; with no load type given, the call
    /// comes after the first scene loads, so no scene object has to start the setup. The singleton
    /// Instance must be reachable at that point, or none of the achievements below are registered.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    public static void Init()
    {
        Instance.SetAchievement();
    }
    /// <summary>
    /// Each block below repeats the same steps. It creates the achievement from the manager with an
    /// id, label, condition and group, then adds it to the list and links it to the skin of the
    /// same name. It then subscribes a re-check to a ScoreManager stream, registers the ratio and
    /// ratio text, and attaches an on-achieved listener. The id passed to MakeNewAchievement is
    /// reused for the skin lookup, so a copied block must change both strings together.
    /// </summary>
    void SetAchievement()
    {
        // Every achievement is created through this one manager, which is looked up by the key
        // passed here; each achievement is also given "Default" as its last argument.
        var am = AchievementManager.Get("__Default");
        // The lambdas below capture the score singleton. Its OnUpdateSkinVideo and OnUpdateRank
        // streams trigger re-checks, and its Rank value feeds both the condition and the ratio of
        // the two rank achievements.
        var score = SingletonMonoBehaviour<ScoreManager>.Instance;
        // Skins are searched only within the "Character" group, so an achievement can only be
        // linked to a skin from that group.
        var skins = SettingsObject<SkinManager>.Instance.GetSkinGroup("Character");
        var cdm = SettingsObject<UserDataManager>.Instance;
        // Links an achievement to the skin whose Name equals the given string. List.Find returns
        // the element type's default when nothing matches, and that value is passed unchanged to
        // TryConnectAchievementAndSkin, whose result is not used here.
        Action<string, Achievement> connect1 = (name, ac) =>
        {
            var skin = skins.Skins.Find(a => a.Name == name);
            SettingsObject<SkinManager>.Instance.TryConnectAchievementAndSkin(skin, ac);
        };

        // PlayerPrefs.GetInt returns 0 when the "VideoUnClock" key is absent, so no purchase
        // condition holds until that value is set. Each purchase achievement tests equality with a
        // different number, so at most one purchase condition is true at any moment. This one
        // holds only while the value is exactly 1.
        var aSkinpacks1 = am.MakeNewAchievement("Top1", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 1, "Default");
        achievements.Add(aSkinpacks1);
        connect1("Top1", aSkinpacks1);
        // Every emission of OnUpdateSkinVideo asks this achievement to evaluate its condition
        // again. Writing the PlayerPrefs value alone does not trigger a check; the change is seen
        // only when this stream fires.
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks1.TryAchieving();
           
        });
        // Multiplying by zero makes the ratio 0f on every call, whatever the counter holds, so
        // this achievement reports no partial progress.
        aSkinpacks1.RegisterRatioFunc(() => 0 * 1f );
        // An interpolated string with no placeholders is the constant "600", so the ratio text of
        // this achievement never changes with game state.
        aSkinpacks1.RegisterRatioTextFunc(() => $"600");

        // Runs when the achievement is achieved. It needs an active GameObject named "UI" with a
        // child "SkinUI" that carries a SkinUI component. GameObject.Find skips inactive objects
        // and Transform.Find returns null when no child matches, so if either is missing the
        // listener throws before the popup opens.
        aSkinpacks1.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            // For Top1 through Top19 the slot passed to OpenNew is the counter value plus 2. For
            // example, counter 1 opens slot 3, counter 10 opens slot 12 and counter 19 opens slot
            // 21.
            menu.OpenNew(3);

            // The menu slot opens first and the popup second; every listener in this method keeps
            // that order.
            ActivePopup.Instance.OpenAchievePopup(a);
        });

        // Same steps as Top1, but the condition holds only at counter value 2, the ratio text is
        // "900" and the listener opens slot 4 (2 + 2).
        var aSkinpacks2 = am.MakeNewAchievement("Top2", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 2, "Default");
        achievements.Add(aSkinpacks2);
        connect1("Top2", aSkinpacks2);
        // This is a separate subscription on the same stream. Each purchase block adds its own, so
        // one emission re-checks every purchase achievement.
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks2.TryAchieving();

        });
        aSkinpacks2.RegisterRatioFunc(() => 0 * 1f );
        aSkinpacks2.RegisterRatioTextFunc(() => $"900");


        aSkinpacks2.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(4);

            ActivePopup.Instance.OpenAchievePopup(a);
        });

        // Counter value 3, ratio text "600" and slot 5 (3 + 2).
        var aSkinpacks3 = am.MakeNewAchievement("Top3", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 3, "Default");
        achievements.Add(aSkinpacks3);
        connect1("Top3", aSkinpacks3);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks3.TryAchieving();

        });
        aSkinpacks3.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks3.RegisterRatioTextFunc(() => $"600");


        aSkinpacks3.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(5);

            ActivePopup.Instance.OpenAchievePopup(a);
        });


        // Counter value 4, which opens slot 6 under the plus-two rule of this first run of blocks.
        var aSkinpacks4 = am.MakeNewAchievement("Top4", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 4, "Default");
        achievements.Add(aSkinpacks4);
        connect1("Top4", aSkinpacks4);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks4.TryAchieving();

        });
        aSkinpacks4.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks4.RegisterRatioTextFunc(() => $"600");


        aSkinpacks4.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(6);

            ActivePopup.Instance.OpenAchievePopup(a);
        });


        // Counter value 5, ratio text "900" and slot 7.
        var aSkinpacks5 = am.MakeNewAchievement("Top5", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 5, "Default");
        achievements.Add(aSkinpacks5);
        connect1("Top5", aSkinpacks5);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks5.TryAchieving();

        });
        aSkinpacks5.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks5.RegisterRatioTextFunc(() => $"900");


        aSkinpacks5.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(7);

            ActivePopup.Instance.OpenAchievePopup(a);
        });
        // Counter value 6 and slot 8; the ratio text here is "900".
        var aSkinpacks6 = am.MakeNewAchievement("Top6", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 6, "Default");
        achievements.Add(aSkinpacks6);
        connect1("Top6", aSkinpacks6);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks6.TryAchieving();

        });
        aSkinpacks6.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks6.RegisterRatioTextFunc(() => $"900");


        aSkinpacks6.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(8);

            ActivePopup.Instance.OpenAchievePopup(a);
        });

        // Counter value 7 and slot 9.
        var aSkinpacks7 = am.MakeNewAchievement("Top7", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 7, "Default");
        achievements.Add(aSkinpacks7);
        connect1("Top7", aSkinpacks7);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks7.TryAchieving();

        });
        aSkinpacks7.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks7.RegisterRatioTextFunc(() => $"600");


        aSkinpacks7.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(9);

            ActivePopup.Instance.OpenAchievePopup(a);
        });

        // Counter value 8 and slot 10.
        var aSkinpacks8 = am.MakeNewAchievement("Top8", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 8, "Default");
        achievements.Add(aSkinpacks8);
        connect1("Top8", aSkinpacks8);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks8.TryAchieving();

        });
        aSkinpacks8.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks8.RegisterRatioTextFunc(() => $"600");


        aSkinpacks8.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(10);

            ActivePopup.Instance.OpenAchievePopup(a);
        });


        // Counter value 9 and slot 11.
        var aSkinpacks9 = am.MakeNewAchievement("Top9", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 9, "Default");
        achievements.Add(aSkinpacks9);
        connect1("Top9", aSkinpacks9);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks9.TryAchieving();

        });
        aSkinpacks9.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks9.RegisterRatioTextFunc(() => $"600");


        aSkinpacks9.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(11);

            ActivePopup.Instance.OpenAchievePopup(a);
        });


        // Counter value 10 and slot 12. The variable names change style after this block, but the
        // id string and the counter value keep counting up together.
        var aSkinpacks10 = am.MakeNewAchievement("Top10", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 10, "Default");
        achievements.Add(aSkinpacks10);
        connect1("Top10", aSkinpacks10);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks10.TryAchieving();

        });
        aSkinpacks10.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks10.RegisterRatioTextFunc(() => $"600");


        aSkinpacks10.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(12);

            ActivePopup.Instance.OpenAchievePopup(a);
        });


        // Another purchase skin, on counter value 11, opening slot 13.
        var aTop11 = am.MakeNewAchievement("Top11", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 11, "Default");
        achievements.Add(aTop11);
        connect1("Top11", aTop11);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aTop11.TryAchieving();

        });
        aTop11.RegisterRatioFunc(() => 0 * 1f);
        aTop11.RegisterRatioTextFunc(() => $"600");


        aTop11.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(13);

            ActivePopup.Instance.OpenAchievePopup(a);
        });


        // Counter value 12, ratio text "900" and slot 14 (12 + 2).
        var aTop12 = am.MakeNewAchievement("Top12", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 12, "Default");
        achievements.Add(aTop12);
        connect1("Top12", aTop12);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aTop12.TryAchieving();

        });
        aTop12.RegisterRatioFunc(() => 0 * 1f);
        aTop12.RegisterRatioTextFunc(() => $"900");


        aTop12.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(14);

            ActivePopup.Instance.OpenAchievePopup(a);
        });

        // Counter value 13, ratio text "900" and slot 15.
        var aTop13 = am.MakeNewAchievement("Top13", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 13, "Default");
        achievements.Add(aTop13);
        connect1("Top13", aTop13);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aTop13.TryAchieving();

        });
        aTop13.RegisterRatioFunc(() => 0 * 1f);
        aTop13.RegisterRatioTextFunc(() => $"900");


        aTop13.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(15);

            ActivePopup.Instance.OpenAchievePopup(a);
        });
        // Counter value 14 and slot 16.
        var aTop14 = am.MakeNewAchievement("Top14", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 14, "Default");
        achievements.Add(aTop14);
        connect1("Top14", aTop14);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aTop14.TryAchieving();

        });
        aTop14.RegisterRatioFunc(() => 0 * 1f);
        // This block's ratio text is "800". Like the others it is a fixed string, unrelated to the
        // ratio function, which stays at 0.
        aTop14.RegisterRatioTextFunc(() => $"800");


        aTop14.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(16);

            ActivePopup.Instance.OpenAchievePopup(a);
        });


        // Counter value 15 and slot 17.
        var aTop15 = am.MakeNewAchievement("Top15", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 15, "Default");
        achievements.Add(aTop15);
        connect1("Top15", aTop15);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aTop15.TryAchieving();

        });
        aTop15.RegisterRatioFunc(() => 0 * 1f);
        aTop15.RegisterRatioTextFunc(() => $"600");


        aTop15.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(17);

            ActivePopup.Instance.OpenAchievePopup(a);
        });


        // Counter value 16 and slot 18.
        var aTop16 = am.MakeNewAchievement("Top16", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 16, "Default");
        achievements.Add(aTop16);
        connect1("Top16", aTop16);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aTop16.TryAchieving();

        });
        aTop16.RegisterRatioFunc(() => 0 * 1f);
        aTop16.RegisterRatioTextFunc(() => $"600");


        aTop16.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(18);

            ActivePopup.Instance.OpenAchievePopup(a);
        });


        // Counter value 17 and slot 19.
        var aTop17 = am.MakeNewAchievement("Top17", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 17, "Default");
        achievements.Add(aTop17);
        connect1("Top17", aTop17);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aTop17.TryAchieving();

        });
        aTop17.RegisterRatioFunc(() => 0 * 1f);
        aTop17.RegisterRatioTextFunc(() => $"600");


        aTop17.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(19);

            ActivePopup.Instance.OpenAchievePopup(a);
        });

        // A purchase skin on counter value 18, opening slot 20.
        var aTop18 = am.MakeNewAchievement("Top18", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 18, "Default");
        achievements.Add(aTop18);
        connect1("Top18", aTop18);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aTop18.TryAchieving();

        });
        aTop18.RegisterRatioFunc(() => 0 * 1f);
        aTop18.RegisterRatioTextFunc(() => $"600");

        aTop18.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(20);

            ActivePopup.Instance.OpenAchievePopup(a);
        });
        // Counter value 19 and slot 21, the last block that uses the plus-two slot rule.
        var aTop19 = am.MakeNewAchievement("Top19", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 19, "Default");
        achievements.Add(aTop19);
        connect1("Top19", aTop19);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aTop19.TryAchieving();

        });
        aTop19.RegisterRatioFunc(() => 0 * 1f);
        aTop19.RegisterRatioTextFunc(() => $"600");

        aTop19.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(21);

            ActivePopup.Instance.OpenAchievePopup(a);
        });

        // A rank achievement with id "Top20". It uses a threshold instead of equality, so its
        // condition stays true as long as Rank is 9 or more. If Rank jumps from 5 to 18 in one
        // update, this condition and the Top21 condition both become true on the same OnUpdateRank
        // emission.
        var aRank9 = am.MakeNewAchievement("Top20", "达到", () => score.Rank >= 9, "Default");
        achievements.Add(aRank9);
        connect1("Top20", aRank9);
        // Rank achievements listen to OnUpdateRank instead of OnUpdateSkinVideo. A change to the
        // counter does not re-check them, and a rank change does not re-check the purchase
        // achievements.
        score.OnUpdateRank.Subscribe(_ =>
        {
            aRank9.TryAchieving();

        });
        // The divisor is the threshold plus one, so the ratio reaches 1 exactly when the condition
        // becomes true. Rank 0 gives 0.1, Rank 8 gives 0.9 and Rank 9 gives 1.0. Nothing here
        // clamps the value, so Rank 14 gives 1.5.
        aRank9.RegisterRatioFunc(() => (score.Rank + 1) / 10f);
        // The ratio text is a fixed label; it does not show the numeric ratio computed above.
        aRank9.RegisterRatioTextFunc(() => $"钻石一");

        aRank9.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            // Rank achievements use the lowest slots. This one opens slot 0, and Top21 opens slot
            // 1.
            menu.OpenNew(0);

            ActivePopup.Instance.OpenAchievePopup(a);
        });

        // Second rank threshold, with id "Top21": the condition holds once Rank is 18 or more.
        var aRank18 = am.MakeNewAchievement("Top21", "达到", () => score.Rank >= 18, "Default");
        achievements.Add(aRank18);
        connect1("Top21", aRank18);
        score.OnUpdateRank.Subscribe(_ =>
        {
            aRank18.TryAchieving();

        });
        // Same rule as the Top20 ratio, with a divisor of 18 + 1. Rank 9 gives 10/19, about 0.53,
        // and Rank 18 gives 19/19 = 1.0.
        aRank18.RegisterRatioFunc(() => (score.Rank + 1) / 19f);
        // A fixed label, like the one for Top20; it is not derived from Rank.
        aRank18.RegisterRatioTextFunc(() => $"传奇一");

        aRank18.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            // Slot 1 is reserved for this achievement, next to slot 0 for Top20.
            menu.OpenNew(1);

            ActivePopup.Instance.OpenAchievePopup(a);
        });

        // From here on, the id number, the counter value and the slot are all equal. Top22 matches
        // counter 22 and opens slot 22, instead of using the plus-two rule above. The number in
        // the variable name does not follow the id number, so the id string is what must be kept
        // in step.
        var aSkinpacks11 = am.MakeNewAchievement("Top22", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 22, "Default");
        achievements.Add(aSkinpacks11);
        connect1("Top22", aSkinpacks11);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            // Subscribes to OnUpdateSkinVideo like the first run of purchase blocks, so one
            // emission re-checks blocks from both runs.
            aSkinpacks11.TryAchieving();

        });
        // As in every purchase block, the ratio is fixed at 0f.
        aSkinpacks11.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks11.RegisterRatioTextFunc(() => $"600");

        aSkinpacks11.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            // Slot 22 for counter 22: the slot equals the counter value in this run.
            menu.OpenNew(22);

            ActivePopup.Instance.OpenAchievePopup(a);
        });

        // Counter value 23 and slot 23.
        var aSkinpacks12 = am.MakeNewAchievement("Top23", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 23, "Default");
        achievements.Add(aSkinpacks12);
        connect1("Top23", aSkinpacks12);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks12.TryAchieving();

        });
        aSkinpacks12.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks12.RegisterRatioTextFunc(() => $"600");

        aSkinpacks12.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(23);

            ActivePopup.Instance.OpenAchievePopup(a);
        });


        // Counter value 24 and slot 24.
        var aSkinpacks13 = am.MakeNewAchievement("Top24", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 24, "Default");
        achievements.Add(aSkinpacks13);
        connect1("Top24", aSkinpacks13);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks13.TryAchieving();

        });
        aSkinpacks13.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks13.RegisterRatioTextFunc(() => $"600");

        aSkinpacks13.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(24);

            ActivePopup.Instance.OpenAchievePopup(a);
        });
        // Counter value 25, ratio text "900" and slot 25.
        var aSkinpacks14 = am.MakeNewAchievement("Top25", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 25, "Default");
        achievements.Add(aSkinpacks14);
        connect1("Top25", aSkinpacks14);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks14.TryAchieving();

        });
        aSkinpacks14.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks14.RegisterRatioTextFunc(() => $"900");


        aSkinpacks14.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(25);

            ActivePopup.Instance.OpenAchievePopup(a);
        });


        // Counter value 26, ratio text "900" and slot 26.
        var aSkinpacks15 = am.MakeNewAchievement("Top26", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 26, "Default");
        achievements.Add(aSkinpacks15);
        connect1("Top26", aSkinpacks15);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks15.TryAchieving();

        });
        aSkinpacks15.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks15.RegisterRatioTextFunc(() => $"900");

        aSkinpacks15.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(26);

            ActivePopup.Instance.OpenAchievePopup(a);
        });
        // Counter value 27, ratio text "900" and slot 27.
        var aSkinpacks16 = am.MakeNewAchievement("Top27", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 27, "Default");
        achievements.Add(aSkinpacks16);
        connect1("Top27", aSkinpacks16);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks16.TryAchieving();

        });
        aSkinpacks16.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks16.RegisterRatioTextFunc(() => $"900");


        aSkinpacks16.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(27);

            ActivePopup.Instance.OpenAchievePopup(a);
        });
        // Counter value 28, ratio text "900" and slot 28.
        var aSkinpacks17 = am.MakeNewAchievement("Top28", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 28, "Default");
        achievements.Add(aSkinpacks17);
        connect1("Top28", aSkinpacks17);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks17.TryAchieving();

        });
        aSkinpacks17.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks17.RegisterRatioTextFunc(() => $"900");


        aSkinpacks17.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(28);

            ActivePopup.Instance.OpenAchievePopup(a);
        });
        // Counter value 29 and slot 29.
        var aSkinpacks18 = am.MakeNewAchievement("Top29", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 29, "Default");
        achievements.Add(aSkinpacks18);
        connect1("Top29", aSkinpacks18);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks18.TryAchieving();

        });
        aSkinpacks18.RegisterRatioFunc(() => 0 * 1f);
        // The ratio text is "800", a fixed string like the others.
        aSkinpacks18.RegisterRatioTextFunc(() => $"800");


        aSkinpacks18.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(29);

            ActivePopup.Instance.OpenAchievePopup(a);
        });


        // Counter value 30 and slot 30.
        var aSkinpacks19 = am.MakeNewAchievement("Top30", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 30, "Default");
        achievements.Add(aSkinpacks19);
        connect1("Top30", aSkinpacks19);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks19.TryAchieving();

        });
        aSkinpacks19.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks19.RegisterRatioTextFunc(() => $"600");


        aSkinpacks19.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(30);

            ActivePopup.Instance.OpenAchievePopup(a);
        });


        // Counter value 31 and slot 31.
        var aSkinpacks20 = am.MakeNewAchievement("Top31", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 31, "Default");
        achievements.Add(aSkinpacks20);
        connect1("Top31", aSkinpacks20);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks20.TryAchieving();

        });
        aSkinpacks20.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks20.RegisterRatioTextFunc(() => $"600");


        aSkinpacks20.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(31);

            ActivePopup.Instance.OpenAchievePopup(a);
        });
        // Counter value 32 and slot 32.
        var aSkinpacks21 = am.MakeNewAchievement("Top32", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 32, "Default");
        achievements.Add(aSkinpacks21);
        connect1("Top32", aSkinpacks21);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks21.TryAchieving();

        });
        aSkinpacks21.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks21.RegisterRatioTextFunc(() => $"600");


        aSkinpacks21.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(32);

            ActivePopup.Instance.OpenAchievePopup(a);
        });
        // Counter value 33 and slot 33.
        var aSkinpacks22 = am.MakeNewAchievement("Top33", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 33, "Default");
        achievements.Add(aSkinpacks22);
        connect1("Top33", aSkinpacks22);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks22.TryAchieving();

        });
        aSkinpacks22.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks22.RegisterRatioTextFunc(() => $"600");


        aSkinpacks22.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(33);

            ActivePopup.Instance.OpenAchievePopup(a);
        });
        // Counter value 34 and slot 34.
        var aSkinpacks23 = am.MakeNewAchievement("Top34", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 34, "Default");
        achievements.Add(aSkinpacks23);
        connect1("Top34", aSkinpacks23);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks23.TryAchieving();

        });
        aSkinpacks23.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks23.RegisterRatioTextFunc(() => $"600");

        aSkinpacks23.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(34);

            ActivePopup.Instance.OpenAchievePopup(a);
        });


        // Counter value 35, ratio text "900" and slot 35.
        var aSkinpacks24 = am.MakeNewAchievement("Top35", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 35, "Default");
        achievements.Add(aSkinpacks24);
        connect1("Top35", aSkinpacks24);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks24.TryAchieving();

        });
        aSkinpacks24.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks24.RegisterRatioTextFunc(() => $"900");


        aSkinpacks24.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(35);

            ActivePopup.Instance.OpenAchievePopup(a);
        });
        // Counter value 36 and slot 36.
        var aSkinpacks25 = am.MakeNewAchievement("Top36", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 36, "Default");
        achievements.Add(aSkinpacks25);
        connect1("Top36", aSkinpacks25);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks25.TryAchieving();

        });
        aSkinpacks25.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks25.RegisterRatioTextFunc(() => $"600");

        aSkinpacks25.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(36);

            ActivePopup.Instance.OpenAchievePopup(a);
        });
        // Counter value 37 and slot 37.
        var aSkinpacks26 = am.MakeNewAchievement("Top37", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 37, "Default");
        achievements.Add(aSkinpacks26);
        connect1("Top37", aSkinpacks26);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks26.TryAchieving();

        });
        aSkinpacks26.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks26.RegisterRatioTextFunc(() => $"600");

        aSkinpacks26.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(37);

            ActivePopup.Instance.OpenAchievePopup(a);
        });

        // Counter value 38 and slot 38.
        var aSkinpacks27 = am.MakeNewAchievement("Top38", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 38, "Default");
        achievements.Add(aSkinpacks27);
        connect1("Top38", aSkinpacks27);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks27.TryAchieving();

        });
        aSkinpacks27.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks27.RegisterRatioTextFunc(() => $"600");


        aSkinpacks27.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(38);

            ActivePopup.Instance.OpenAchievePopup(a);
        });

        // Counter value 39 and slot 39.
        var aSkinpacks28 = am.MakeNewAchievement("Top39", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 39, "Default");
        achievements.Add(aSkinpacks28);
        connect1("Top39", aSkinpacks28);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks28.TryAchieving();

        });
        aSkinpacks28.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks28.RegisterRatioTextFunc(() => $"600");


        aSkinpacks28.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(39);

            ActivePopup.Instance.OpenAchievePopup(a);
        });

        // Counter value 40, ratio text "900" and slot 40.
        var aSkinpacks29 = am.MakeNewAchievement("Top40", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 40, "Default");
        achievements.Add(aSkinpacks29);
        connect1("Top40", aSkinpacks29);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks29.TryAchieving();

        });
        aSkinpacks29.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks29.RegisterRatioTextFunc(() => $"900");

        aSkinpacks29.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(40);

            ActivePopup.Instance.OpenAchievePopup(a);
        });
        // Counter value 41 and slot 41.
        var aSkinpacks30 = am.MakeNewAchievement("Top41", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 41, "Default");
        achievements.Add(aSkinpacks30);
        connect1("Top41", aSkinpacks30);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks30.TryAchieving();

        });
        aSkinpacks30.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks30.RegisterRatioTextFunc(() => $"600");

        aSkinpacks30.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(41);

            ActivePopup.Instance.OpenAchievePopup(a);
        });

        // Counter value 42 and slot 42.
        var aSkinpacks31 = am.MakeNewAchievement("Top42", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 42, "Default");
        achievements.Add(aSkinpacks31);
        connect1("Top42", aSkinpacks31);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks31.TryAchieving();

        });
        aSkinpacks31.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks31.RegisterRatioTextFunc(() => $"600");

        aSkinpacks31.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(42);

            ActivePopup.Instance.OpenAchievePopup(a);
        });
        // Counter value 43 and slot 43.
        var aSkinpacks32 = am.MakeNewAchievement("Top43", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 43, "Default");
        achievements.Add(aSkinpacks32);
        connect1("Top43", aSkinpacks32);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks32.TryAchieving();

        });
        aSkinpacks32.RegisterRatioFunc(() => 0 * 1f);
        aSkinpacks32.RegisterRatioTextFunc(() => $"600");


        aSkinpacks32.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            menu.OpenNew(43);

            ActivePopup.Instance.OpenAchievePopup(a);
        });
        // The last block, with counter value 44 and slot 44. A new block needs a counter value
        // that no other block uses, so that the rule of at most one true purchase condition still
        // holds.
        var aSkinpacks33 = am.MakeNewAchievement("Top44", "购买价格:", () => PlayerPrefs.GetInt("VideoUnClock") == 44, "Default");
        achievements.Add(aSkinpacks33);
        connect1("Top44", aSkinpacks33);
        score.OnUpdateSkinVideo.Subscribe(_ =>
        {
            aSkinpacks33.TryAchieving();

        });
        aSkinpacks33.RegisterRatioFunc(() => 0 * 1f);
        // This block's ratio text is "800".
        aSkinpacks33.RegisterRatioTextFunc(() => $"800");

        aSkinpacks33.AddListenerOnAchieved(a =>
        {
            var menu = GameObject.Find("UI").transform.Find("SkinUI").GetComponent<SkinUI>();
            // The slot equals the counter value, 44, which follows the same-number rule that began
            // at Top22.
            menu.OpenNew(44);

            ActivePopup.Instance.OpenAchievePopup(a);
        });
    }
}
