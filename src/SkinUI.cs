/*
 * Runs a dress-up shop screen with six pages of buttons: character skins on page 0, four item
 * groups on pages 1 to 4, and whole outfits on page 5. A click goes to OnClickSelectSekinButton,
 * which dresses one of three preview models, records the chosen button for each group and prices
 * locked choices into Allprice. OnClickBuy charges the PlayerPrefs "Life" balance and appends
 * owned indices to comma-separated PlayerPrefs lists, which UpdateSkinUIFromStatus reads back to
 * repaint button sprites. OnClickChangeSkinModel and TryUseSkinChange turn the dressed preview
 * into a real skin through SkinManager, and SkinOnClick must open a page before its buttons are
 * clicked.
 */
using HyperCasual;
using UniRx;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using HyperCasual.User;
using System.Linq;
using System;
using HyperCasual.User.AchievementSystem;
using Object = UnityEngine.Object;

/// <summary>
/// A singleton panel whose state lives in the fields below and persists between clicks. A preview
/// built over several clicks, one item per group plus a skin, is therefore bought in a single
/// OnClickBuy call.
/// </summary>
public class SkinUI : SingletonMonoBehaviour<SkinUI>
{
    // 皮肤图标
    public class SkinUIData
    {
        /// <summary>
        /// There is one entry per Character skin that has a prefab, in skin group order.
        /// achievement is null when the skin has none, and the sprite logic then treats that skin
        /// as unlocked.
        /// </summary>
        public Achievement achievement;
        public Model skinUiInstance;
        public Skin skin;
        public SkinData skinData;
        /// <summary>
        /// The first child of the skin's button; it is shown while the skin reports IsNew.
        /// </summary>
        public GameObject newSkinIcon;
    }

    /// <summary>
    /// Set after a status refresh when any listed skin reports IsNew. It is recomputed only while
    /// the current snap object is named SkinModal.
    /// </summary>
    public bool HasUnusedSkin { get; private set; }

    [SerializeField] ScrollSnap scrollSnap;
    [SerializeField] Text SkinNameText;
    /// <summary>
    /// SkinSelectorBase starts as the serialized parent that receives the skin buttons built in
    /// Start. It is later repointed to the button container of whichever page is open, and
    /// OnClickSelectSekinButton reads the clicked button through it.
    /// </summary>
    [SerializeField] Transform wrap, SkinSelectorBase, SkinSelectButtonPrefab, ColorSelectorBase;
    [SerializeField] AchievementGauge achievementGauge;
    [SerializeField] Button SelectSkinButton;

    /// <summary>
    /// The index into skinDataList of the skin the preview wears. OnClickChangeSkinModel and
    /// TryUseSkinChange build the real skin from this entry unless an outfit overrides it.
    /// </summary>
    private int skinSelectIndex = 0;
    /// <summary>
    /// Page 0 holds skins, and pages 1 to 4 hold the item groups whose owned lists are
    /// SkinWeapon_Get, SkinBack_Get, SkinHead_Get and SkinFace_Get. Page 5 holds the outfits stored
    /// in SkinTao_Get. Each page keeps its buttons under its first child's first child.
    /// </summary>
    [SerializeField] ScrollSnap[] SkinscrollSnap = new ScrollSnap[6];
    /// <summary>
    /// Tab sprites: SkinBtnConSprite gives each tab its idle look in tab order, and SkinBtnSprite
    /// gives the highlighted look of the tab with the same index.
    /// </summary>
    [SerializeField] Sprite[] SkinBtnConSprite = new Sprite[6];
    [SerializeField] Sprite[] SkinBtnSprite = new Sprite[6];

    /// <summary>
    /// Filled once in Start and never reordered, so list positions stay fixed for the
    /// button-to-entry mapping used throughout.
    /// </summary>
    List<SkinUIData> skinDataList = new List<SkinUIData>();
    /// <summary>
    /// The outfit being previewed, 0 to 2, or -1 for none. On opening it is loaded from the saved
    /// IsTao value minus one.
    /// </summary>
    private int changeSkinIndex = -1;

    private SkinGroup CharacterSkinGroup;

    /// <summary>
    /// The list index the skin page scrolls to when the panel opens. It is updated when a locked
    /// skin is clicked.
    /// </summary>
    int currentIndex;
    private int index;

    /// <summary>
    /// The chosen button for each group, where -1 means nothing to record for that group.
    /// BuySkinIndex holds a skin page button index, not a list index, and OnClickBuy converts it.
    /// </summary>
    private int BuySkinIndex = -1;
    private int WeaponIndex = -1;
    private int BackIndex = -1;
    private int HeadIndex = -1;
    private int FaceIndex = -1;
    private int TaoIndex = -1;
    /// <summary>
    /// Three preview models, of which normally exactly one is active and carries the clothes being
    /// tried. Outfit button N shows model N, and skin buttons pick a model by index range.
    /// </summary>
    public GameObject[] showModel = new GameObject[3];
    /// <summary>
    /// Set to false while one of the two limited skins (skin buttons 0 and 1) is chosen, which
    /// makes OnClickBuy refuse with a message.
    /// </summary>
    private bool canbuy = true;

    /// <summary>
    /// Button sprites by state: element 0 marks what is worn, 1 marks owned and 2 marks locked. A
    /// button counts as locked when its sprite name equals element 2's name, so element 2 must not
    /// share its name with the other state sprites. SkinTeClock serves the two limited skin buttons
    /// and SkinFaceClock serves pages 1 to 5.
    /// </summary>
    [SerializeField] Sprite[] SkinClock = new Sprite[3];
    [SerializeField] Sprite[] SkinTeClock = new Sprite[3];
    [SerializeField] Sprite[] SkinFaceClock = new Sprite[3];
    /// <summary>
    /// Allprice is the total that is shown and charged. Each group's price stays in its field
    /// across clicks until the group is toggled off, an outfit reset clears it, or a purchase
    /// completes.
    /// </summary>
    private int Allprice;
    private int SkinPrice;
    private int Weaponprice;
    private int Backprice;
    private int Headprice;
    private int Faceprice;
    /// <summary>
    /// Set to true after an outfit click. The next click on any page then first restores the
    /// player's own model and clears all prices.
    /// </summary>
    private bool UseTao;
    /// <summary>
    /// Addmoney is the signed amount still to animate on the coin counter. Both fields are static,
    /// so every instance shares the same counter.
    /// </summary>
    public static int Addmoney = 0;
    /// <summary>
    /// The coin value currently displayed, as a float so small per-frame steps accumulate.
    /// </summary>
    private static float Nowmoney;
    public Text money;

    /// <summary>
    /// The model currently shown on the title island: the first child of ModelViewer under
    /// IslandInTitle. It is cached when the panel opens and again after a skin change.
    /// </summary>
    private GameObject playerShow;
    [SerializeField] GameObject player;
    /// <summary>
    /// This holds the reference rigs. CameraS has one child per skin list entry, which supplies the
    /// body material. In CameraW, CameraB and CameraH, each child's first child has a name that
    /// identifies an item. CameraTM has one child per outfit.
    /// </summary>
    public GameObject SkinCamera;

    // 顔色
    Color selectedColor;

    void Start()
    {
        // These subscriptions are made before Start deactivates the object. They are not tied to
        // its active state, so they still fire, and the SkinUI start handler reactivates the panel
        // through OpenUI.
        StateManager.Title.OnStart
            .Subscribe(_ =>
            {
                // Repaints the button states each time the title screen starts, so purchases and
                // skin changes made here appear on the next visit.
                UpdateSkinUIFromStatus();
            });

        StateManager.SkinUI.OnStart
            .Subscribe(_ =>
            {
                index = 0;
                OpenUI();
                // The player's worn model is the first child of this ModelViewer child, and its
                // name decides which preview model is shown.
                playerShow = GameObject.Find("IslandInTitle").transform.Find("ModelViewer").GetChild(0).gameObject;
                //看一下被选中的皮肤
                SkinSelectorBase = SkinscrollSnap[0].transform.GetChild(0).transform.GetChild(0);

                // Opening clears the total and hides both the gauge and the select button, so
                // nothing is buyable or selectable until a button is clicked.
                Allprice = 0;
                achievementGauge.gameObject.SetActive(false);
                SelectSkinButton.gameObject.SetActive(false);
                canbuy = true;

                // IsTao is 0 when no outfit is worn, which gives -1 here. A saved outfit 1 to 3
                // becomes 0 to 2, so the first click on any page resets the preview to
                // showModel[0].
                changeSkinIndex = PlayerPrefs.GetInt("IsTao") - 1;
                money.text = (PlayerPrefs.GetInt("Life")).ToString();
                // Starting Nowmoney at the saved balance keeps Update from animating on open.
                Nowmoney = PlayerPrefs.GetInt("Life");
                // Shows only the preview model whose name matches the player's current model, and
                // copies that model's worn items and materials onto it.
                for (int i = 0; i < showModel.Length; ++i)
                {
                    showModel[i].SetActive(false);
                    if (playerShow.transform.GetChild(0).name == showModel[i].name)
                    {
                        showModel[i].SetActive(true);
                        CopyClothes(playerShow.transform.GetChild(0).gameObject, showModel[i]);
                    }
                }
                // Puts the in-use sprite on the buttons of everything the player currently wears.
                ChangeUseUI(playerShow.transform.GetChild(0).gameObject);
                int j = 0;
                // Resets every tab to its idle sprite. Tab j gets SkinBtnConSprite[j], so the
                // array needs an entry for each tab.
                foreach (Transform t1 in transform.Find("MainPanel").Find("ClickButton").transform)
                {
                    t1.gameObject.GetComponent<Image>().sprite = SkinBtnConSprite[j++];
                    t1.gameObject.GetComponent<Image>().SetNativeSize();
                }
                // Opening always lands on page 0 with tab 0 highlighted, which matches the
                // SkinSelectorBase set above.
                for (int i = 0; i < SkinscrollSnap.Length; i++)
                {
                    SkinscrollSnap[i].gameObject.SetActive(false);
                }
                scrollSnap = SkinscrollSnap[0];
                SkinscrollSnap[0].gameObject.SetActive(true);
                //脸型
                transform.Find("MainPanel").Find("ClickButton").GetChild(0).GetComponent<Image>().sprite = SkinBtnSprite[0];
                transform.Find("MainPanel").Find("ClickButton").GetChild(0).GetComponent<Image>().SetNativeSize();
            });

        StateManager.SkinUI.OnEnd
            .Subscribe(_ =>
            {
                index = 0;
                CloseUI();
            });

        // Collapses the panel to a thousandth of its height so that OpenUI can tween it back to
        // full size.
        wrap.localScale = new Vector3(1, 1 / 1000f, 1);
        gameObject.SetActive(false);
        // 皮膚
        HyperCasual.User.SkinManager skinManager = SettingsObject<HyperCasual.User.SkinManager>.Instance;
        Skin selectedSkin = skinManager.GetSelectedSkin("Character");
        CharacterSkinGroup = skinManager.GetSkinGroup("Character");

        int colorIndex = 0;
        // Builds one button and one small 3D icon for each skin that has a prefab. Skins without
        // one are skipped, so a skin's list index can be lower than its index in the group.
        foreach (Skin skin in CharacterSkinGroup.Skins)
        {
            // 表示用のアイコンを生成
            SkinData skinData = skin.Obj as SkinData;

            if (skinData.SkinPrefab == null)
            {
                continue;
            }

            // The buttons go under the serialized SkinSelectorBase, before any page switch
            // repoints it, and they start hidden.
            Transform singleSkinIconTransform = Instantiate(SkinSelectButtonPrefab, SkinSelectorBase);
            singleSkinIconTransform.gameObject.SetActive(false);
            Model instance = Instantiate(skinData.SkinPrefab, singleSkinIconTransform);
            // Icon pose: 50 units along -Z, turned 145 degrees about Y and scaled up 40 times,
            // with shadows turned off on the root and on every child renderer.
            instance.transform.localPosition = Vector3.back * 50;
            instance.transform.rotation = Quaternion.Euler(0, 145, 0);
            instance.transform.localScale = Vector3.one * 40;

            instance.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            MeshRenderer[] meshrenders = instance.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer meshrender in meshrenders)
            {

                meshrender.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            }

            // colorIndex advances only for skins that are kept, so the third listed skin gets
            // color 2 even when earlier skins were skipped.
            instance.SetColor(SkinManager.Instance.GetColorByIndex(colorIndex++));
            AchievementWrapper achievementWrapper = skin.Achievement;
            // The achievement is taken from the wrapper's NewAchievement, or is null when the skin
            // has no wrapper.
            skinDataList.Add(new SkinUIData
            {
                achievement = achievementWrapper != null ? achievementWrapper.NewAchievement : null,
                skinUiInstance = instance,
                skin = skin,
                skinData = skin.Obj as SkinData,
                newSkinIcon = singleSkinIconTransform.transform.GetChild(0).gameObject
            });


        }

        // パネルを開いた際に選択状態にするスキンのindex
        currentIndex = skinDataList.FindIndex(d => d.skin == selectedSkin);

        // デフォルトスキンをベースにしたのでスキンで見つからないことはほぼない。
        if (currentIndex < 0 || skinDataList.Count <= currentIndex)
        {
            // FindIndex gives -1 when the selected skin has no entry, for example when its prefab
            // is missing, and the panel then opens on the first skin.
            currentIndex = 0;
        }

        // すべての塗装色
        foreach (var color in SkinManager.Instance.Colors)
        {
        }

        // The snap control gets one page for each listed skin. SkinOnClick repeats this for
        // whichever page it opens.
        scrollSnap.InitPages(skinDataList.Count);

        // 色選択が開いたままだとドラック判定をしない
        scrollSnap.OnStartDrag += () =>
        {
            ColorSelectorBase.gameObject.SetActive(false);
        };

        scrollSnap.OnFinishSnap += (index) =>
        {
        };

        // When this object is not tagged Player, the selected skin's icon is repainted with the
        // color SkinManager derives from the icon's current color.
        if (gameObject.tag != "Player")
        {
            Color c = skinDataList[currentIndex].skinUiInstance.GetColor();
            selectedColor = SkinManager.Instance.GetSelectedColor(c);
            skinDataList[currentIndex].skinUiInstance.SetColor(selectedColor);
        }
    }
    void Update()
    {
        // Moves the displayed coins toward the saved Life value at 30% of Addmoney per second,
        // then snaps to the exact value and clears Addmoney. For example, after an 800 purchase
        // Addmoney is -800, the counter drops by 240 per second and settles after about 3.3
        // seconds.
        if (Addmoney > 0)
        {

            // The target is reread every frame, so a change to Life during the animation moves its
            // end point.
            if (Nowmoney < PlayerPrefs.GetInt("Life"))
            {
                Nowmoney += Addmoney * Time.deltaTime * 0.3f;
                money.text = ((int)Nowmoney).ToString();
            }
            else
            {
                Addmoney = 0;
                Nowmoney = PlayerPrefs.GetInt("Life");
                money.text = ((int)Nowmoney).ToString();
            }
        }
        else if (Addmoney < 0)
        {
            if (Nowmoney > PlayerPrefs.GetInt("Life"))
            {
                Nowmoney += Addmoney * Time.deltaTime * 0.3f;
                money.text = ((int)Nowmoney).ToString();
            }
            else
            {
                Addmoney = 0;
                Nowmoney = PlayerPrefs.GetInt("Life");
                money.text = ((int)Nowmoney).ToString();
            }
        }
    }
    private void ChangeUseUI(GameObject showModel)
    {

        // Given the player's model, this puts the in-use sprite SkinFaceClock[0] on the buttons of
        // what the model wears. With no outfit saved it checks pages 1 to 4. With an outfit saved
        // as IsTao 1 to 3, it marks only outfit button IsTao minus one.
        if (PlayerPrefs.GetInt("IsTao") == 0)//有装扮时
        {

            // The item groups sit at fixed paths under child 2/2/0. Child 3/0/0/0/4 holds the
            // items matched against CameraW, child 0 those matched against CameraB, and child
            // 1/0/0 those matched against CameraH. An active item marks every button on its page
            // whose rig item has the same name.
            for (int i = 0; i < showModel.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(3).GetChild(0).GetChild(0).GetChild(0).GetChild(4).childCount; i++)//脸型
            {
                if (showModel.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(3).GetChild(0).GetChild(0).GetChild(0).GetChild(4).GetChild(i).gameObject.activeSelf)
                {

                    for (int w = 0; w < SkinCamera.transform.Find("CameraW").childCount; w++)
                    {

                        if (SkinCamera.transform.Find("CameraW").GetChild(w).GetChild(0).name == (showModel.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(3).GetChild(0).GetChild(0).GetChild(0).GetChild(4).GetChild(i).gameObject).name)
                        {
                            SkinscrollSnap[1].transform.GetChild(0).GetChild(0).GetChild(w).GetComponent<Image>().sprite = SkinFaceClock[0];
                        }

                    }
                }
            }
            for (int i = 0; i < showModel.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(0).childCount; i++)//背后
            {
                if (showModel.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(0).GetChild(i).gameObject.activeSelf)
                {

                    for (int e = 0; e < SkinCamera.transform.Find("CameraB").childCount; e++)
                    {

                        if (SkinCamera.transform.Find("CameraB").GetChild(e).GetChild(0).name == (showModel.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(0).GetChild(i).gameObject).name)
                        {
                            SkinscrollSnap[2].transform.GetChild(0).GetChild(0).GetChild(e).GetComponent<Image>().sprite = SkinFaceClock[0];
                        }

                    }
                }
            }
            for (int i = 0; i < showModel.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(1).GetChild(0).GetChild(0).childCount; i++)//头饰
            {
                if (showModel.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(i).gameObject.activeSelf)
                {

                    for (int g = 0; g < SkinCamera.transform.Find("CameraH").childCount; g++)
                    {

                        if (SkinCamera.transform.Find("CameraH").GetChild(g).GetChild(0).name == (showModel.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(i).gameObject).name)
                        {
                            SkinscrollSnap[3].transform.GetChild(0).GetChild(0).GetChild(g).GetComponent<Image>().sprite = SkinFaceClock[0];
                        }

                    }
                }
            }
            // The face renderer is child 1/1, which has an ExampleSwapMaterials list. Its material
            // name is cut to six characters, so only a list material named exactly those six
            // characters matches, and the first match wins. List entries 0 and 1 light buttons 1
            // and 0, and later entries light the button with the same index.
            for (int i = 0; i < showModel.transform.GetChild(1).GetChild(1).GetComponent<ExampleSwapMaterials>().materials.Length; i++)//主体
            {
                if (showModel.transform.GetChild(1).GetChild(1).GetComponent<Renderer>().material.name.Substring(0, 6) == showModel.transform.GetChild(1).GetChild(1).GetComponent<ExampleSwapMaterials>().materials[i].name)
                {
                    if (i == 0)
                    {
                        SkinscrollSnap[4].transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Image>().sprite = SkinFaceClock[0];
                    }
                    else if (i == 1)
                    {
                        SkinscrollSnap[4].transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = SkinFaceClock[0];
                    }
                    else
                        SkinscrollSnap[4].transform.GetChild(0).GetChild(0).GetChild(i).GetComponent<Image>().sprite = SkinFaceClock[0];
                    break;
                }
            }
        }
        else
        {
            // For example, IsTao 2 marks outfit button 1.
            SkinscrollSnap[5].transform.GetChild(0).GetChild(0).GetChild(PlayerPrefs.GetInt("IsTao") - 1).GetComponent<Image>().sprite = SkinFaceClock[0];
        }


    }
    /// <summary>
    /// Dresses model like showModel, where the first parameter is the source. Both renderers under
    /// child 1 take the source's materials. Then, for each of the three item groups, every source
    /// item sets the active state of the first target item with the same name. Target items with no
    /// same-named source keep their state, and source items missing from the target are ignored.
    /// </summary>
    public void CopyClothes(GameObject showModel, GameObject model)
    {
        //主体
        model.transform.GetChild(1).GetChild(0).GetComponent<Renderer>().material = showModel.transform.GetChild(1).GetChild(0).GetComponent<Renderer>().material;
        model.transform.GetChild(1).GetChild(1).GetComponent<Renderer>().material = showModel.transform.GetChild(1).GetChild(1).GetComponent<Renderer>().material;




        // The outer loop runs over the source items and the inner loop over the target items, so
        // the cost is the product of the two child counts for each group.
        for (int i = 0; i < showModel.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(0).childCount; i++)
        {
            //背后


            for (int e = 0; e < model.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(0).childCount; e++)
            {
                if (model.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(0).GetChild(e).name == showModel.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(0).GetChild(i).name)
                {
                    model.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(0).GetChild(e).gameObject.SetActive(showModel.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(0).GetChild(i).gameObject.activeSelf);
                    break;
                }
            }

        }
        for (int i = 0; i < showModel.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(1).GetChild(0).GetChild(0).childCount; i++)
        {



            //头饰
            for (int e = 0; e < model.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(1).GetChild(0).GetChild(0).childCount; e++)
            {
                if (model.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(e).name == showModel.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(i).name)
                {
                    model.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(e).gameObject.SetActive(showModel.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(i).gameObject.activeSelf);
                    break;
                }
            }

        }
        for (int i = 0; i < showModel.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(3).GetChild(0).GetChild(0).GetChild(0).GetChild(4).childCount; i++)
        {
            //脸型

            for (int e = 0; e < model.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(3).GetChild(0).GetChild(0).GetChild(0).GetChild(4).childCount; e++)
            {
                if (model.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(3).GetChild(0).GetChild(0).GetChild(0).GetChild(4).GetChild(e).name == showModel.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(3).GetChild(0).GetChild(0).GetChild(0).GetChild(4).GetChild(i).name)
                {
                    model.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(3).GetChild(0).GetChild(0).GetChild(0).GetChild(4).GetChild(e).gameObject.SetActive(showModel.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(3).GetChild(0).GetChild(0).GetChild(0).GetChild(4).GetChild(i).gameObject.activeSelf);
                    break;
                }
            }
        }
    }

    private void UpdateSkinUIFromStatus()
    {
        // Recomputes button sprites from the saved status. The skin page is repainted only while
        // the current snap object is named SkinModal. The item and outfit pages are always marked
        // owned from the PlayerPrefs lists.
        if (scrollSnap.gameObject.name == "SkinModal")
        {
            HasUnusedSkin = false;
            SkinData currentSkinData = SettingsObject<HyperCasual.User.SkinManager>.Instance.GetSelectedSkin("Character").Obj as SkinData;
            for (int x = 0; x < skinDataList.Count; x++)
            {
                var achievement = skinDataList[x].achievement;
                // The two limited skins come first in the layout. List entries 0 to 19 sit on
                // buttons 2 to 21, entries 20 and 21 on buttons 0 and 1, and entries from 22
                // onward on the button with the same index. For example, entry 3 is button 5 and
                // entry 21 is button 1.
                if (x < 20)//椰子
                {
                    // With a null achievement the test becomes null == true, which is false, so a
                    // skin without an achievement gets the owned sprite. Only an existing,
                    // unachieved achievement locks a skin, and the worn check just below overrides
                    // both cases.
                    if (!achievement?.IsAchieved == true)
                    {

                        SkinSelectorBase.transform.GetChild(x + 2).GetComponent<Image>().sprite = SkinClock[2];
                    }
                    else
                    {
                        SkinSelectorBase.transform.GetChild(x + 2).GetComponent<Image>().sprite = SkinClock[1];
                    }
                    if (currentSkinData == skinDataList[x].skinData)
                    {
                        SkinSelectorBase.transform.GetChild(x + 2).GetComponent<Image>().sprite = SkinClock[0];
                    }
                }
                else if (x >= 20 && x <= 21)//限定
                {
                    if (!achievement?.IsAchieved == true)
                    {
                        SkinSelectorBase.transform.GetChild(x - 20).GetComponent<Image>().sprite = SkinTeClock[2];
                    }
                    else
                    {
                        SkinSelectorBase.transform.GetChild(x - 20).GetComponent<Image>().sprite = SkinTeClock[1];
                    }
                    if (currentSkinData == skinDataList[x].skinData)
                    {
                        SkinSelectorBase.transform.GetChild(x - 20).GetComponent<Image>().sprite = SkinTeClock[0];
                    }
                }
                else if (x > 21)//其他
                {
                    if (!achievement?.IsAchieved == true)
                    {
                        SkinSelectorBase.transform.GetChild(x).GetComponent<Image>().sprite = SkinClock[2];
                    }
                    else
                    {
                        SkinSelectorBase.transform.GetChild(x).GetComponent<Image>().sprite = SkinClock[1];
                    }
                    if (currentSkinData == skinDataList[x].skinData)
                    {
                        SkinSelectorBase.transform.GetChild(x).GetComponent<Image>().sprite = SkinClock[0];
                    }
                }

                // The new-skin badge follows IsNew, and HasUnusedSkin collects it over the whole
                // list.
                skinDataList[x].newSkinIcon.SetActive(skinDataList[x].skin.IsNew());
                HasUnusedSkin |= skinDataList[x].skin.IsNew();
            }
        }
        // Each list is comma separated, and element 0 is skipped. An unset key reads as "0" here
        // and yields nothing, while OnClickBuy appends ",N" to whatever is saved. For example,
        // ",4,7" splits into "", "4" and "7", which marks buttons 4 and 7. Duplicate entries only
        // set the same sprite again.
        string[] str = PlayerPrefs.GetString("SkinWeapon_Get", "0").Split(',');
        for (int i = 1; i < str.Length; i++)
        {
            SkinscrollSnap[1].transform.GetChild(0).GetChild(0).transform.GetChild(int.Parse(str[i])).GetComponent<Image>().sprite = SkinFaceClock[1];
        }
        str = PlayerPrefs.GetString("SkinBack_Get", "0").Split(',');
        for (int i = 1; i < str.Length; i++)
        {
            SkinscrollSnap[2].transform.GetChild(0).GetChild(0).transform.GetChild(int.Parse(str[i])).GetComponent<Image>().sprite = SkinFaceClock[1];
        }
        str = PlayerPrefs.GetString("SkinHead_Get", "0").Split(',');
        for (int i = 1; i < str.Length; i++)
        {
            SkinscrollSnap[3].transform.GetChild(0).GetChild(0).transform.GetChild(int.Parse(str[i])).GetComponent<Image>().sprite = SkinFaceClock[1];
        }
        str = PlayerPrefs.GetString("SkinFace_Get", "0").Split(',');
        // Button 0 of page 4 is always shown as owned, whatever the list holds.
        SkinscrollSnap[4].transform.GetChild(0).GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = SkinFaceClock[1];
        for (int i = 1; i < str.Length; i++)
        {
            SkinscrollSnap[4].transform.GetChild(0).GetChild(0).transform.GetChild(int.Parse(str[i])).GetComponent<Image>().sprite = SkinFaceClock[1];
        }
        str = PlayerPrefs.GetString("SkinTao_Get", "0").Split(',');
        for (int i = 1; i < str.Length; i++)
        {
            SkinscrollSnap[5].transform.GetChild(0).GetChild(0).transform.GetChild(int.Parse(str[i])).GetComponent<Image>().sprite = SkinFaceClock[1];
        }

    }

    private void OpenUI()
    {
        // Activates the panel, jumps the current snap control to currentIndex, then grows the
        // wrapper to full height over 0.3 seconds with an overshooting ease.
        gameObject.SetActive(true);
        scrollSnap.SetPagePosition(currentIndex);

        wrap.DOScaleY(1, 0.3f)
            .SetEase(Ease.OutBack);
    }

    private void CloseUI()
    {
        // Shrinks the panel back to a thousandth of its height. Deactivation happens only in the
        // tween's completion callback, because deactivating first would cut off the closing
        // animation.
        wrap.DOScaleY(1 / 1000f, 0.3f)
            .SetEase(Ease.InBack)
            .OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
    }

    public void OnClickCancelButton()
    {
        // Leaves without applying anything: it restores the AllShowUI sibling, hides SkinUICamera
        // and returns to the title state. GameObject.Find only finds active objects, so the camera
        // must still be active here.
        gameObject.transform.parent.Find("AllShowUI").gameObject.SetActive(true);
        GameObject.Find("SkinUICamera").SetActive(false);

        StateManager.Instance.ShiftTo(StateManager.Title);
    }

    // 皮肤按钮被点击
    public void OnClickSelectSekinButton(int SkinIndex)
    {
        // SkinIndex is the button's position on whichever page is open. Each page block below
        // checks whether its own page is active, so only the open page's block runs. Prices set
        // here stay in their fields, which lets items from several pages add up.
        bool CanSelectSkin = true;
        // Only a locked limited skin, clicked below, refuses the purchase.
        canbuy = true;
        // After an outfit preview, the next click starts again from the player's own look: the
        // matching preview model is redressed from playerShow and every price drops to zero.
        if (UseTao == true)
        {
            for (int i = 0; i < showModel.Length; ++i)
            {
                showModel[i].SetActive(false);
                if (playerShow.transform.GetChild(0).name == showModel[i].name)
                {
                    showModel[i].SetActive(true);
                    CopyClothes(playerShow.transform.GetChild(0).gameObject, showModel[i]);
                }
            }
            SkinPrice = Weaponprice = Backprice = Headprice = Faceprice = 0;
        }
        // The same reset applies while an outfit is previewed or saved. showModel[0] becomes the
        // only visible model and is dressed from the nested first child of CameraS's first rig.
        if (changeSkinIndex >= 0)
        {
            for (int i = 0; i < showModel.Length; ++i)
            {
                showModel[i].SetActive(false);
            }
            showModel[0].SetActive(true);
            CopyClothes(SkinCamera.transform.Find("CameraS").GetChild(0).GetChild(0).GetChild(0).gameObject, showModel[0]);
            SkinPrice = Weaponprice = Backprice = Headprice = Faceprice = 0;
        }
        if (SkinscrollSnap[0].gameObject.activeSelf)//皮肤
        {

            UseTao = false;
            // The button's Text child supplies the displayed name.
            SkinNameText.text = SkinSelectorBase.GetChild(SkinIndex).Find("Text").GetComponent<Text>().text;
            changeSkinIndex = -1;
            // The button index picks both the preview model and the list entry. Buttons 0 to 1 use
            // model 2 and entries 20 to 21, buttons 2 to 16 use model 0 and entries 0 to 14,
            // buttons 17 to 21 use model 2 and entries 15 to 19, buttons 22 to 29 use model 2 with
            // the same index, and buttons from 30 use model 1. For example, button 18 gives entry
            // 16 on model 2.
            if (SkinIndex < 2)
            {
                skinSelectIndex = 20 + SkinIndex;
                // Before switching, the active model's clothes and materials are copied to the
                // target so worn items carry over. The body material is then replaced from the
                // CameraS child whose index equals skinSelectIndex.
                for (int i = 0; i < showModel.Length; ++i)
                {
                    if (showModel[i].activeSelf)
                    {
                        CopyClothes(showModel[i], showModel[2]);
                    }
                    showModel[i].SetActive(false);
                }
                showModel[2].SetActive(true);
                showModel[2].transform.GetChild(1).GetChild(0).GetComponent<Renderer>().material = SkinCamera.transform.Find("CameraS").GetChild(20 + SkinIndex).GetChild(0).GetChild(0).GetChild(1).GetChild(0).GetComponent<Renderer>().material;
            }
            else if (SkinIndex < 17)
            {
                skinSelectIndex = SkinIndex - 2;
                for (int i = 0; i < showModel.Length; ++i)
                {
                    if (showModel[i].activeSelf)
                    {
                        CopyClothes(showModel[i], showModel[0]);
                    }
                    showModel[i].SetActive(false);
                }
                showModel[0].SetActive(true);
                showModel[0].transform.GetChild(1).GetChild(0).GetComponent<Renderer>().material = SkinCamera.transform.Find("CameraS").GetChild(SkinIndex - 2).GetChild(0).GetChild(0).GetChild(1).GetChild(0).GetComponent<Renderer>().material;
            }
            else if (SkinIndex < 30)
            {
                for (int i = 0; i < showModel.Length; ++i)
                {
                    if (showModel[i].activeSelf)
                    {
                        CopyClothes(showModel[i], showModel[2]);
                    }
                    showModel[i].SetActive(false);
                }
                showModel[2].SetActive(true);
                if (SkinIndex < 22)
                {
                    skinSelectIndex = SkinIndex - 2;
                    showModel[2].transform.GetChild(1).GetChild(0).GetComponent<Renderer>().material = SkinCamera.transform.Find("CameraS").GetChild(SkinIndex - 2).GetChild(0).GetChild(0).GetChild(1).GetChild(0).GetComponent<Renderer>().material;
                }
                else
                {
                    skinSelectIndex = SkinIndex;
                    showModel[2].transform.GetChild(1).GetChild(0).GetComponent<Renderer>().material = SkinCamera.transform.Find("CameraS").GetChild(SkinIndex).GetChild(0).GetChild(0).GetChild(1).GetChild(0).GetComponent<Renderer>().material;
                }
            }
            else
            {
                skinSelectIndex = SkinIndex;
                for (int i = 0; i < showModel.Length; ++i)
                {
                    if (showModel[i].activeSelf)
                    {
                        CopyClothes(showModel[i], showModel[1]);
                    }
                    showModel[i].SetActive(false);
                }
                showModel[1].SetActive(true);
                showModel[1].transform.GetChild(1).GetChild(0).GetComponent<Renderer>().material = SkinCamera.transform.Find("CameraS").GetChild(SkinIndex).GetChild(0).GetChild(0).GetChild(1).GetChild(0).GetComponent<Renderer>().material;
            }

        }
        // Items on this page toggle. Clicking the worn item removes it and its price. Any other
        // click shows that item and hides the rest of its group, so only one item per group is
        // worn.
        if (SkinscrollSnap[1].gameObject.activeSelf)//武器
        {

            UseTao = false;
            TaoIndex = -1;
            // Choosing an item leaves the outfit preview, and the skin falls back to list entry 0.
            if (changeSkinIndex >= 0)
            {
                changeSkinIndex = -1;
                skinSelectIndex = 0;
            }
            WeaponIndex = SkinIndex;
            // A button that does not show the locked sprite is free, and its new-item badge is
            // cleared.
            if (SkinSelectorBase.transform.GetChild(SkinIndex).GetComponent<Image>().sprite.name != SkinFaceClock[2].name)
            {
                SkinSelectorBase.transform.GetChild(SkinIndex).Find("hasNewSkinIcon").gameObject.SetActive(false);
            }
            for (int i = 0; i < showModel.Length; ++i)
            {
                if (showModel[i].activeSelf)
                {
                    for (int t = 0; t < showModel[i].transform.GetChild(2).GetChild(2).GetChild(0).GetChild(3).GetChild(0).GetChild(0).GetChild(0).GetChild(4).childCount; t++)
                    {
                        // The rig child at SkinIndex under CameraW names the item this button
                        // stands for, and the preview item with that name is the one that toggles.
                        if (showModel[i].transform.GetChild(2).GetChild(2).GetChild(0).GetChild(3).GetChild(0).GetChild(0).GetChild(0).GetChild(4).GetChild(t).gameObject.name == SkinCamera.transform.Find("CameraW").GetChild(SkinIndex).GetChild(0).gameObject.name)
                        {
                            if (showModel[i].transform.GetChild(2).GetChild(2).GetChild(0).GetChild(3).GetChild(0).GetChild(0).GetChild(0).GetChild(4).GetChild(t).gameObject.activeSelf)
                            {
                                showModel[i].transform.GetChild(2).GetChild(2).GetChild(0).GetChild(3).GetChild(0).GetChild(0).GetChild(0).GetChild(4).GetChild(t).gameObject.SetActive(false);
                                WeaponIndex = -1;
                                Weaponprice = 0;
                            }
                            else
                            {
                                // Locked prices: button 0 costs 350, button 8 costs 200, and every
                                // other locked button costs 150.
                                if (SkinSelectorBase.transform.GetChild(SkinIndex).GetComponent<Image>().sprite.name == SkinFaceClock[2].name)
                                {
                                    if (SkinIndex == 0)
                                    {
                                        Weaponprice = 350;
                                    }
                                    else if (SkinIndex == 8)
                                    {
                                        Weaponprice = 200;
                                    }
                                    else
                                    {
                                        Weaponprice = 150;
                                    }
                                }
                                else
                                {
                                    Weaponprice = 0;
                                }
                                showModel[i].transform.GetChild(2).GetChild(2).GetChild(0).GetChild(3).GetChild(0).GetChild(0).GetChild(0).GetChild(4).GetChild(t).gameObject.SetActive(true);
                            }


                        }
                        else
                        {
                            showModel[i].transform.GetChild(2).GetChild(2).GetChild(0).GetChild(3).GetChild(0).GetChild(0).GetChild(0).GetChild(4).GetChild(t).gameObject.SetActive(false);
                        }
                    }

                }
            }
        }
        // This follows the same toggle rules as the page above, using the group at child 2/2/0/0
        // and the CameraB rigs.
        if (SkinscrollSnap[2].gameObject.activeSelf)//背后
        {
            UseTao = false;
            TaoIndex = -1;
            if (changeSkinIndex >= 0)
            {
                changeSkinIndex = -1;
                skinSelectIndex = 0;
            }
            BackIndex = SkinIndex;
            if (SkinSelectorBase.transform.GetChild(SkinIndex).GetComponent<Image>().sprite.name != SkinFaceClock[2].name)
            {
                SkinSelectorBase.transform.GetChild(SkinIndex).Find("hasNewSkinIcon").gameObject.SetActive(false);
            }
            for (int i = 0; i < showModel.Length; ++i)
            {
                if (showModel[i].activeSelf)
                {
                    for (int t = 0; t < showModel[i].transform.GetChild(2).GetChild(2).GetChild(0).GetChild(0).childCount; t++)
                    {
                        if (showModel[i].transform.GetChild(2).GetChild(2).GetChild(0).GetChild(0).GetChild(t).gameObject.name == SkinCamera.transform.Find("CameraB").GetChild(SkinIndex).GetChild(0).gameObject.name)
                        {
                            if (showModel[i].transform.GetChild(2).GetChild(2).GetChild(0).GetChild(0).GetChild(t).gameObject.activeSelf)
                            {
                                showModel[i].transform.GetChild(2).GetChild(2).GetChild(0).GetChild(0).GetChild(t).gameObject.SetActive(false);
                                Backprice = 0;
                                BackIndex = -1;
                            }
                            else
                            {
                                if (SkinSelectorBase.transform.GetChild(SkinIndex).GetComponent<Image>().sprite.name == SkinFaceClock[2].name)
                                {
                                    // Locked prices: buttons 0 to 10 cost 150 and later buttons
                                    // cost 200.
                                    if (SkinIndex <= 10)
                                    {
                                        Backprice = 150;
                                    }
                                    else
                                    {
                                        Backprice = 200;
                                    }
                                }
                                else
                                {
                                    Backprice = 0;
                                }
                                showModel[i].transform.GetChild(2).GetChild(2).GetChild(0).GetChild(0).GetChild(t).gameObject.SetActive(true);
                            }


                        }
                        else
                        {
                            showModel[i].transform.GetChild(2).GetChild(2).GetChild(0).GetChild(0).GetChild(t).gameObject.SetActive(false);
                        }
                    }

                }
            }
        }
        // This follows the same toggle rules, using the group at child 2/2/0/1/0/0 and the CameraH
        // rigs.
        if (SkinscrollSnap[3].gameObject.activeSelf)//头饰
        {
            UseTao = false;
            TaoIndex = -1;
            if (changeSkinIndex >= 0)
            {
                changeSkinIndex = -1;
                skinSelectIndex = 0;
            }
            HeadIndex = SkinIndex;
            if (SkinSelectorBase.transform.GetChild(SkinIndex).GetComponent<Image>().sprite.name != SkinFaceClock[2].name)
            {
                SkinSelectorBase.transform.GetChild(SkinIndex).Find("hasNewSkinIcon").gameObject.SetActive(false);
            }
            for (int i = 0; i < showModel.Length; ++i)
            {
                if (showModel[i].activeSelf)
                {
                    for (int t = 0; t < showModel[i].transform.GetChild(2).GetChild(2).GetChild(0).GetChild(1).GetChild(0).GetChild(0).childCount; t++)
                    {
                        if (showModel[i].transform.GetChild(2).GetChild(2).GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(t).gameObject.name == SkinCamera.transform.Find("CameraH").GetChild(SkinIndex).GetChild(0).gameObject.name)
                        {
                            if (showModel[i].transform.GetChild(2).GetChild(2).GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(t).gameObject.activeSelf)
                            {
                                showModel[i].transform.GetChild(2).GetChild(2).GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(t).gameObject.SetActive(false);
                                Headprice = 0;
                                HeadIndex = -1;
                            }
                            else
                            {
                                // Locked prices: button 0 costs 350; buttons 1 to 3 cost 150;
                                // buttons 4, 7, 8 and 9 cost 200; button 10 costs 250; buttons 5,
                                // 6 and 11 onward cost 300.
                                if (SkinSelectorBase.transform.GetChild(SkinIndex).GetComponent<Image>().sprite.name == SkinFaceClock[2].name)
                                {
                                    if (SkinIndex == 0)
                                    {
                                        Headprice = 350;
                                    }
                                    else if (SkinIndex == 1 || SkinIndex == 2 || SkinIndex == 3)
                                    {
                                        Headprice = 150;
                                    }
                                    else if (SkinIndex == 4 || SkinIndex == 7 || SkinIndex == 8 || SkinIndex == 9)
                                    {
                                        Headprice = 200;
                                    }
                                    else if (SkinIndex == 10)
                                    {
                                        Headprice = 250;
                                    }
                                    else
                                    {
                                        Headprice = 300;
                                    }
                                }
                                else
                                {
                                    Headprice = 0;
                                }
                                showModel[i].transform.GetChild(2).GetChild(2).GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(t).gameObject.SetActive(true);
                            }


                        }
                        else
                        {
                            showModel[i].transform.GetChild(2).GetChild(2).GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(t).gameObject.SetActive(false);
                        }
                    }

                }
            }
        }
        // Unlike the item pages, this page does not toggle. Every click applies a face material
        // and records FaceIndex, even when the price is zero.
        if (SkinscrollSnap[4].gameObject.activeSelf)//主体
        {
            UseTao = false;
            FaceIndex = SkinIndex;
            TaoIndex = -1;
            if (changeSkinIndex >= 0)
            {
                changeSkinIndex = -1;
                skinSelectIndex = 0;
            }
            if (SkinSelectorBase.transform.GetChild(SkinIndex).GetComponent<Image>().sprite.name != SkinFaceClock[2].name)
            {
                SkinSelectorBase.transform.GetChild(SkinIndex).Find("hasNewSkinIcon").gameObject.SetActive(false);
                Faceprice = 0;
            }
            else if (SkinSelectorBase.transform.GetChild(SkinIndex).GetComponent<Image>().sprite.name == SkinFaceClock[2].name)
            {
                // Locked prices: buttons 14, 16, 17, 20 and 24 cost 200, button 0 costs nothing,
                // and every other locked button costs 150.
                if (SkinIndex == 14 || SkinIndex == 16 || SkinIndex == 17 || SkinIndex == 20 || SkinIndex == 24)
                {
                    Faceprice = 200;
                }
                else if (SkinIndex == 11 || SkinIndex == 22 || SkinIndex == 13 || SkinIndex == 25 || SkinIndex == 26)
                {
                    Faceprice = 150;
                }
                else if (SkinIndex == 0)
                {
                    Faceprice = 0;
                }
                else
                {
                    Faceprice = 150;
                }
            }
            else
            {
                Faceprice = 0;
            }
            for (int i = 0; i < showModel.Length; ++i)
            {
                if (showModel[i].activeSelf)
                {
                    // Face buttons 0 and 1 show swap materials 1 and 0, as the in-use marker maps them;
                    // every later button shows the material with the same index.
                    showModel[i].transform.GetChild(1).GetChild(1).GetComponent<Renderer>().material = showModel[i].transform.GetChild(1).GetChild(1).GetComponent<ExampleSwapMaterials>().materials[SkinIndex < 2 ? 1 - SkinIndex : SkinIndex];
                }
            }
        }

        // A second pass over the skin page sets the price, after the preview has already changed
        // above.
        if (SkinscrollSnap[0].gameObject.activeSelf)//皮肤
        {
            // A skin is priced only when its button shows a locked sprite, either SkinClock[2] or
            // the limited SkinTeClock[2].
            if (SkinSelectorBase.transform.GetChild(SkinIndex).GetComponent<Image>().sprite.name != SkinClock[2].name && SkinSelectorBase.transform.GetChild(SkinIndex).GetComponent<Image>().sprite.name != SkinTeClock[2].name)
            {
                SkinSelectorBase.transform.GetChild(SkinIndex).Find("hasNewSkinIcon").gameObject.SetActive(false);
                SkinPrice = 0;
                BuySkinIndex = -1;
            }
            else
            {
                SelectSkinButton.gameObject.SetActive(false);
                // Buttons 2 to 21 map to entry SkinIndex minus 2, and buttons 22 and up map to the
                // same index, as in the sprite layout. The price is the achievement's RatioText
                // parsed as an integer, so that text must be digits while the achievement is
                // unachieved.
                if (SkinIndex >= 2 && SkinIndex < 22)
                {
                    canbuy = true;
                    BuySkinIndex = SkinIndex;

                    SkinUIData skinUiData = skinDataList[SkinIndex - 2];
                    bool unachieved = skinUiData.achievement != null && !skinUiData.achievement.IsAchieved;
                    achievementGauge.gameObject.SetActive(unachieved);
                    if (unachieved)
                    {
                        SkinPrice = int.Parse(skinUiData.achievement.RatioText);
                        CanSelectSkin = true;
                    }
                    // currentIndex follows the clicked entry so the panel reopens on it.
                    currentIndex = SkinIndex - 2;
                    if (gameObject.tag != "Player")
                    {
                        selectedColor = skinUiData.skinUiInstance.GetColor();
                    }


                }
                else if (SkinIndex < 2)
                {
                    // The two limited skins cannot be bought: their price is zero and canbuy is
                    // false. When such a skin is unachieved, the gauge shows its achievement
                    // description and progress instead of a price.
                    BuySkinIndex = -1;
                    SkinPrice = 0;
                    canbuy = false;
                    SkinUIData skinUiData = skinDataList[SkinIndex + 20];
                    bool unachieved = skinUiData.achievement != null && !skinUiData.achievement.IsAchieved;
                    achievementGauge.gameObject.SetActive(unachieved);
                    if (unachieved)
                    {
                        CanSelectSkin = false;
                        achievementGauge.UpdateStatus(skinUiData.achievement.Description, skinUiData.achievement.RatioText);

                    }
                    currentIndex = SkinIndex + 20;
                    if (gameObject.tag != "Player")
                    {
                        selectedColor = skinUiData.skinUiInstance.GetColor();
                    }
                }
                else if (SkinIndex >= 22)
                {
                    canbuy = true;
                    BuySkinIndex = SkinIndex;
                    SkinUIData skinUiData = skinDataList[SkinIndex];
                    bool unachieved = skinUiData.achievement != null && !skinUiData.achievement.IsAchieved;
                    achievementGauge.gameObject.SetActive(unachieved);
                    if (unachieved)
                    {
                        CanSelectSkin = true;
                        SkinPrice = int.Parse(skinUiData.achievement.RatioText);
                    }
                    currentIndex = SkinIndex;
                    if (gameObject.tag != "Player")
                    {
                        selectedColor = skinUiData.skinUiInstance.GetColor();
                    }
                }
            }
        }
        // For example, a locked item at weapon button 0 (350) followed by a locked item at head
        // button 10 (250) totals 600, because the weapon price is still held.
        Allprice = SkinPrice + Weaponprice + Headprice + Backprice + Faceprice;
        // A nonzero total shows in the gauge and hides the select button until the purchase. A
        // free choice shows the select button. An unachieved limited skin hides the select button
        // but keeps its gauge.
        if (Allprice > 0 && CanSelectSkin)
        {
            achievementGauge.UpdateStatus("购买价格:", Allprice.ToString());
            achievementGauge.gameObject.SetActive(true);
            SelectSkinButton.gameObject.SetActive(false);
        }
        else if (CanSelectSkin)
        {
            achievementGauge.gameObject.SetActive(false);
            SelectSkinButton.gameObject.SetActive(true);
        }
        else
        {
            SelectSkinButton.gameObject.SetActive(false);
        }
        // This runs after the total is computed. A locked outfit therefore replaces Allprice with
        // its fixed price of 800, 1200 or 2000, and an owned one with 0.
        if (SkinscrollSnap[5].gameObject.activeSelf)//套装
        {
            // An outfit replaces separate items, so the group indices are cleared and OnClickBuy
            // takes the outfit path.
            UseTao = true;
            TaoIndex = SkinIndex;
            WeaponIndex = -1;
            BackIndex = -1;
            HeadIndex = -1;
            FaceIndex = -1;
            if (SkinSelectorBase.transform.GetChild(SkinIndex).GetComponent<Image>().sprite.name != SkinFaceClock[2].name)
            {
                SkinSelectorBase.transform.GetChild(SkinIndex).Find("hasNewSkinIcon").gameObject.SetActive(false);
                // An owned outfit costs nothing: the items previewed before it are dropped above, and
                // their prices with them.
                Allprice = 0;
                achievementGauge.gameObject.SetActive(false);
                SelectSkinButton.gameObject.SetActive(true);
            }
            else
            {
                achievementGauge.gameObject.SetActive(true);
                SelectSkinButton.gameObject.SetActive(false);
                if (SkinIndex == 0)
                {
                    achievementGauge.UpdateStatus("购买价格:", "800");
                    Allprice = 800;
                }
                else if (SkinIndex == 1)
                {
                    achievementGauge.UpdateStatus("购买价格:", "1200");
                    Allprice = 1200;
                }
                else
                {
                    achievementGauge.UpdateStatus("购买价格:", "2000");
                    Allprice = 2000;
                }
            }
            // Outfit button N shows showModel[N], dressed from the first child of CameraTM child
            // N, and changeSkinIndex records N for the apply methods.
            for (int i = 0; i < showModel.Length; ++i)
            {
                if (i != SkinIndex)
                {
                    showModel[i].SetActive(false);
                }
                else
                {
                    showModel[i].SetActive(true);
                    changeSkinIndex = SkinIndex;
                    CopyClothes(SkinCamera.transform.Find("CameraTM").GetChild(SkinIndex).GetChild(0).gameObject, showModel[i]);
                }

            }
        }
    }
    public void OnClickBuy()
    {
        // Charges Allprice when the balance covers it and no limited skin is chosen, then records
        // every chosen group. A total of zero also passes this check, so free choices are recorded
        // the same way.
        if (Allprice <= PlayerPrefs.GetInt("Life") && canbuy == true)
        {
            PlayerPrefs.SetInt("Life", PlayerPrefs.GetInt("Life") - Allprice);
            // Life is already lowered at this point; Update animates the counter down by this
            // amount.
            Addmoney = -Allprice;
            if (TaoIndex == -1)
            {
                if (BuySkinIndex > -1)
                {
                    // VideoUnClock receives the list index, so button 5 stores 3 and button 25
                    // stores 25. Buttons 0 and 1 never get here, because their click leaves
                    // BuySkinIndex at -1.
                    if (BuySkinIndex < 22)
                    {
                        PlayerPrefs.SetInt("VideoUnClock", BuySkinIndex - 2);
                    }
                    else if (BuySkinIndex >= 22)
                    {
                        PlayerPrefs.SetInt("VideoUnClock", BuySkinIndex);
                    }
                    SkinscrollSnap[0].transform.GetChild(0).GetChild(0).GetChild(BuySkinIndex).GetComponent<Image>().sprite = SkinClock[1];
                }
                if (WeaponIndex > -1)
                {
                    // Appends ",N". When no list is saved, GetString returns an empty string, so
                    // the first purchase saves ",N", which UpdateSkinUIFromStatus reads past
                    // element 0.
                    PlayerPrefs.SetString("SkinWeapon_Get", PlayerPrefs.GetString("SkinWeapon_Get") + "," + WeaponIndex.ToString());
                    SkinscrollSnap[1].transform.GetChild(0).GetChild(0).GetChild(WeaponIndex).GetComponent<Image>().sprite = SkinFaceClock[1];
                }
                if (BackIndex > -1)
                {
                    PlayerPrefs.SetString("SkinBack_Get", PlayerPrefs.GetString("SkinBack_Get") + "," + BackIndex.ToString());
                    SkinscrollSnap[2].transform.GetChild(0).GetChild(0).GetChild(BackIndex).GetComponent<Image>().sprite = SkinFaceClock[1];
                }
                if (HeadIndex > -1)
                {
                    PlayerPrefs.SetString("SkinHead_Get", PlayerPrefs.GetString("SkinHead_Get") + "," + HeadIndex.ToString());
                    SkinscrollSnap[3].transform.GetChild(0).GetChild(0).GetChild(HeadIndex).GetComponent<Image>().sprite = SkinFaceClock[1];
                }
                if (FaceIndex > -1)
                {
                    PlayerPrefs.SetString("SkinFace_Get", PlayerPrefs.GetString("SkinFace_Get") + "," + FaceIndex.ToString());
                    SkinscrollSnap[4].transform.GetChild(0).GetChild(0).GetChild(FaceIndex).GetComponent<Image>().sprite = SkinFaceClock[1];
                }
                // The item indices are cleared so a later purchase does not record them again. The
                // prices for both paths are cleared just below.
                WeaponIndex = -1;
                BackIndex = -1;
                HeadIndex = -1;
                FaceIndex = -1;
            }
            else
            {
                PlayerPrefs.SetString("SkinTao_Get", PlayerPrefs.GetString("SkinTao_Get") + "," + TaoIndex.ToString());
                SkinscrollSnap[5].transform.GetChild(0).GetChild(0).GetChild(TaoIndex).GetComponent<Image>().sprite = SkinFaceClock[1];
                TaoIndex = -1;
            }

            SkinPrice = Weaponprice = Backprice = Headprice = Faceprice = 0;
            achievementGauge.gameObject.SetActive(false);
            SelectSkinButton.gameObject.SetActive(true);

            SnowballAchievement.Init();
        }
        else if (canbuy == false)
        {
            // A chosen limited skin blocks the purchase whatever the balance.
            transform.Find("Text").GetComponent<Text>().text = "当前装扮有限定成就奖励，无法购买！";
            transform.Find("Text").gameObject.SetActive(true);
        }
        else if (ClickObject.hasVideo == true)
        {
            // When coins are short: with ClickObject.hasVideo set, the NoMoneyBg panel opens;
            // otherwise a text message appears.
            transform.Find("NoMoneyBg").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("Text").GetComponent<Text>().text = "金币不足哦！";
            transform.Find("Text").gameObject.SetActive(true);

        }
    }
    public void OnClickChangeSkinModel()
    {
        // Applies the preview as the player's skin. The active preview's clothes go onto a new
        // instance of the chosen skin prefab, SkinManager switches to that instance and selects
        // the matching skin entry, and the outfit choice is saved as IsTao. The screen then
        // returns to the title.
        for (int i = 0; i < showModel.Length; ++i)
        {
            if (showModel[i].activeSelf)
            {
                // skinSelectIndex is a list index. Outfits override it with fixed entries 12, 35
                // and 29, and store IsTao as 1..3.
                Model skinPrefab = skinDataList[skinSelectIndex].skinData.SkinPrefab;
                // IsTao is saved as 0 unless an outfit is previewed, in which case it is 1 to 3.
                // OnStart and ChangeUseUI read it back the next time the panel opens.
                PlayerPrefs.SetInt("IsTao", 0);
                if (changeSkinIndex == 0)
                {
                    skinPrefab = skinDataList[12].skinData.SkinPrefab;//西游
                    skinSelectIndex = 12;
                    PlayerPrefs.SetInt("IsTao", 1);
                }
                else if (changeSkinIndex == 1)
                {
                    skinPrefab = skinDataList[35].skinData.SkinPrefab;//大圣
                    skinSelectIndex = 35;
                    PlayerPrefs.SetInt("IsTao", 2);
                }
                else if (changeSkinIndex == 2)
                {
                    skinPrefab = skinDataList[29].skinData.SkinPrefab;//樱花
                    skinSelectIndex = 29;
                    PlayerPrefs.SetInt("IsTao", 3);
                }
                // The prefab's first child receives the clothes, which is the same hierarchy level
                // the preview models use.
                Model skinModel = Instantiate(skinPrefab);
                CopyClothes(showModel[i], skinModel.transform.GetChild(0).gameObject);

                SkinManager.Instance.ChangeSkin(skinModel, selectedColor);
                UpdateSkinUIFromStatus();
                // The skin entry selected here is the one at skinSelectIndex, including the fixed
                // entry an outfit substituted.
                SkinManager.Instance.SelectSkin(skinDataList[skinSelectIndex].skin, selectedColor);

                gameObject.transform.parent.Find("AllShowUI").gameObject.SetActive(true);
                // playerShow is read again after the skin change so later resets restore from the
                // model that is now shown.
                playerShow = GameObject.Find("IslandInTitle").transform.Find("ModelViewer").GetChild(0).gameObject;
                GameObject.Find("SkinUICamera").SetActive(false);
                StateManager.Instance.ShiftTo(StateManager.Title);
            }
        }
    }
    public void TryUseSkinChange()
    {
        // The outfit worn stays saved through the trial.
        int wornOutfit = PlayerPrefs.GetInt("IsTao");
        // Starts a trial run in the preview's look. It builds the same skin instance as
        // OnClickChangeSkinModel but hands it to SkinManager.TryChangeUseSkin. It also dresses the
        // player object, puts ClickObject into trial mode with game type Classcial, counts a
        // CompleteSumClass play and opens MatchingUI. Only the first active preview model is used.
        for (int i = 0; i < showModel.Length; ++i)
        {
            if (showModel[i].activeSelf)
            {
                Model skinPrefab = skinDataList[skinSelectIndex].skinData.SkinPrefab;
                PlayerPrefs.SetInt("IsTao", 0);
                if (changeSkinIndex == 0)
                {
                    skinPrefab = skinDataList[12].skinData.SkinPrefab;//西游
                    skinSelectIndex = 12;
                    PlayerPrefs.SetInt("IsTao", 1);
                }
                else if (changeSkinIndex == 1)
                {
                    skinPrefab = skinDataList[35].skinData.SkinPrefab;//大圣
                    skinSelectIndex = 35;
                    PlayerPrefs.SetInt("IsTao", 2);
                }
                else if (changeSkinIndex == 2)
                {
                    skinPrefab = skinDataList[29].skinData.SkinPrefab;//樱花
                    skinSelectIndex = 29;
                    PlayerPrefs.SetInt("IsTao", 3);
                }
                PlayerPrefs.SetInt("IsTao", wornOutfit);
                Model skinModel = Instantiate(skinPrefab);
                CopyClothes(showModel[i], skinModel.transform.GetChild(0).gameObject);
                SkinManager.Instance.TryChangeUseSkin(skinModel);
                // ClickObject.TryUsing marks the run as a trial for code that reads it later.
                ClickObject.TryUsing = true;
                gameObject.transform.parent.Find("AllShowUI").gameObject.SetActive(true);
                ClickObject.type = ClickObject.GameType.Classcial;
                PlayerPrefs.SetInt("CompleteSumClass", PlayerPrefs.GetInt("CompleteSumClass") + 1);
                // The player object's child 2/0 receives the preview clothes as well.
                CopyClothes(showModel[i], player.transform.GetChild(2).GetChild(0).gameObject);
                GameObject.Find("SkinUICamera").SetActive(false);
                GameObject.Find("UI").transform.Find("MatchingUI").gameObject.SetActive(true);
                MatchingUI.Open = true;
                gameObject.SetActive(false);
                break;
            }
        }
    }
    public SkinUIData GetSkinFromAchievement(Achievement achievement)
    {
        // Finds an entry by reference and returns null when no entry has this achievement. Passing
        // null returns the first skin without an achievement.
        return skinDataList.FirstOrDefault(data => data.achievement == achievement);
    }
    public void OpenNew(int index)
    {
        // index is a skin page button index, not a list index, and the badge is that button's
        // hasNewSkinIcon child.
        SkinscrollSnap[0].transform.GetChild(0).transform.GetChild(0).transform.GetChild(index).Find("hasNewSkinIcon").gameObject.SetActive(true);
    }
    public void SkinOnClick(int Index)
    {
        // Opens page Index. Every tab is reset, tab Index gets its highlighted sprite, every page
        // hides, and the chosen page becomes both scrollSnap and SkinSelectorBase. This must run
        // before buttons on that page are clicked, because clicks find their button through
        // SkinSelectorBase.
        int j = 0;
        foreach (Transform t1 in transform.Find("MainPanel").Find("ClickButton").transform)
        {
            t1.gameObject.GetComponent<Image>().sprite = SkinBtnConSprite[j++];
            t1.gameObject.GetComponent<Image>().SetNativeSize();
        }
        transform.Find("MainPanel").Find("ClickButton").GetChild(Index).GetComponent<Image>().sprite = SkinBtnSprite[Index];
        transform.Find("MainPanel").Find("ClickButton").GetChild(Index).GetComponent<Image>().SetNativeSize();
        for (int i = 0; i < SkinscrollSnap.Length; i++)
        {
            SkinscrollSnap[i].gameObject.SetActive(false);
        }
        scrollSnap = SkinscrollSnap[Index];
        // Every page gets as many snap pages as there are listed skins, whatever its own button
        // count.
        scrollSnap.InitPages(skinDataList.Count);
        SkinSelectorBase = SkinscrollSnap[Index].transform.GetChild(0).transform.GetChild(0);
        SkinscrollSnap[Index].gameObject.SetActive(true);
    }
}
