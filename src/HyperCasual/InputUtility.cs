using UnityEngine;
using UnityEngine.EventSystems;

namespace HyperCasual
{
    public static class InputUtility
    {
        /// <summary>
        /// UI pointer events need an EventSystem in the scene; one is made when there is none.
        /// </summary>
        public static void CreateEventSystem()
        {
            if (Object.FindObjectOfType<EventSystem>() == null)
            {
                new GameObject("EventSystem").AddComponent<EventSystem>();
            }
        }
    }
}
