// TitleUI.cs names SkinManager without importing HyperCasual.User.
global using SkinManager = HyperCasual.User.SkinManager;
using System.Collections.Generic;
using System.Globalization;
using HyperCasual.User.AchievementSystem;
using UnityEngine;

namespace HyperCasual.User
{
    /// <summary>
    /// The skin settings (the skin groups and the paint colours) and the player's choice, kept in
    /// PlayerPrefs so the next launch wears it.
    /// </summary>
    public class SkinManager : SettingsObject<SkinManager>
    {
        internal const string WornKey = "SkinWorn.";
        private const string SelectedKey = "SelectedSkin.", ColorKey = "SelectedSkinColor";

        [SerializeField] private List<SkinGroup> skinGroups = new List<SkinGroup> { CharacterGroup() };
        [SerializeField] private Color[] colors = { Color.white };

        public IEnumerable<Color> Colors => colors;

        // The default skin, then Top1..Top44 (20 and 21 are the rank skins).
        private static SkinGroup CharacterGroup()
        {
            var skins = new List<Skin> { new Skin("Default", new SkinData(Prefabs.CharacterModel("Default"))) };
            for (int i = 1; i <= 44; i++)
            {
                skins.Add(new Skin("Top" + i, new SkinData(Prefabs.CharacterModel("Top" + i))));
            }
            return new SkinGroup("Character", skins);
        }

        // At launch the player and the title wear the chosen skin.
        [RuntimeInitializeOnLoadMethod]
        private static void WearSelectedSkin()
        {
            var skin = Instance.GetSelectedSkin("Character");
            Instance.ChangeSkin(Instantiate(((SkinData)skin.Obj).SkinPrefab), Instance.GetSelectedColor(Color.white));
        }

        public SkinGroup GetSkinGroup(string name) => skinGroups.Find(g => g.Name == name);

        public Skin GetSelectedSkin(string group)
        {
            var skins = GetSkinGroup(group).Skins;
            return skins.Find(s => s.Name == PlayerPrefs.GetString(SelectedKey + group)) ?? skins[0];
        }

        public Color GetColorByIndex(int index) => colors[index % colors.Length];

        public Color GetSelectedColor(Color defaultColor)
        {
            var saved = PlayerPrefs.GetString(ColorKey);
            if (saved == "")
            {
                return defaultColor;
            }
            var c = System.Array.ConvertAll(saved.Split(','), s => float.Parse(s, CultureInfo.InvariantCulture));
            return new Color(c[0], c[1], c[2], c[3]);
        }

        public void SelectSkin(Skin skin, Color color)
        {
            var group = skinGroups.Find(g => g.Skins.Contains(skin));
            PlayerPrefs.SetString(SelectedKey + group.Name, skin.Name);
            PlayerPrefs.SetString(ColorKey, System.FormattableString.Invariant($"{color.r},{color.g},{color.b},{color.a}"));
            PlayerPrefs.SetInt(WornKey + skin.Name, 1);
        }

        /// <summary>The player wears model and the title's ModelViewer shows a copy of it.</summary>
        public void ChangeSkin(Model model, Color color)
        {
            var viewer = GameObject.Find("IslandInTitle").transform.Find("ModelViewer");
            if (viewer.childCount > 0)
            {
                // Taken out first: Destroy waits for the end of the frame, and callers read child 0 at once.
                var shown = viewer.GetChild(0);
                shown.SetParent(null);
                Destroy(shown.gameObject);
            }
            Instantiate(model, viewer);
            Wear(model, color);
        }

        /// <summary>The player wears model for the next match; the choice is not recorded.</summary>
        public void TryChangeUseSkin(Model model) => Wear(model, model.GetColor());

        private static void Wear(Model model, Color color)
        {
            model.SetColor(color);
            PlayerStateController.Instance.ChangeSkin(model);
        }

        public void TryConnectAchievementAndSkin(Skin skin, Achievement achievement)
        {
            if (skin != null)
            {
                skin.Achievement = new AchievementWrapper(achievement);
            }
        }
    }
}
