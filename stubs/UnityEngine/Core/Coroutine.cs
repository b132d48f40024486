// Stand-in for Unity's coroutines and yield instructions (Unity is not available here). A coroutine
// runs at once up to its first yield; EngineLoop resumes it each frame after Update: null/0 the next
// frame, WaitForSeconds once the time has passed, WaitUntil once its predicate holds, WaitForEndOfFrame
// at the frame's end.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    // Run as a nested IEnumerator: it yields (waits a frame) while the predicate is false.
    public sealed class WaitUntil : IEnumerator
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public object Current => null;
        public bool MoveNext() => !predicate();
        public void Reset() { }
    }

    public sealed class Coroutine
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        readonly MonoBehaviour owner;
        internal bool done, atEndOfFrame;
        int frame;
        double until;

        Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            (owner.routines ??= new List<Coroutine>()).Add(c);
            running.Add(c);
            c.Step();
            return c;
        }

        internal void Stop()
        {
            done = true;
            owner.routines?.Remove(this);
        }

        internal bool Ready => !atEndOfFrame && frame < Time.frameCount && Time.now >= until;

        internal void Step()
        {
            atEndOfFrame = false;
            until = 0;
            frame = Time.frameCount;
            while (!done)
            {
                if (owner.destroyed) { Stop(); return; }
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) Stop();
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested: stack.Push(nested); continue;
                    case WaitForSeconds w: until = Time.now + w.seconds; return;
                    case WaitForEndOfFrame _: atEndOfFrame = true; return;
                    default: return;
                }
            }
        }
    }
}
