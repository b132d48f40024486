// Stand-in for UniRx.Toolkit.ObjectPool: rented instances are activated, returned ones deactivated and queued.
using System;
using System.Collections.Generic;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx.Toolkit
{
    public abstract class ObjectPool<T> where T : Component
    {
        private readonly Queue<T> queue = new Queue<T>();

        public int Count => queue.Count;

        protected abstract T CreateInstance();

        public T Rent()
        {
            var instance = queue.Count > 0 ? queue.Dequeue() : CreateInstance();
            instance.gameObject.SetActive(true);
            return instance;
        }

        public void Return(T instance)
        {
            instance.gameObject.SetActive(false);
            queue.Enqueue(instance);
        }

        // Fills the pool at once when subscribed (UniRx spreads it over frames, threshold per frame).
        public IObservable<Unit> PreloadAsync(int preloadCount, int threshold) =>
            Rx.Defer(() =>
            {
                while (Count < preloadCount) Return(CreateInstance());
                return Rx.Return(Unit.Default);
            });
    }
}
