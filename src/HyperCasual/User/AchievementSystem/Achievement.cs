using System;
using System.Collections.Generic;
using UnityEngine;

namespace HyperCasual.User.AchievementSystem
{
    /// <summary>
    /// A goal that is achieved once its condition holds, and stays achieved (kept in PlayerPrefs).
    /// </summary>
    public class Achievement
    {
        private readonly string key;
        private Func<bool> condition;
        private Func<string> ratioTextFunc;
        private List<Action<Achievement>> listeners = new List<Action<Achievement>>();
        // Set by a second registration: its listeners replace the first one's when they are added,
        // and until then the first one's still answer.
        private bool renewListeners;

        internal Achievement(string name, string group)
        {
            Name = name;
            key = "Achievement." + group + "." + name;
        }

        public string Name { get; }
        public string Description { get; private set; }
        public bool IsAchieved => PlayerPrefs.GetInt(key) == 1;
        public string RatioText => ratioTextFunc();

        internal void Define(string description, Func<bool> condition)
        {
            Description = description;
            this.condition = condition;
            renewListeners = listeners.Count > 0;
        }

        public void TryAchieving()
        {
            if (IsAchieved || !condition())
            {
                return;
            }
            PlayerPrefs.SetInt(key, 1);
            foreach (var listener in listeners.ToArray())
            {
                listener(this);
            }
        }

        // Nothing shows the ratio itself; only its text is read.
        public void RegisterRatioFunc(Func<float> func) { }

        public void RegisterRatioTextFunc(Func<string> func) => ratioTextFunc = func;

        public void AddListenerOnAchieved(Action<Achievement> listener)
        {
            if (renewListeners)
            {
                listeners.Clear();
                renewListeners = false;
            }
            listeners.Add(listener);
        }
    }
}
