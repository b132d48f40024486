/*
 * Serializable skin data: a named skin with its model prefab, named groups of skins, and the
 * achievement that unlocks a skin. IsNew combines that achievement with a per-skin PlayerPrefs
 * flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HyperCasual.User
{
    [Serializable]
    public class Skin
    {
        [SerializeField] private string name;
        [SerializeField] private SkinData obj;

        public Skin(string name, SkinData obj)
        {
            this.name = name;
            this.obj = obj;
        }

        public string Name => name;
        /// <summary>
        /// Returns the SkinData, typed only as object.
        /// </summary>
        public object Obj => obj;
        /// <summary>
        /// Assigned only from inside the assembly; a skin without an achievement is never new.
        /// </summary>
        public AchievementWrapper Achievement { get; internal set; }

        /// <summary>Unlocked by its achievement and never worn since.</summary>
        public bool IsNew() => Achievement != null && Achievement.NewAchievement.IsAchieved && PlayerPrefs.GetInt(SkinManager.WornKey + name) == 0;
    }

    [Serializable]
    public class SkinGroup
    {
        [SerializeField] private string name;
        [SerializeField] private List<Skin> skins;

        public SkinGroup(string name, List<Skin> skins)
        {
            this.name = name;
            this.skins = skins;
        }

        public string Name => name;
        public List<Skin> Skins => skins;
    }

    [Serializable]
    public class SkinData
    {
        [SerializeField] private Model skinPrefab;

        public SkinData(Model skinPrefab) => this.skinPrefab = skinPrefab;

        public Model SkinPrefab => skinPrefab;
    }

    /// <summary>The achievement that unlocks a skin.</summary>
    public class AchievementWrapper
    {
        public AchievementWrapper(AchievementSystem.Achievement achievement) => NewAchievement = achievement;

        public AchievementSystem.Achievement NewAchievement { get; }
    }
}
