using UnityEngine;

namespace HyperCasual
{
    /// <summary>
    /// A settings asset made once on first use; an IInitializable one is initialised then.
    /// </summary>
    public abstract class SettingsObject<T> : ScriptableObject where T : SettingsObject<T>
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = CreateInstance<T>();
                    (instance as IInitializable)?.Init();
                }
                return instance;
            }
        }
    }
}
