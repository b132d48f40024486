/*
 * Places a model inside a matching-screen entry and pops the entry open. SetModel reparents the
 * model and sets a fixed pose; Open squashes the entry's height to zero, then tweens it back to 1
 * over 0.2 seconds with an overshooting ease.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using HyperCasual;

public class MatchingPlayerData : MonoBehaviour
{
    [SerializeField]
    private Image rankIcon;
    public void SetModel(Model modelInstance)
    {
        modelInstance.transform.SetParent(transform);
        // Position is set in world space after reparenting, while rotation is also world-space.
        modelInstance.transform.position = new Vector3(0, 80, -50);
        modelInstance.transform.rotation = Quaternion.Euler(4,145,-4);
        modelInstance.transform.localScale = new Vector3(60, 60, 60);
    }

    public void Open()
    {
        transform.localScale = new Vector3(1,0,1);
        transform.DOScaleY(1,0.2f).SetEase(Ease.OutBack);
    }
}
