/*
 * Drives a three-second countdown text from the CountDown state's start, update and end streams,
 * and hands control to the Game state when time runs out.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown during CountDown: counts 3, 2, 1 and starts the game.
/// </summary>
public class CountDownUI : MonoBehaviour
{
    [SerializeField]
    Text countText;

    float left;

    void Start()
    {
        StateManager.CountDown.OnStart.Subscribe(_ =>
        {
            left = 3;
            countText.text = "3";
            gameObject.SetActive(true);
        });
        StateManager.CountDown.OnUpdate.Subscribe(_ =>
        {
            left -= Time.deltaTime;
            if (left <= 0)
            {
                StateManager.Instance.ShiftTo(StateManager.Game);
                return;
            }
            // CeilToInt shows 3 while left is in (2, 3], so 2.4 reads 3 and 0.2 reads 1; 0 is
            // never shown because the state shifts first.
            countText.text = Mathf.CeilToInt(left).ToString();
        });
        StateManager.CountDown.OnEnd.Subscribe(_ => gameObject.SetActive(false));
        gameObject.SetActive(false);
    }
}
