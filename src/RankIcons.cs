/*
 * Maps a rank number to its icon sprite from an inspector-filled array.
 */
using HyperCasual;
using UnityEngine;

public class RankIcons : SingletonMonoBehaviour<RankIcons>
{
    [SerializeField]
    private Sprite[] rankIcons;

    public Sprite GetImageFromIdx(int rank) {
        // Out-of-range ranks are clamped. For example, -1 uses the first icon, and anything past
        // the end uses the last.
        return rankIcons[Mathf.Clamp(rank, 0, rankIcons.Length - 1)];
    }
}
