/*
 * Builds the skin shop screen and the hidden SkinUICamera object, whose templates and previews the
 * shop uses. SkinCamera makes one wrapped character per skin index, item templates for weapons,
 * backs and hats, three dressed outfits and three preview bodies. SkinShop then builds the tabs,
 * six scrollable item lists, the sprites for each lock state and the buy, select and try controls,
 * and takes the preview bodies as showModel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>The skin shop (UI/SkinUI) and the SkinUICamera templates and previews it reads.</summary>
public static partial class GameScene
{
    /// <summary>
    /// Skin indexes of the three outfits; outfit i also switches on back, hat and weapon i.
    /// </summary>
    static readonly int[] OutfitSkins = { 12, 35, 29 };

    /// <summary>
    /// Index 0 maps to Default and any other n to Topn, so 7 gives Top7.
    /// </summary>
    static string SkinName(int index) => index == 0 ? "Default" : "Top" + index;

    /// <summary>
    /// CameraS: one template per skin list index (a Model under a wrapper); CameraW/B/H: one item
    /// each under a wrapper; CameraTM: the three outfits; Preview0..2: the bodies of showModel.
    /// </summary>
    static GameObject SkinCamera()
    {
        var go = Make("SkinUICamera");
        var t = go.transform;
        var skins = Make("CameraS", t).transform;
        // Wrappers Skin0 to Skin44, one per skin list index, each holding its character.
        for (int i = 0; i <= 44; i++)
        {
            Prefabs.Character(SkinName(i), Make("Skin" + i, skins).transform);
        }
        Templates(Make("CameraW", t).transform, Prefabs.Weapons);
        Templates(Make("CameraB", t).transform, Prefabs.Backs);
        Templates(Make("CameraH", t).transform, Prefabs.Hats);
        var outfits = Make("CameraTM", t).transform;
        for (int i = 0; i < OutfitSkins.Length; i++)
        {
            // The items hang under the Armature/Hips/Spine path inside the character's first
            // child.
            var spine = Prefabs.Character(SkinName(OutfitSkins[i]), outfits).transform.GetChild(0).Find("Armature/Hips/Spine");
            spine.Find("Back/" + Prefabs.Backs[i]).gameObject.SetActive(true);
            spine.Find("Neck/Head/HeadTop/" + Prefabs.Hats[i]).gameObject.SetActive(true);
            spine.Find("Arm_R/Forearm/Wrist/Hand/Grip/" + Prefabs.Weapons[i]).gameObject.SetActive(true);
        }
        // Skins 0, 30 and 15 wear bodies 0, 1 and 2.
        int[] previews = { 0, 30, 15 };
        for (int i = 0; i < previews.Length; i++)
        {
            Prefabs.Character(SkinName(previews[i]), t).name = "Preview" + i;
        }
        // The object is inactive, yet Transform.Find in SkinShop still reaches its inactive
        // children.
        go.SetActive(false);
        return go;
    }

    static void Templates(Transform camera, string[] items)
    {
        foreach (var item in items)
        {
            // Each item sits under its own Template wrapper, in the order of the list.
            Make(item, Make("Template", camera).transform);
        }
    }

    static void SkinShop(Transform ui, GameObject player, GameObject skinCamera)
    {
        var skin = Ui("SkinUI", ui).AddComponent<SkinUI>();
        var t = skin.transform;
        var main = Ui("MainPanel", t).transform;
        Set(skin, "wrap", main);
        var tabs = Ui("ClickButton", main).transform;
        for (int i = 0; i < 6; i++)
        {
            // Copying the loop variable gives each lambda its own tab; a for loop's i is shared by
            // all closures and would read 6.
            int tab = i;
            Btn("Tab" + i, tabs, () => skin.SkinOnClick(tab));
        }
        Set(skin, "SkinBtnConSprite", Sprites("Tab0", "Tab1", "Tab2", "Tab3", "Tab4", "Tab5"));
        Set(skin, "SkinBtnSprite", Sprites("Tab0On", "Tab1On", "Tab2On", "Tab3On", "Tab4On", "Tab5On"));
        // Each lock-state array runs in use, owned, locked, so index 2 is the locked look.
        var skinClock = Sprites("SkinInUse", "SkinOwned", "SkinLocked");
        var limitedClock = Sprites("LimitedInUse", "LimitedOwned", "LimitedLocked");
        var itemClock = Sprites("ItemInUse", "ItemOwned", "ItemLocked");
        Set(skin, "SkinClock", skinClock);
        Set(skin, "SkinTeClock", limitedClock);
        Set(skin, "SkinFaceClock", itemClock);

        // Skin buttons 0-1 are list 20-21 (limited), 2-21 list 0-19, 22-44 list 22-44.
        var skinNames = new string[45];
        for (int b = 0; b < skinNames.Length; b++)
        {
            // Worked through: button 0 shows Top20, 1 shows Top21, 2 shows Default, 21 shows Top19
            // and 22 shows Top22.
            skinNames[b] = SkinName(b < 2 ? 20 + b : b < 22 ? b - 2 : b);
        }
        // Face buttons 0-1 show swap materials 1-0, the later ones the material of their index.
        var faces = new string[Prefabs.FaceCount];
        for (int i = 0; i < faces.Length; i++)
        {
            // The names have two digits: button 0 shows Face01, 1 shows Face00 and 2 shows Face02.
            faces[i] = $"Face{(i < 2 ? 1 - i : i):00}";
        }
        // The lists follow the order of the modals, so modal m lists items[m].
        string[][] items = { skinNames, Prefabs.Weapons, Prefabs.Backs, Prefabs.Hats, faces, new[] { "西游", "大圣", "樱花" } };
        string[] modals = { "SkinModal", "WeaponModal", "BackModal", "HeadModal", "FaceModal", "OutfitModal" };
        var snaps = new ScrollSnap[modals.Length];
        for (int m = 0; m < modals.Length; m++)
        {
            snaps[m] = Ui(modals[m], main).AddComponent<ScrollSnap>();
            // Each modal holds a Viewport with a Content inside, and the item buttons go into
            // Content.
            var content = Ui("Content", Ui("Viewport", snaps[m].transform).transform).transform;
            for (int b = 0; b < items[m].Length; b++)
            {
                int index = b;
                var button = Btn("Item" + b, content, () => skin.OnClickSelectSekinButton(index));
                // Every item starts in the locked look: the item sprite outside the skin modal,
                // the limited sprite for skin buttons 0 and 1, and the skin sprite for the rest.
                button.GetComponent<Image>().sprite = m > 0 ? itemClock[2] : b < 2 ? limitedClock[2] : skinClock[2];
                Label("Text", button.transform, items[m][b]);
                Img("hasNewSkinIcon", button.transform, false);
            }
        }
        Set(skin, "SkinscrollSnap", snaps);
        Set(skin, "scrollSnap", snaps[0]);
        // GetChild(0).GetChild(0) walks to the Viewport and then the Content of the skin modal.
        Set(skin, "SkinSelectorBase", snaps[0].transform.GetChild(0).GetChild(0));
        var icon = Ui("SkinIcon", Prefabs.Shelf);
        Img("hasNewSkinIcon", icon.transform, false);
        // The icon template sits under Prefabs.Shelf with its new-skin marker hidden.
        Set(skin, "SkinSelectButtonPrefab", icon.transform);
        Set(skin, "ColorSelectorBase", Ui("ColorSelector", main).transform);
        Set(skin, "SkinNameText", Label("SkinName", main));
        skin.money = Label("Money", main);
        var gauge = Ui("AchievementGauge", main).AddComponent<AchievementGauge>();
        Set(gauge, "descriptionText", Label("Description", gauge.transform));
        Set(gauge, "ratioText", Label("Ratio", gauge.transform));
        Btn("Buy", gauge.transform, skin.OnClickBuy);
        Set(skin, "achievementGauge", gauge);
        Set(skin, "SelectSkinButton", Btn("Select", main, skin.OnClickChangeSkinModel));
        Btn("Try", main, skin.TryUseSkinChange);
        Btn("Cancel", main, skin.OnClickCancelButton);

        var toast = Label("Text", t).gameObject;
        // The message starts hidden, and a click on it hides it again.
        toast.AddComponent<Button>().onClick.AddListener(() => toast.SetActive(false));
        toast.SetActive(false);
        var noMoney = Img("NoMoneyBg", t, false).gameObject;
        Btn("Close", noMoney.transform, () => noMoney.SetActive(false));

        skin.showModel = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Each preview's first child, its model body, becomes showModel[i].
            skin.showModel[i] = skinCamera.transform.Find("Preview" + i).GetChild(0).gameObject;
        }
        Set(skin, "player", player);
        skin.SkinCamera = skinCamera;
    }
}
