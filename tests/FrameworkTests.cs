using System;
using System.Collections.Generic;
using System.Threading;
using HyperCasual;
using HyperCasual.Conditions;
using HyperCasual.Storages;
using HyperCasual.Store.Purchase;
using HyperCasual.Store.Rate;
using HyperCasual.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Shares the Engine collection with GamePartsTests, so xUnit runs these classes one at a time
/// rather than in parallel; both drive the same static engine through EngineLoop, PlayerPrefs and
/// the managers' Instance properties.
/// </summary>
[Collection("Engine")]
public class FrameworkTests
{
    /// <summary>
    /// Runs one Frame after StartScene, so each widget test begins from a started scene that has
    /// already had a frame before it looks anything up or sends input.
    /// </summary>
    static void StartWidgets()
    {
        WidgetsScene.Build();
        EngineLoop.StartScene(typeof(HyperCasual.User.UserDataManager));
        EngineLoop.Frame();
    }

    /// <summary>
    /// Paths are slash-separated from a root object, as in "UI/RateDialog/Star2"; the rate test
    /// relies on a null result once the dialog is gone.
    /// </summary>
    static GameObject Find(string path) => EngineLoop.Find(path);

    /// <summary>
    /// Logs each call the purchase manager makes on a registered IPurchaseButton as "update", "on"
    /// or "off", so the whole order of calls can be compared in one assertion.
    /// </summary>
    class RecordingButton : IPurchaseButton
    {
        public List<string> Calls = new List<string>();
        public void UpdateButton() => Calls.Add("update");
        public void EnableButton(bool enable) => Calls.Add(enable ? "on" : "off");
    }

    [Fact]
    public void RatePressDragReleaseRecordsScoreAndCloses()
    {
        TestEngine.Fresh();
        StartWidgets();
        // Press on Star2, drag into Star4 and release there: the score follows the pointer while
        // it is pressed, so 4 is recorded, and the later tap on Star1 must not change it.
        PointerInput.Press(Find("UI/RateDialog/Star2"));
        PointerInput.Enter(Find("UI/RateDialog/Star4"));
        PointerInput.Release(Find("UI/RateDialog/Star4"));
        PointerInput.Tap(Find("UI/RateDialog/Star1"));
        // The dialog is checked only after a Frame has run; by then Find must no longer see it,
        // and no postponement may be recorded.
        EngineLoop.Frame();
        Assert.Equal(4, RateManager.Instance.Score);
        Assert.False(RateManager.Instance.IsPostponed);
        Assert.Null(Find("UI/RateDialog"));
    }

    [Fact]
    public void RateHoverWithoutPressDoesNothingScoresClampAndPostponeIsRecorded()
    {
        TestEngine.Fresh();
        StartWidgets();
        var dialog = Find("UI/RateDialog").GetComponent<RateDialog>();
        // Hovering Star5 with no press held leaves RateScore at 1, the value it is expected to
        // start with.
        PointerInput.Enter(Find("UI/RateDialog/Star5"));
        Assert.Equal(1, dialog.RateScore);
        // Star numbers are clamped to 1..5, so pressing star 9 gives 5. Entering star -4
        // afterwards gives 1, and that enter counts because the press on star 9 is still held.
        dialog.OnPointerDownAtStar(9);
        Assert.Equal(5, dialog.RateScore);
        dialog.OnPointerEnterAtStar(-4);
        Assert.Equal(1, dialog.RateScore);
        // Tapping the backdrop instead of a star postpones the dialog, and the recorded score
        // stays 0.
        PointerInput.Tap(Find("UI/RateDialog/Background"));
        Assert.True(RateManager.Instance.IsPostponed);
        Assert.Equal(0, RateManager.Instance.Score);
    }

    [Fact]
    public void PurchaseIsDeclinedUnpaidAndTheButtonComesBack()
    {
        TestEngine.Fresh();
        StartWidgets();
        var buy = Find("UI/BuyButton").GetComponent<PurchaseButton>();
        var states = new List<PurchaseButton.ButtonState>();
        PurchaseManager.Error? error = null;
        buy.onChangeButtonState.AddListener(states.Add);
        buy.onPurchaseFailed.AddListener((p, e) => error = e);
        // Without StandInBilling.MarkPaid, the purchase is expected to fail with StoreError. The
        // button goes through Processing back to Unpurchased and becomes clickable again.
        PointerInput.Tap(buy.gameObject);
        Assert.Equal(new[] { PurchaseButton.ButtonState.Processing, PurchaseButton.ButtonState.Unpurchased }, states);
        Assert.Equal(PurchaseManager.Error.StoreError, error);
        Assert.True(buy.GetComponent<Button>().interactable);
        // remove_ads is the product the BuyButton buys, so this checks that nothing became owned.
        Assert.False(PurchaseManager.Instance.HasProduct("remove_ads"));
    }

    [Fact]
    public void PaidProductIsOwnedAndKeptForTheNextLaunch()
    {
        TestEngine.Fresh();
        StartWidgets();
        // Marking remove_ads as paid before the tap makes the purchase succeed, so the button ends
        // Purchased and stays disabled.
        StandInBilling.MarkPaid("remove_ads");
        var buy = Find("UI/BuyButton").GetComponent<PurchaseButton>();
        PointerInput.Tap(buy.gameObject);
        Assert.Equal(PurchaseButton.ButtonState.Purchased, buy.State);
        Assert.False(buy.GetComponent<Button>().interactable);

        // The saved purchase string is captured so the test can check that registering an already
        // owned product again does not alter it.
        var saved = PlayerPrefs.GetString("PurchaseDataKey");
        // A second PurchaseManager, created and initialised by hand, stands for the next launch;
        // it must find the product by reading the same PlayerPrefs.
        var nextLaunch = ScriptableObject.CreateInstance<PurchaseManager>();
        nextLaunch.Init();
        Assert.True(nextLaunch.HasProduct("remove_ads"));
        nextLaunch.RegisterPurchasedProduct(nextLaunch.GetProductInfo("remove_ads"));
        Assert.Equal(saved, PlayerPrefs.GetString("PurchaseDataKey"));
    }

    [Fact]
    public void ManagerDisablesButtonsWhileBuyingAndRefreshesThemOnlyOnSuccess()
    {
        TestEngine.Fresh();
        // Uses PurchaseManager.Instance without the widgets scene, so only RecordingButton sees
        // the button calls.
        var manager = PurchaseManager.Instance;
        var button = new RecordingButton();
        manager.AddButton(button);
        manager.Purchase("remove_ads", p => { }, (p, e) => { });
        // An unpaid purchase gives on, off, on: the button is disabled while buying and enabled
        // again, and no update follows.
        Assert.Equal(new[] { "on", "off", "on" }, button.Calls);

        StandInBilling.MarkPaid("remove_ads");
        button.Calls.Clear();
        manager.Purchase("remove_ads", p => { }, (p, e) => { });
        // A paid purchase gives off, on and then update, so UpdateButton runs only after a
        // successful purchase.
        Assert.Equal(new[] { "off", "on", "update" }, button.Calls);
        // A null success callback is rejected with ArgumentNullException even though a failure
        // callback is supplied.
        Assert.Throws<ArgumentNullException>(() => manager.Purchase("remove_ads", null, (p, e) => { }));
    }

    [Fact]
    public void RestoreIsNotSupportedOnThisPlatform()
    {
        TestEngine.Fresh();
        StartWidgets();
        var restore = Find("UI/RestoreButton");
        // The restore button is shown but not clickable, and a direct RestorePurchases call
        // reports NotSupported through its error callback.
        Assert.True(restore.activeSelf);
        Assert.False(restore.GetComponent<Button>().interactable);
        PurchaseManager.Error? error = null;
        PurchaseManager.Instance.RestorePurchases(() => { }, e => error = e);
        Assert.Equal(PurchaseManager.Error.NotSupported, error);
    }

    [Fact]
    public void LongPressFiresOnceAfterASecondAndNotWhenReleasedSooner()
    {
        TestEngine.Fresh();
        StartWidgets();
        var go = Find("UI/LongPress");
        var fired = 0;
        go.GetComponent<LongPressButton>().onLongPress.AddListener(() => fired++);
        PointerInput.Press(go);
        EngineLoop.Run(0.5f);
        PointerInput.Release(go);
        // The 1 s run after an early release at 0.5 s checks that the interrupted hold does not
        // fire later on its own.
        EngineLoop.Run(1f);
        Assert.Equal(0, fired);
        PointerInput.Press(go);
        // Holding for 2 s passes the 1 s threshold twice over, yet the long press must fire
        // exactly once.
        EngineLoop.Run(2f);
        Assert.Equal(1, fired);
    }

    [Fact]
    public void GridCellsFollowTheContainerWidthKeepingTheirAspect()
    {
        TestEngine.Fresh();
        StartWidgets();
        var grid = Find("UI/Grid").GetComponent<ResizedGridLayoutGroup>();
        // Both sizes keep a 2:3 width-to-height ratio: 320 by 480 at first, then 220 by 330 once
        // the container is 700 wide. The new size is expected only after one Frame has run.
        Assert.Equal(new Vector2(320, 480), grid.cellSize);
        ((RectTransform)grid.transform).sizeDelta = new Vector2(700, 1000);
        EngineLoop.Frame();
        Assert.Equal(new Vector2(220, 330), grid.cellSize);
    }

    [Fact]
    public void KeyValueStoreSavesToAFileAndLoadDiscardsUnsavedChanges()
    {
        TestEngine.Fresh();
        var store = KeyValueStore.Get("Test");
        // With the default AutoSave, each Set reaches ObjectStorage.Default at once, which a
        // separate KeyValueStoreRepository reading "Test" shows.
        store.Set("count", 1);
        store.Set("name", "ada");
        var reread = new KeyValueStoreRepository(ObjectStorage.Default).Get("Test");
        Assert.Equal(1, reread.GetInt("count"));
        Assert.Equal("ada", reread.GetString("name"));

        // With AutoSave off, Set changes only the in-memory value, so Load brings back the saved
        // 1.
        store.AutoSave = false;
        store.Set("count", 2);
        store.Load();
        Assert.Equal(1, store.GetInt("count"));

        // AutoSave is still off here, yet the emptied store is expected to be in storage.
        store.RemoveAll();
        Assert.False(new KeyValueStoreRepository(ObjectStorage.Default).Get("Test").HasKey("name"));
    }

    [Fact]
    public void KeyValueStoreFallsBackWhenTextDoesNotParse()
    {
        TestEngine.Fresh();
        var store = KeyValueStore.Get();
        // "abc" parses as neither a number nor a bool, so each typed getter returns the fallback
        // it is given: 7, 1.5 and true.
        store.Set("word", "abc");
        Assert.Equal(7, store.GetInt("word", 7));
        Assert.Equal(1.5f, store.GetFloat("word", 1.5f));
        Assert.True(store.GetBool("word", true));
        // Get<int> without a fallback gives 0 for text that does not parse, a missing key gives
        // its fallback of 3, and Get<string> returns the text unchanged.
        Assert.Equal(0, store.Get<int>("word"));
        Assert.Equal(3, store.GetInt("missing", 3));
        Assert.Equal("abc", store.Get<string>("word"));
    }

    [Fact]
    public void ConditionsCompareTimeSinceOpenAndInstall()
    {
        TestEngine.Fresh();
        // The check is 30 s since open with <=, so it holds at start and fails after 31 s of
        // EngineLoop.Run; the time it measures follows the engine loop.
        var firstHalfMinute = new IntervalFromOpenCondition(UnityTimeSpan.CreateFromTotalSeconds(30), Calculator.CompareOperation.LessThanOrEqualTo);
        Assert.True(firstHalfMinute.IsSatisfied());
        EngineLoop.Run(31);
        Assert.False(firstHalfMinute.IsSatisfied());
        Assert.Equal("[IntervalCondition<=00:00:30]", firstHalfMinute.ToString());

        // 86400 s is one day, so a fresh install fails >= 86400. Writing an install time two days
        // back (172800 s) as DateTime ticks under UserDataManager.InstallTime makes it pass.
        var afterADay = new IntervalFromInstallCondition(UnityTimeSpan.CreateFromTotalSeconds(86400), Calculator.CompareOperation.GreaterThanOrEqualTo);
        Assert.False(afterADay.IsSatisfied());
        PlayerPrefs.SetString("UserDataManager.InstallTime", DateTime.UtcNow.AddDays(-2).Ticks.ToString());
        Assert.True(afterADay.IsSatisfied());
    }

    [Fact]
    public void ProbabilityZeroNeverPassesAndOneAlwaysDoes()
    {
        TestEngine.Fresh();
        // Each check is a new random trial, so the test repeats it 200 times; at 0 and 1 no trial
        // may ever pass or fail, respectively.
        for (var i = 0; i < 200; i++)
        {
            Assert.False(new ProbabilityCondition(0).IsSatisfied());
            Assert.True(new ProbabilityCondition(1).IsSatisfied());
        }
    }

    [Fact]
    public void WorkQueuedFromAnotherThreadRunsOnTheMainThreadNextFrame()
    {
        TestEngine.Fresh();
        // With two containers in one scene, after the first frame the first is the Instance and
        // the second is destroyed, as the Unity-style null comparison shows.
        var first = new GameObject("Queue").AddComponent<MainThreadActionContainer>();
        var second = new GameObject("Copy").AddComponent<MainThreadActionContainer>();
        EngineLoop.StartScene();
        EngineLoop.Frame();
        Assert.Same(first, MainThreadActionContainer.Instance);
        Assert.True(second == null);

        var main = Thread.CurrentThread;
        Thread ranOn = null;
        // The action is queued from a worker thread and does not run during Join; it runs on the
        // test's own thread at the next Frame.
        var worker = new Thread(() => MainThreadActionContainer.Instance.AddActionOnUpdate(() => ranOn = Thread.CurrentThread));
        worker.Start();
        worker.Join();
        Assert.Null(ranOn);
        EngineLoop.Frame();
        Assert.Same(main, ranOn);
    }
}
