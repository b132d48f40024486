using System;
using System.Collections.Generic;

namespace HyperCasual.User.AchievementSystem
{
    /// <summary>
    /// A named set of achievements. Registering a name again gives back the same Achievement with
    /// the new condition, so its state and the skins linked to it stay.
    /// </summary>
    public class AchievementManager
    {
        private static Dictionary<string, AchievementManager> managers = new Dictionary<string, AchievementManager>();
        private Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();

        public static AchievementManager Get(string name)
        {
            if (!managers.TryGetValue(name, out var manager))
            {
                managers[name] = manager = new AchievementManager();
            }
            return manager;
        }

        public Achievement MakeNewAchievement(string name, string description, Func<bool> condition, string group)
        {
            if (!achievements.TryGetValue(name, out var achievement))
            {
                achievements[name] = achievement = new Achievement(name, group);
            }
            achievement.Define(description, condition);
            return achievement;
        }
    }
}
