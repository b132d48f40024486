// Stand-in for UniRx's core (Unit, Subject, Observable.Merge, Subscribe, DelayFrame, ReactiveProperty):
// hands on to System.Reactive, which the Game project cannot see; DelayFrame counts engine-loop frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public struct Unit
    {
        public static Unit Default => default;
    }

    /// <summary>
    /// Unlike UniRx's Subject, this one has no OnError, so errors cannot be pushed through it.
    /// </summary>
    public sealed class Subject<T> : IObservable<T>
    {
        private readonly System.Reactive.Subjects.Subject<T> inner = new System.Reactive.Subjects.Subject<T>();

        public void OnNext(T value) => inner.OnNext(value);
        public void OnCompleted() => inner.OnCompleted();
        public IDisposable Subscribe(IObserver<T> observer) => inner.Subscribe(observer);
    }

    public static class Observable
    {
        public static IObservable<T> Merge<T>(params IObservable<T>[] sources) => Rx.Merge(sources);

        // Each value (and the completion) comes out frameCount engine frames after it went in.
        public static IObservable<T> DelayFrame<T>(this IObservable<T> source, int frameCount) =>
            Rx.Create<T>(o => source.Subscribe(
                v => FrameQueue.Add(frameCount, () => o.OnNext(v)),
                o.OnError,
                () => FrameQueue.Add(frameCount, o.OnCompleted)));
    }

    internal static class FrameQueue
    {
        private static List<(int frame, Action action)> pending = new List<(int, Action)>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            EngineLoop.AfterUpdate += Run;
            EngineLoop.SceneReset += pending.Clear;
        }

        public static void Add(int frames, Action action) => pending.Add((Time.frameCount + frames, action));

        private static void Run()
        {
            var due = pending.FindAll(p => p.frame <= Time.frameCount);
            pending.RemoveAll(p => p.frame <= Time.frameCount);
            foreach (var p in due) p.action();
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source) =>
            System.ObservableExtensions.Subscribe(source);
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) =>
            System.ObservableExtensions.Subscribe(source, onNext);
    }

    // Setting a different value notifies; a new subscriber gets the current value at once.
    public class ReactiveProperty<T> : IObservable<T>
    {
        private readonly System.Reactive.Subjects.Subject<T> changed = new System.Reactive.Subjects.Subject<T>();
        private T value;

        public ReactiveProperty() { }
        public ReactiveProperty(T initialValue) => value = initialValue;

        public T Value
        {
            get => value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                this.value = value;
                changed.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observer.OnNext(value);
            return changed.Subscribe(observer);
        }
    }
}
