/*
 * Animates a two-armed grabber that picks up and releases the player. It is hidden at start.
 * Rescue shows it, pins the player with the position constraint, and drops it from local height 10
 * to 2. The arms then close from openAngle to handleAngle. Bye releases the player, opens the
 * arms, lifts the grabber to 15 with a cubic ease-in, and hides it. Both can also be run from the
 * inspector context menu.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RescueArm : MonoBehaviour
{
    [SerializeField]
    Animator animator;

    [SerializeField]
    UnityEngine.Animations.PositionConstraint playerConstraint;

    [SerializeField]
    Transform arm1;

    [SerializeField]
    Transform arm2;

    [SerializeField]
    float openAngle = 40f;

    [SerializeField]
    float handleAngle = 20f;

    // Start is called before the first frame update
    void Start()
    {
        this.gameObject.SetActive(false);
    }

    [ContextMenu("rescueAnimation")]
    public void Rescue()
    {
        this.gameObject.SetActive(true);
        
        playerConstraint.constraintActive = true;
        // The two arms mirror each other, using positive and negative angles around Z.
        arm1.localRotation = Quaternion.Euler(0,0,openAngle);
        arm2.localRotation = Quaternion.Euler(0,0,-openAngle);
        this.transform.localPosition = Vector3.up * 10;
        // The grip closes only after the 0.1 second drop finishes.
        this.transform.DOLocalMoveY(2, 0.1f).OnComplete(()=>{
            arm1.localRotation = Quaternion.Euler(0,0,handleAngle);
            arm2.localRotation = Quaternion.Euler(0,0,-handleAngle);
         });

    }

    [ContextMenu("Bye")]
    public void Bye()
    {
        playerConstraint.constraintActive = false;
        arm1.localRotation = Quaternion.Euler(0,0,openAngle);
        arm2.localRotation = Quaternion.Euler(0,0,-openAngle);
        
        this.transform.DOLocalMoveY(15, 1f).SetEase(Ease.InCubic).OnComplete(()=>{this.gameObject.SetActive(false); });
    }
}
