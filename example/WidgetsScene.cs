/*
 * Builds a small UI tree in code with the framework's widgets wired as a scene would hold them,
 * then runs a script that tries the storage, condition, main-thread and layout helpers. Build
 * makes a root object, a hidden rate dialog with five stars, purchase, restore and long-press
 * buttons and a three-column grid, and fills their serialized fields by name through
 * Inspector.Set. The last object it makes carries the MainThreadActionContainer and the
 * WidgetsExample script. That script receives the dialog and the grid and, from Start, prints what
 * each helper returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using HyperCasual;
using HyperCasual.Conditions;
using HyperCasual.Storages;
using HyperCasual.Store.Purchase;
using HyperCasual.Store.Rate;
using HyperCasual.UI;
using UnityEngine;
using UnityEngine.UI;

// The framework's one short example: its widgets placed as a game would place them.
public static class WidgetsScene
{
    public static void Build()
    {
        var ui = Ui("UI", null, 1080, 1920);
        var scaler = ui.AddComponent<CanvasScaler>();

        var dialog = Ui("RateDialog", ui, 900, 600);
        // The object is deactivated before RateDialog is added, so Unity runs none of the
        // component's Awake or OnEnable until it is activated. By then Inspector.Set below has
        // filled the component's fields.
        dialog.SetActive(false);
        var rate = dialog.AddComponent<RateDialog>();
        var background = Ui("Background", dialog, 900, 600);
        background.AddComponent<Image>();
        // The background covers the whole 900x600 dialog, so a click that misses the stars lands
        // here and goes to PostponeToRate.
        background.AddComponent<Button>().onClick.AddListener(rate.PostponeToRate);
        var title = Ui("Title", dialog, 800, 100).AddComponent<Text>();
        var stars = new List<RateStar>();
        for (var i = 0; i < 5; i++)
        {
            var star = Ui("Star" + (i + 1), dialog, 120, 120);
            var starComponent = star.AddComponent<RateStar>();
            Inspector.Set(starComponent, "sprite", star.AddComponent<Image>());
            Inspector.Set(starComponent, "index", i);
            // Each pointer event is a RateStarEvent holding one int listener that forwards to the
            // matching RateDialog handler; StarEvent builds it.
            Inspector.Set(starComponent, "onPointerDown", StarEvent(rate.OnPointerDownAtStar));
            Inspector.Set(starComponent, "onPointerEnter", StarEvent(rate.OnPointerEnterAtStar));
            Inspector.Set(starComponent, "onPointerUp", StarEvent(rate.OnPointerUpAtStar));
            Inspector.Set(starComponent, "onPointerExit", StarEvent(rate.OnPointerExitAtStar));
            stars.Add(starComponent);
        }
        Inspector.Set(rate, "activeSprite", new Sprite { name = "StarOn" });
        Inspector.Set(rate, "inactiveSprite", new Sprite { name = "StarOff" });
        Inspector.Set(rate, "canvas", scaler);
        Inspector.Set(rate, "background", background.GetComponent<Button>());
        Inspector.Set(rate, "titleLabel", title);
        Inspector.Set(rate, "stars", stars);

        var buy = Ui("BuyButton", ui, 400, 160);
        buy.AddComponent<Image>();
        buy.AddComponent<Button>();
        var purchase = buy.AddComponent<PurchaseButton>();
        // The Unity IAP adapter answers only ids that are keys of ProductCatalog.Products; for any
        // other id its LoadProductInfo reports InvalidItem.
        Inspector.Set(purchase, "unityProductId", "remove_ads");
        Inspector.Set(purchase, "titleLabel", Ui("Title", buy, 400, 50).AddComponent<Text>());
        Inspector.Set(purchase, "descriptionLabel", Ui("Description", buy, 400, 50).AddComponent<Text>());
        Inspector.Set(purchase, "priceLabel", Ui("Price", buy, 400, 50).AddComponent<Text>());
        purchase.onChangeButtonState.AddListener(state => Console.WriteLine("[example] buy button: " + state));
        purchase.onPurchaseComplete.AddListener(p => Console.WriteLine("[example] bought " + p.UnityProductId));
        purchase.onPurchaseFailed.AddListener((p, error) => Console.WriteLine("[example] purchase of " + p.UnityProductId + " failed: " + error));

        var restore = Ui("RestoreButton", ui, 400, 160);
        restore.AddComponent<Image>();
        restore.AddComponent<Button>();
        // This enum value tells RestoreButton to turn off the Button's interactivity on platforms
        // it treats as unsupported.
        Inspector.Set(restore.AddComponent<RestoreButton>(), "actionOnNonSupported", RestoreButton.ActionOnNonSupported.DisableButtonInteractive);

        var longPress = Ui("LongPress", ui, 400, 160);
        longPress.AddComponent<Image>();
        longPress.AddComponent<Button>();
        longPress.AddComponent<LongPressButton>().onLongPress.AddListener(() => Console.WriteLine("[example] long press"));

        // The grid is 1000 units wide with three fixed columns and 20-unit spacing. The 100x150
        // cell size is only a starting value, which PrintGrid reads back after a frame.
        var grid = Ui("Grid", ui, 1000, 1000).AddComponent<ResizedGridLayoutGroup>();
        grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        grid.constraintCount = 3;
        grid.spacing = new Vector2(20, 20);
        grid.cellSize = new Vector2(100, 150);
        for (var i = 1; i <= 6; i++)
        {
            Ui("Cell" + i, grid.gameObject, 100, 150).AddComponent<Image>();
        }

        var example = new GameObject("Example");
        // Added here because WidgetsExample.Start queues work through
        // MainThreadActionContainer.Instance.
        example.AddComponent<MainThreadActionContainer>();
        var script = example.AddComponent<WidgetsExample>();
        script.rateDialog = rate;
        script.grid = grid;
    }

    static GameObject Ui(string name, GameObject parent, float width, float height)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            // With worldPositionStays false, the child keeps its local position, rotation and
            // scale as created instead of being adjusted for the parent.
            go.transform.SetParent(parent.transform, false);
        }
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
        return go;
    }

    static RateStar.RateStarEvent StarEvent(UnityEngine.Events.UnityAction<int> handler)
    {
        var e = new RateStar.RateStarEvent();
        e.AddListener(handler);
        return e;
    }
}

// The example's own script: shows the rate dialog and prints what the framework's other jobs give.
public class WidgetsExample : MonoBehaviour
{
    /// <summary>
    /// Both fields are assigned by WidgetsScene.Build before Start runs.
    /// </summary>
    public RateDialog rateDialog;
    public ResizedGridLayoutGroup grid;
    bool rateAnswerPrinted;

    void Start()
    {
        rateDialog.Show("Do you enjoy the widgets?");

        // The two writes are grouped in one multi-key scope; each run adds one to the stored
        // launches value.
        var store = KeyValueStore.Get("Widgets");
        store.SetMultiKeysScope(() =>
        {
            store.Set("launches", store.GetInt("launches") + 1);
            store.Set("greeting", "hello");
        });
        store.Load();
        Console.WriteLine("[example] storage: launches=" + store.GetInt("launches") + " greeting=" + store.GetString("greeting"));

        // Pairs a 30-second span with LessThanOrEqualTo; the next condition pairs 86400 seconds,
        // one day, with GreaterThanOrEqualTo.
        var fromOpen = new IntervalFromOpenCondition(UnityTimeSpan.CreateFromTotalSeconds(30), Calculator.CompareOperation.LessThanOrEqualTo);
        Console.WriteLine("[example] from open " + fromOpen + ": " + fromOpen.IsSatisfied());
        var fromInstall = new IntervalFromInstallCondition(UnityTimeSpan.CreateFromTotalSeconds(86400), Calculator.CompareOperation.GreaterThanOrEqualTo);
        Console.WriteLine("[example] from install " + fromInstall + ": " + fromInstall.IsSatisfied());
        var chance = new ProbabilityCondition(0.5f);
        Console.WriteLine("[example] " + chance + ": " + chance.IsSatisfied());

        // Captured on the main thread so the queued action can compare it with the thread it
        // actually runs on.
        var mainThread = Thread.CurrentThread;
        var worker = new Thread(() => MainThreadActionContainer.Instance.AddActionOnUpdate(() =>
            Console.WriteLine("[example] queued from another thread, ran on the main thread: " + (Thread.CurrentThread == mainThread))));
        worker.Start();
        // Join waits only until the action is queued. The action itself runs later, during a
        // main-thread update of the container, and prints whether it ran on mainThread.
        worker.Join();

        StartCoroutine(PrintGrid());
    }

    IEnumerator PrintGrid()
    {
        // Waiting until the end of the frame lets that frame's layout run before cellSize is read.
        yield return new WaitForEndOfFrame();
        Console.WriteLine("[example] grid 1000 wide, 3 columns, spacing 20: cells " + grid.cellSize.x + "x" + grid.cellSize.y);
    }

    void Update()
    {
        // Unity's overloaded == makes a destroyed RateDialog compare equal to null, so this fires
        // on the first frame after the dialog is destroyed.
        if (rateDialog == null && !rateAnswerPrinted)
        {
            rateAnswerPrinted = true;
            Console.WriteLine("[example] rate answer: score " + RateManager.Instance.Score + ", postponed " + RateManager.Instance.IsPostponed);
        }
    }
}
