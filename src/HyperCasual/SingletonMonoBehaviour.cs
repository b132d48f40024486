using UnityEngine;

namespace HyperCasual
{
    /// <summary>
    /// The scene's one T. Instance finds it even before its Awake and stays cached after it
    /// deactivates itself; a second copy destroys itself.
    /// </summary>
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }
                return instance;
            }
        }

        protected void Awake()
        {
            if (Instance != this)
            {
                Destroy(this);
                return;
            }
            AwakeValidly();
        }

        protected virtual void AwakeValidly() { }
    }
}
