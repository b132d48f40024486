// Stand-in for UniRx.Triggers.OnDestroyAsObservable: a hidden ObservableDestroyTrigger component reports
// its OnDestroy once. Its subject is [NonSerialized], so an Instantiate copy gets its own.
using System;
using UnityEngine;

namespace UniRx.Triggers
{
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        [NonSerialized]
        private Subject<Unit> subject;

        internal IObservable<Unit> Destroyed => subject ??= new Subject<Unit>();

        private void OnDestroy()
        {
            subject?.OnNext(Unit.Default);
            subject?.OnCompleted();
        }
    }

    public static class ObservableTriggerExtensions
    {
        public static IObservable<Unit> OnDestroyAsObservable(this GameObject gameObject)
        {
            var trigger = gameObject.GetComponent<ObservableDestroyTrigger>();
            if (trigger == null) trigger = gameObject.AddComponent<ObservableDestroyTrigger>();
            return trigger.Destroyed;
        }
    }
}
