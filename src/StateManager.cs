using System;
using System.Collections;
using HyperCasual;
using UniRx;
using UnityEngine;

/// <summary>
/// The game's state machine. Each state tells its start, end, frames and physics steps; the first
/// state, Title, starts one frame after the scene so that every script has subscribed by then.
/// </summary>
public class StateManager : SingletonMonoBehaviour<StateManager>
{
    public class State
    {
        internal Subject<Unit> start = new Subject<Unit>(), end = new Subject<Unit>(),
            update = new Subject<Unit>(), fixedUpdate = new Subject<Unit>();

        public IObservable<Unit> OnStart => start;
        public IObservable<Unit> OnEnd => end;
        public IObservable<Unit> OnUpdate => update;
        public IObservable<Unit> OnFixedUpdate => fixedUpdate;
    }

    public static State Title = new State(), Match = new State(), CountDown = new State(), Game = new State(),
        LosePlayer = new State(), Success = new State(), Result = new State(), Back = new State(),
        SkinUI = new State(), SettingUI = new State();

    State current;

    protected override void AwakeValidly()
    {
        // Back only lets its OnStart/OnEnd listeners tidy up, then the title comes back.
        Back.OnUpdate.Subscribe(_ => ShiftTo(Title));
    }

    void Start()
    {
        StartCoroutine(StartTitle());
    }

    IEnumerator StartTitle()
    {
        yield return null;
        ShiftTo(Title);
    }

    public void ShiftTo(State next)
    {
        var previous = current;
        current = next;
        previous?.end.OnNext(Unit.Default);
        next.start.OnNext(Unit.Default);
    }

    public bool NowStateIs(State state)
    {
        return current == state;
    }

    void Update()
    {
        current?.update.OnNext(Unit.Default);
    }

    void FixedUpdate()
    {
        current?.fixedUpdate.OnNext(Unit.Default);
    }
}
