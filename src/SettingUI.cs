using HyperCasual;
using HyperCasual.Vibration;
using UniRx;
using UnityEngine;

/// <summary>
/// The settings screen, shown in the SettingUI state: vibration on or off.
/// </summary>
public class SettingUI : MonoBehaviour
{
    [SerializeField]
    ButtonTabController vibrationTabs;

    void Start()
    {
        vibrationTabs.Init(SettingsObject<VibrationManager>.Instance.Setting);
        StateManager.SettingUI.OnStart.Subscribe(_ => gameObject.SetActive(true));
        StateManager.SettingUI.OnEnd.Subscribe(_ => gameObject.SetActive(false));
        gameObject.SetActive(false);
    }

    public void OnClickClose()
    {
        transform.parent.Find("AllShowUI").gameObject.SetActive(true);
        StateManager.Instance.ShiftTo(StateManager.Title);
    }
}
