// Stand-in for Unity's coroutines and yield instructions (Unity is not available here). A coroutine
// runs at once up to its first yield; EngineLoop resumes it each frame after Update: null/0 the next
// frame, WaitForSeconds once the time has passed, WaitUntil/CustomYieldInstruction while keepWaiting,
// WaitForEndOfFrame at the frame's end, a nested IEnumerator inline, a Coroutine when it has finished.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        readonly MonoBehaviour owner;
        internal bool done, atEndOfFrame;
        int frame;
        double until;
        Coroutine waitingFor;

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

        internal bool Ready => !atEndOfFrame && frame < Time.frameCount && Time.now >= until && (waitingFor == null || waitingFor.done);

        internal void Step()
        {
            atEndOfFrame = false;
            waitingFor = null;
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
                    case Coroutine other: waitingFor = other; frame = -1; return;
                    default: return;
                }
            }
        }
    }
}
