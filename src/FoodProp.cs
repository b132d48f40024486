using DG.Tweening;
using UnityEngine;

/// <summary>
/// A prop worth lvl points. The player eats it on touch when its Level is at least lvl, scoring as
/// AIInputWrapper does for rivals. show tracks whether PlayerStateController has it drawn.
/// </summary>
public class FoodProp : MonoBehaviour
{
    public int lvl = 1;
    public bool show = true;

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name != "Player")
        {
            return;
        }
        var player = collision.gameObject.GetComponent<BallHolderController>();
        if (lvl > player.Level)
        {
            return;
        }
        player.GameScore += lvl;
        // One level-up at most per prop; leftover score carries over. Leveling stops at 15.
        if (player.GameScore >= BallHolderController.ExpLevel[player.Level - 1] && player.Level < 15)
        {
            player.GameScore -= BallHolderController.ExpLevel[player.Level - 1];
            player.Level++;
            player.transform.DOScale(player.transform.localScale.x + 0.3f, 0.3f).SetEase(Ease.OutBack).OnComplete(() => { player.transform.position += new Vector3(0, 0.01f, 0); });
        }
        Destroy(gameObject);
    }
}
