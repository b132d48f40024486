/*
 * Builds the title, rank gauge, in-game, matching and settings screens under a given UI transform,
 * one static method per screen. Every method makes a root with Ui and adds the screen's component.
 * It then creates the children with Img, Label and Btn and hands them to that component with Set
 * or by direct field assignment, so each child must exist before it is handed over. Templates that
 * a screen receives under prefab field names are parked on Prefabs.Shelf instead of under the
 * screen. The player, camera, island and click object come from the caller and are only passed on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The screens under the "UI" root, other than the skin shop.</summary>
public static partial class GameScene
{
    /// <summary>
    /// Buttons are bound to TitleUI's own methods, except the stand reward's Get, which also calls
    /// the caller's click object.
    /// </summary>
    static void Title(Transform ui, ClickObject click, BallHolderController player, GameObject island, GameObject skinCamera)
    {
        var title = Ui("TitleUI", ui).AddComponent<TitleUI>();
        var t = title.transform;
        Set(title, "Player", player);
        Set(title, "TitleScene", island);
        Set(title, "Blind", Img("Blind", t));
        Set(title, "Par_Title", Ui("Par_Title", t));
        var nameField = Img("NameField", t).gameObject.AddComponent<InputField>();
        // The lambda drops the entered string, so OnChangedName runs with no argument once editing
        // ends.
        nameField.onEndEdit.AddListener(_ => title.OnChangedName());
        Set(title, "PlayerNameField", nameField);
        title.musicSlider = Ui("MusicSlider", t).AddComponent<Slider>();
        // A new Slider's range is 0 to 1, so the music slider starts at its maximum.
        title.musicSlider.value = 1;
        title.icon = Img("MuteIcon", title.musicSlider.transform, false).gameObject;
        Btn("Classic", t, title.ChangeClasscial);
        Btn("Infinite", t, title.ChangeInfinite);
        Btn("Integral", t, title.ChangeIntegral);
        var skinButton = Btn("SkinButton", t, title.OnClickSkinButton);
        Set(title, "hasNewSkinIcon", Img("hasNewSkinIcon", skinButton.transform, false).gameObject);
        // Built with a null action; the field assignment is its only link to TitleUI here.
        title.settingBtn = Btn("SettingButton", t, null);
        Set(title, "PreviousRewardButton", Btn("PreviousReward", t, title.CutDownTimeRewardOpen));
        title.SkinUICamera = skinCamera;

        var panel = Ui("Panel", Ui("DayLogin", t, false).transform).transform;
        // Seven sign-in days, SignIn1 to SignIn7, each labelled with its reward: i * 5 + 10 gives
        // +10 for day 1 up to +40 for day 7.
        var days = new GameObject[7];
        for (int i = 0; i < days.Length; i++)
        {
            days[i] = Img("SignIn" + (i + 1), panel).gameObject;
            Label("NUM", days[i].transform, "+" + (i * 5 + 10));
        }
        Set(title, "SignInBtn", days);
        // Ordinary days get three sprites, and day 7 gets its own two.
        Set(title, "SignInSpr", Sprites("DayAhead", "DayClaimed", "DayToday"));
        Set(title, "Day7SignInSpr", Sprites("Day7Ahead", "Day7Today"));
        Btn("DoubleGet", panel, title.DoubleGet).gameObject.SetActive(false);
        Btn("Get", panel, title.Get).gameObject.SetActive(false);

        var stand = Ui("StandReward", t, false).transform;
        // This Get adds a lift count through the click object and also closes the stand reward
        // panel.
        Btn("Get", stand, click.AddLiftCount).onClick.AddListener(title.CutDownTimeRewardClose);
        Btn("Close", stand, title.CutDownTimeRewardClose);
    }

    /// <summary>AllShowUI's child 0: the rank, exp gauge (its child 0) and coins.</summary>
    static void RankGauge(Transform allShow)
    {
        var gauge = Ui("RankGauge", allShow).AddComponent<RankGauge>();
        // Made first, so that it is the gauge's child 0.
        var exp = Ui("ExpPanel", gauge.transform).transform;
        Set(gauge, "gauge", Img("Gauge", exp));
        Set(gauge, "nowExpText", Label("NowExp", exp));
        Set(gauge, "requreExpText", Label("RequireExp", exp));
        Set(gauge, "rankIcon", Img("RankIcon", gauge.transform));
        Set(gauge, "MoneyText", Label("Money", gauge.transform));
    }

    static void InGame(Transform ui, BallHolderController player, Camera camera)
    {
        var inGame = Ui("IngameUI", ui).AddComponent<InGameUI>();
        var t = inGame.transform;
        // The name anchor and direction guide go on Prefabs.Shelf, not under the screen, and are
        // handed to InGameUI as its prefab fields.
        var anchor = Ui("NameAnchor", Prefabs.Shelf).AddComponent<NameAnchor>();
        Set(anchor, "nameText", Label("Name", anchor.transform));
        Set(inGame, "nameAnchorPrefab", anchor);
        Set(inGame, "directionGuidePrefab", Img("DirectionGuide", Prefabs.Shelf).gameObject.AddComponent<DirectionGuide>());
        Set(inGame, "player", player);
        Set(inGame, "Camera", camera);
        Set(inGame, "killCountText", Label("KillCount", t));
        var scaleUp = Label("ScaleUp", t);
        scaleUp.gameObject.SetActive(false);
        Set(inGame, "scaleUpText", scaleUp);
        var rows = Ui("ShowRank", Ui("Frame", Ui("RankBoard", t).transform).transform);
        // One row a racer, as InGameUI walks them; it shows the top three and the player's own place in row 4.
        for (int i = 0; i < PlayerNum; i++)
        {
            // i < 4 passes true only for Row1 to Row4; each row's first label is "第" plus its
            // 1-based place, e.g. "第3" for i = 2.
            var row = Ui("Row" + (i + 1), rows.transform, i < 4).transform;
            Label("PaiMing", row, "第" + (i + 1));
            Label("Name", row);
            Label("score", row);
        }
        Set(inGame, "ShowRank", rows);
        Set(inGame, "TimeOver", Label("TimeOver", t).gameObject);
        Label("Text", Ui("bg", t, false).transform);
    }

    static void Matching(Transform ui, BallHolderController player)
    {
        var matching = Ui("MatchingUI", ui).AddComponent<MatchingUI>();
        var t = matching.transform;
        Set(matching, "Player", player);
        Set(matching, "matchingPlayersBase", Ui("Rows", t).transform);
        // The row template and the joined-name label live on Prefabs.Shelf, while Rows and Joined
        // under the screen are handed over as their bases.
        var row = Ui("Row", Prefabs.Shelf).AddComponent<MatchingPlayerData>();
        Set(row, "rankIcon", Img("RankIcon", row.transform));
        Set(matching, "matchingPlayerObj", row.transform);
        Set(matching, "joinedPlayerNameBase", Ui("Joined", t).transform);
        Set(matching, "joinedPlayerNameText", Label("JoinedName", Prefabs.Shelf));
        var intro = Ui("Intrutuce", t);
        // The cast throws InvalidCastException unless Img's object carries a RectTransform.
        Set(intro.AddComponent<TutorialMovement>(), "Finger", (RectTransform)Img("Finger", intro.transform).transform);
    }

    static void Setting(Transform ui)
    {
        var setting = Ui("SettingUI", ui).AddComponent<SettingUI>();
        var tabs = Ui("Vibration", setting.transform).AddComponent<ButtonTabController>();
        // The toggles are listed On then Off, and ButtonTabController gets them in that order as
        // its buttons.
        var toggles = new List<EffectButtonToggle>();
        foreach (var name in new[] { "On", "Off" })
        {
            var toggle = Ui(name, tabs.transform).AddComponent<EffectButtonToggle>();
            Set(toggle, "onContents", Img("Selected", toggle.transform).gameObject);
            Set(toggle, "offContents", Img("Unselected", toggle.transform).gameObject);
            toggles.Add(toggle);
        }
        Set(tabs, "buttons", toggles);
        Set(setting, "vibrationTabs", tabs);
        Btn("Close", setting.transform, setting.OnClickClose);
    }
}
