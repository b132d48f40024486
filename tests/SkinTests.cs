/*
 * Plays the built scene's title screen through taps: the daily login panel, the name field and
 * music slider, the mode buttons and the skin shop. In the shop it covers the tabs, prices,
 * buying, trying and selecting. Results are read from PlayerPrefs and from what the UI shows. Many
 * tests relaunch and launch again to check that a choice or purchase is loaded back. Coins are the
 * Life value in PlayerPrefs, set up front when a test needs to afford something.
 */
using System.Collections.Generic;
using HyperCasual.User;
using HyperCasual.User.AchievementSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class SkinTests
{
    /// <summary>
    /// Shop is the shop panel's path; Items addresses the skin tab's items, with an item index
    /// appended.
    /// </summary>
    const string Shop = "UI/SkinUI/MainPanel/", Items = Shop + "SkinModal/Viewport/Content/Item";

    static void Launch()
    {
        GameScene.Build();
        EngineLoop.StartScene();
        EngineLoop.Run(3);
    }

    static void Tap(string path)
    {
        PointerInput.Tap(EngineLoop.Find(path));
        // Each tap is followed by 0.5 s of frames, so panels have opened or closed before the next
        // read.
        EngineLoop.Run(0.5f);
    }

    static void OpenShopAt(int tab, int item)
    {
        Tap("UI/TitleUI/SkinButton");
        Tap(Shop + "ClickButton/Tab" + tab);
        // The tab index picks the modal's name from this list, so tab 0 is skins and tab 5 is
        // outfits.
        Tap(Shop + new[] { "Skin", "Weapon", "Back", "Head", "Face", "Outfit" }[tab] + "Modal/Viewport/Content/Item" + item);
    }

    static string Text(string path) => EngineLoop.Find(path).GetComponent<Text>().text;
    static string Sprite(string path) => EngineLoop.Find(path).GetComponent<Image>().sprite.name;
    static bool Shown(string path) => EngineLoop.Find(path).activeInHierarchy;
    /// <summary>
    /// Returns null when the gauge is hidden, which the tests pair with the Select button showing.
    /// </summary>
    static string Price => Shown(Shop + "AchievementGauge") ? Text(Shop + "AchievementGauge/Ratio") : null;
    /// <summary>
    /// The worn model is child 2 of the player, so its name tells which skin is on.
    /// </summary>
    static string Worn => PlayerStateController.Instance.transform.GetChild(2).name;

    [Fact]
    public void TheDailyRewardIsOfferedOnceADay()
    {
        TestEngine.Fresh();
        Launch();
        Assert.True(Shown("UI/TitleUI/DayLogin"));
        // A new install is on day one, marked as today.
        Assert.Equal("DayToday", Sprite("UI/TitleUI/DayLogin/Panel/SignIn1"));
        Tap("UI/TitleUI/DayLogin/Panel/Get");
        Assert.Equal(10, PlayerPrefs.GetInt("Life"));
        Assert.False(Shown("UI/TitleUI/DayLogin"));

        // After a relaunch no panel shows, since the day's reward was already taken.
        TestEngine.Relaunch();
        Launch();
        Assert.False(Shown("UI/TitleUI/DayLogin"));
    }

    [Fact]
    public void DoubleLoginRewardPaysTwiceTheDaysCoinsAfterTheVideo()
    {
        TestEngine.Fresh();
        // Three days are already claimed, so today is day 4. Its 25 coins are doubled to 50, and
        // the count moves to 4.
        PlayerPrefs.SetInt("SignInNum", 3);
        Launch();
        Tap("UI/TitleUI/DayLogin/Panel/DoubleGet");
        Assert.Equal(2 * 25, PlayerPrefs.GetInt("Life"));
        Assert.Equal(4, PlayerPrefs.GetInt("SignInNum"));
        Assert.False(Shown("UI/TitleUI/DayLogin"));
    }

    [Theory]
    [InlineData(6, "Day7Today", 40, 7)]
    [InlineData(7, "Day7Ahead", 10, 1)]  // after day 7 the week starts again
    public void TheSeventhDayPaysFortyAndTheWeekCycles(int claimed, string day7, int life, int next)
    {
        TestEngine.Fresh();
        // With six claimed, day 7 is today and pays 40. With seven claimed, a new week starts: it
        // pays day one's 10 and resets the count to 1.
        PlayerPrefs.SetInt("SignInNum", claimed);
        Launch();
        Assert.Equal(day7, Sprite("UI/TitleUI/DayLogin/Panel/SignIn7"));
        Tap("UI/TitleUI/DayLogin/Panel/Get");
        Assert.Equal(life, PlayerPrefs.GetInt("Life"));
        Assert.Equal(next, PlayerPrefs.GetInt("SignInNum"));
    }

    [Fact]
    public void TheNameAndTheMusicSliderTakeEffect()
    {
        TestEngine.Fresh();
        Launch();
        var field = EngineLoop.Find("UI/TitleUI/NameField").GetComponent<InputField>();
        field.text = "Mika";
        // Assigning text alone doesn't raise onEndEdit, so it is invoked here as the field would
        // on finishing an edit.
        field.onEndEdit.Invoke(field.text);
        EngineLoop.Find("UI/TitleUI/MusicSlider").GetComponent<Slider>().value = 0;
        EngineLoop.Frame();
        // A slider at 0 silences the music source and shows the mute icon, and the typed name
        // survives a relaunch.
        Assert.Equal(0, EngineLoop.Find("Music").GetComponent<AudioSource>().volume);
        Assert.True(Shown("UI/TitleUI/MusicSlider/MuteIcon"));

        TestEngine.Relaunch();
        Launch();
        Assert.Equal("Mika", EngineLoop.Find("UI/TitleUI/NameField").GetComponent<InputField>().text);
    }

    [Fact]
    public void IntegralWaitsForRank3WhileClassicOpensTheLineup()
    {
        TestEngine.Fresh();
        Launch();
        // A new install is below rank 3, so Integral opens nothing while Classic opens the lineup.
        Tap("UI/TitleUI/Integral");
        Assert.False(Shown("UI/MatchingUI"));
        Tap("UI/TitleUI/Classic");
        Assert.True(Shown("UI/MatchingUI"));
    }

    [Theory]
    [InlineData(0, 3, "600")]   // button 3 is list 1, Top1
    [InlineData(0, 44, "800")]  // from button 22 on the button is the list index
    [InlineData(0, 0, "钻石一")] // button 0 is the rank skin Top20
    [InlineData(1, 0, "350")]
    [InlineData(3, 10, "250")]
    [InlineData(4, 14, "200")]
    [InlineData(5, 0, "800")]
    [InlineData(0, 2, null)]    // the default skin is owned: the select button instead
    public void EachItemShowsItsPriceOrTheSelectButton(int tab, int item, string price)
    {
        TestEngine.Fresh();
        Launch();
        OpenShopAt(tab, item);
        // Price is the gauge's ratio text; an owned item shows Select instead.
        Assert.Equal(price, Price);
        Assert.Equal(price == null, Shown(Shop + "Select"));
    }

    [Fact]
    public void OwnedItemsAreReadFromTheCommaList()
    {
        TestEngine.Fresh();
        // The weapon list is stored as comma-separated indexes, and 1000 coins cover the 150 for
        // weapon 5.
        PlayerPrefs.SetString("SkinWeapon_Get", "0,3,7");
        PlayerPrefs.SetInt("Life", 1000);
        Launch();
        OpenShopAt(1, 5);
        Tap(Shop + "AchievementGauge/Buy");
        // The bought index is appended after the others, not sorted in.
        Assert.Equal("0,3,7,5", PlayerPrefs.GetString("SkinWeapon_Get"));
        Assert.Equal(850, PlayerPrefs.GetInt("Life"));

        TestEngine.Relaunch();
        Launch();
        Tap("UI/TitleUI/SkinButton");
        var owned = new List<int>();
        for (int i = 0; i < 10; i++)
        {
            // Reads the first ten weapon items after the relaunch and keeps those marked
            // ItemOwned.
            if (Sprite(Shop + "WeaponModal/Viewport/Content/Item" + i) == "ItemOwned") owned.Add(i);
        }
        Assert.Equal(new[] { 3, 5, 7 }, owned);
    }

    [Theory]
    [InlineData(3, "Top1")]
    [InlineData(23, "Top23")]
    public void BuyingASkinUnlocksItWithItsBadgeAndPopup(int item, string name)
    {
        TestEngine.Fresh();
        PlayerPrefs.SetInt("Life", 1000);
        Launch();
        OpenShopAt(0, item);
        Tap(Shop + "AchievementGauge/Buy");
        // Both skins cost 600, leaving 400 of the 1000.
        Assert.Equal(400, PlayerPrefs.GetInt("Life"));
        Assert.Equal(name, Text("UI/ActivePopup/Panel/Name"));
        Assert.Equal("SkinOwned", Sprite(Items + item));
        // The new-skin badge shows on the item. After a relaunch it also shows on the title's skin
        // button until Select clears it.
        Assert.True(Shown(Items + item + "/hasNewSkinIcon"));
        Tap("UI/ActivePopup/Panel/Close");
        Assert.False(Shown("UI/ActivePopup/Panel"));

        TestEngine.Relaunch();
        Launch();
        Assert.True(Shown("UI/TitleUI/SkinButton/hasNewSkinIcon"));
        OpenShopAt(0, item);
        Assert.Equal("SkinOwned", Sprite(Items + item));
        Tap(Shop + "Select");
        Assert.False(Shown("UI/TitleUI/SkinButton/hasNewSkinIcon"));
    }

    [Fact]
    public void TooFewCoinsOrALimitedSkinBuysNothing()
    {
        TestEngine.Fresh();
        Launch();
        OpenShopAt(0, 3);
        // With no Life saved, the buy opens the not-enough-coins panel.
        Tap(Shop + "AchievementGauge/Buy");
        Assert.True(Shown("UI/SkinUI/NoMoneyBg"));
        // Item 0 is the rank skin. Its buy is refused with the limited-reward message, and the
        // video unlock stays 0.
        Tap(Items + "0");
        Tap(Shop + "AchievementGauge/Buy");
        Assert.Equal("当前装扮有限定成就奖励，无法购买！", Text("UI/SkinUI/Text"));
        Assert.Equal(0, PlayerPrefs.GetInt("VideoUnClock"));

        // The limited skin's refusal ends with it: a locked weapon is bought.
        PlayerPrefs.SetInt("Life", 1000);
        Tap(Shop + "ClickButton/Tab1");
        Tap(Shop + "WeaponModal/Viewport/Content/Item5");
        Tap(Shop + "AchievementGauge/Buy");
        Assert.Equal(850, PlayerPrefs.GetInt("Life"));
    }

    [Fact]
    public void AnOwnedOutfitDropsThePriceOfTheItemsPreviewedBeforeIt()
    {
        TestEngine.Fresh();
        // Outfits 0 and 1 are owned. Weapon 5 still shows 150, and outfit 1 shows Select instead
        // of a price.
        PlayerPrefs.SetString("SkinTao_Get", "0,1");
        Launch();
        OpenShopAt(1, 5);
        Assert.Equal("150", Price);
        Tap(Shop + "ClickButton/Tab5");
        Tap(Shop + "OutfitModal/Viewport/Content/Item1");
        Assert.Null(Price);
        Assert.True(Shown(Shop + "Select"));
    }

    [Fact]
    public void RankingUpUnlocksTheRankSkins()
    {
        TestEngine.Fresh();
        Launch();
        // 2700 exp ranks the player up far enough to unlock Top20 but not Top21, and the unlock is
        // named in the popup.
        ScoreManager.Instance.RecordRound(1, 2700, 0);
        Assert.Equal("Top20", Text("UI/ActivePopup/Panel/Name"));
        // The condition passed in returns false, so a true IsAchieved reflects the stored unlock
        // rather than this condition.
        Assert.True(AchievementManager.Get("__Default").MakeNewAchievement("Top20", "达到", () => false, "Default").IsAchieved);
        Assert.False(AchievementManager.Get("__Default").MakeNewAchievement("Top21", "达到", () => false, "Default").IsAchieved);
    }

    [Fact]
    public void AnAppliedSkinIsWornAgainOnTheNextLaunch()
    {
        TestEngine.Fresh();
        PlayerPrefs.SetInt("Life", 1000);
        Launch();
        OpenShopAt(0, 3);
        Tap(Shop + "AchievementGauge/Buy");
        // Select puts the skin on the player and on the title's model viewer and closes the shop;
        // both come back after a relaunch.
        Tap(Shop + "Select");
        Assert.StartsWith("Top1", Worn);
        Assert.StartsWith("Top1", EngineLoop.Find("IslandInTitle/ModelViewer").transform.GetChild(0).name);
        Assert.False(Shown("UI/SkinUI"));

        TestEngine.Relaunch();
        Launch();
        Assert.StartsWith("Top1", Worn);
        Assert.StartsWith("Top1", EngineLoop.Find("IslandInTitle/ModelViewer").transform.GetChild(0).name);
    }

    [Theory]
    [InlineData(0, 30, "Top30")]
    [InlineData(5, 0, "Top12")]  // an outfit is worn on its skin, and not saved as the outfit worn
    public void ATriedSkinIsWornWithoutBeingChosen(int tab, int item, string worn)
    {
        TestEngine.Fresh();
        Launch();
        OpenShopAt(tab, item);
        // Try puts the item on and goes straight to the lineup. It sets TryUsing and leaves the
        // selected skin and IsTao unchanged.
        Tap(Shop + "Try");
        Assert.True(Shown("UI/MatchingUI"));
        Assert.StartsWith(worn, Worn);
        Assert.Equal("Default", SkinManager.Instance.GetSelectedSkin("Character").Name);
        Assert.Equal(0, PlayerPrefs.GetInt("IsTao"));
        Assert.True(ClickObject.TryUsing);
    }

    [Fact]
    public void CancelGoesBackToTheTitle()
    {
        TestEngine.Fresh();
        Launch();
        OpenShopAt(2, 4);
        // Cancel closes the shop and leaves the default skin worn, not the previewed back item.
        Tap(Shop + "Cancel");
        Assert.False(Shown("UI/SkinUI"));
        Assert.True(Shown("UI/AllShowUI"));
        Assert.StartsWith("Default", Worn);
    }
}
