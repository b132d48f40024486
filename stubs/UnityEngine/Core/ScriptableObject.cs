// Stand-in for UnityEngine.ScriptableObject (Unity is not available here): CreateInstance makes one
// (none of the project's has an Awake or OnEnable message to call).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }
}
