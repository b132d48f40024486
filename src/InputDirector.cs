/*
 * Turns this object to face the swipe input during countdown and play, and resets its yaw to 135
 * degrees on the title screen.
 */
using UnityEngine;
using UniRx;
using DG.Tweening;

public class InputDirector : MonoBehaviour
{
    [SerializeField]
    Transform target;
    [SerializeField]
    SwipeController input;
    void Start()
    {
        StateManager.Title.OnStart.Subscribe(_ => {
            transform.rotation = Quaternion.Euler(0, 135, 0);
        });

        Observable.Merge(
            StateManager.CountDown.OnUpdate,
            StateManager.Game.OnUpdate).Subscribe(_ =>
        {
            transform.LookAt(transform.position + input.Direction);
        });
    }
}
