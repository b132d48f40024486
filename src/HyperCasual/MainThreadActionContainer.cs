/*
 * Queues callbacks from any thread and runs them on Unity's main thread in Update, LateUpdate or
 * FixedUpdate. Each phase has its own ActionContainer. Add appends under a lock and raises a
 * volatile flag, and the matching Unity message calls Invoke, which moves the queue into a scratch
 * list under the lock and runs it outside the lock. Coroutines are wrapped as actions that start
 * them on this behaviour, so they begin in the phase they were queued for. The containers are
 * built in AwakeValidly, so Add calls must come after it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace HyperCasual
{
    public class MainThreadActionContainer : SingletonMonoBehaviour<MainThreadActionContainer>
    {
        class ActionContainer
        {
            private readonly MonoBehaviour behaviour;

            private readonly List<Action> actions = new List<Action>();
            private readonly List<Action> copied = new List<Action>();
            /// <summary>
            /// Lets Invoke return without taking the lock on frames with nothing queued; volatile
            /// so a write made on another thread is seen by the main thread.
            /// </summary>
            private volatile bool hasActions;

            public ActionContainer(MonoBehaviour behaviour)
            {
                this.behaviour = behaviour;
            }

            public void Add(Action action)
            {
                if (action == null)
                    return;

                lock (this.actions)
                {
                    this.actions.Add(action);
                    this.hasActions = true;
                }
            }

            public void Add(IEnumerator action)
            {
                if (action == null)
                    return;

                // The coroutine is not started now; it starts when this wrapper runs during the
                // container's next Invoke.
                this.Add(() => { this.behaviour.StartCoroutine(action); });
            }

            public void Invoke()
            {
                if (!this.hasActions)
                    return;

                // Clearing first also drops anything left over if an action threw during the
                // previous Invoke.
                this.copied.Clear();

                // Actions are run outside the lock so other threads never wait on them, and
                // anything queued while they run lands in actions and waits for the next call.
                lock (this.actions)
                {
                    this.copied.AddRange(this.actions);
                    this.actions.Clear();
                    this.hasActions = false;
                }

                foreach (var action in this.copied)
                {
                    action();
                }

                // Drops references to the finished actions until the next call.
                this.copied.Clear();
            }
        }

        ActionContainer actionContainerOnUpdate;
        ActionContainer actionContainerOnLateUpdate;
        ActionContainer actionContainerOnFixedUpdate;

        protected override void AwakeValidly()
        {
            this.actionContainerOnUpdate = new ActionContainer(this);
            this.actionContainerOnLateUpdate = new ActionContainer(this);
            this.actionContainerOnFixedUpdate = new ActionContainer(this);
        }

        public void AddActionOnUpdate(Action action)
        {
            this.actionContainerOnUpdate.Add(action);
        }
        public void AddActionOnUpdate(IEnumerator action)
        {
            this.actionContainerOnUpdate.Add(action);
        }

        void Update()
        {
            this.actionContainerOnUpdate.Invoke();
        }

        public void AddActionOnLateUpdate(Action action)
        {
            this.actionContainerOnLateUpdate.Add(action);
        }
        public void AddActionOnLateUpdate(IEnumerator action)
        {
            this.actionContainerOnLateUpdate.Add(action);
        }

        void LateUpdate()
        {
            this.actionContainerOnLateUpdate.Invoke();
        }

        public void AddActionOnFixedUpdate(Action action)
        {
            this.actionContainerOnFixedUpdate.Add(action);
        }
        public void AddActionOnFixedUpdate(IEnumerator action)
        {
            this.actionContainerOnFixedUpdate.Add(action);
        }

        void FixedUpdate()
        {
            this.actionContainerOnFixedUpdate.Invoke();
        }
    }

}
