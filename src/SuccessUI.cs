using UniRx;
using UnityEngine;

/// <summary>
/// The panel of a won round; InGameUI or GameRuleController opens it and the result closes it.
/// </summary>
public class SuccessUI : MonoBehaviour
{
    /// <summary>True from a won round until the next round starts.</summary>
    public static bool SuccessOpen;

    void Start()
    {
        StateManager.Result.OnStart.Subscribe(_ => gameObject.SetActive(false));
        gameObject.SetActive(false);
    }
}
