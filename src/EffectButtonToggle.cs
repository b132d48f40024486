using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A tab button that shows its on contents when selected and its off contents otherwise.
/// </summary>
public class EffectButtonToggle : Button
{
    [SerializeField]
    GameObject onContents;

    [SerializeField]
    GameObject offContents;

    public void ChangeContents(bool on)
    {
        onContents.SetActive(on);
        offContents.SetActive(!on);
    }
}
