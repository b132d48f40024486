using System;
using System.Collections;
using UnityEngine;

namespace HyperCasual
{
    public static class MonoBehaviourExtensions
    {
        /// <summary>
        /// Calls onUpdate with the elapsed seconds every frame while they are below duration, then
        /// onComplete.
        /// </summary>
        public static void DoOnEveryUpdate(this MonoBehaviour behaviour, float duration, Action<float> onUpdate, Action onComplete)
        {
            behaviour.StartCoroutine(EveryUpdate(duration, onUpdate, onComplete));
        }

        static IEnumerator EveryUpdate(float duration, Action<float> onUpdate, Action onComplete)
        {
            for (var elapsed = 0f; elapsed < duration; elapsed += Time.deltaTime)
            {
                onUpdate(elapsed);
                yield return null;
            }
            onComplete();
        }
    }
}
