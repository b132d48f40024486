using System;
using HyperCasual;
using UniRx;
using UnityEngine;

/// <summary>
/// The player's record across launches (PlayerPrefs): rank, exp, play count, and the last round's
/// place and kills. Its observables give their current value to each new subscriber.
/// </summary>
public class ScoreManager : SingletonMonoBehaviour<ScoreManager>
{
    /// <summary>
    /// Total exp needed to leave each rank: rank r lasts while Exp &lt; totalRequireExp[r]. The last
    /// rank never ends, so RankGauge can always read the entry after the current rank.
    /// </summary>
    public static readonly int[] totalRequireExp =
    {
        100, 250, 450, 700, 1000, 1350, 1750, 2200, 2700, 3250,
        3850, 4500, 5200, 5950, 6750, 7600, 8500, 9450, 10450, 11500, int.MaxValue
    };

    /// <summary>True from a lost round until the next round starts.</summary>
    public static bool LoseOpen;

    /// <summary>The player's place in the last round, 1 for first.</summary>
    public int playerOrder;

    public int Exp { get; private set; }
    public int PlayCount { get; private set; }
    public int Rank => rank.Value;

    ReactiveProperty<int> rank = new ReactiveProperty<int>();
    ReactiveProperty<int> killPerOneGame = new ReactiveProperty<int>();
    ReactiveProperty<int> skinVideo = new ReactiveProperty<int>();

    public IObservable<int> OnUpdateRank => rank;
    public IObservable<int> OnUpdateKillPerOneGame => killPerOneGame;

    /// <summary>The skin bought last ("VideoUnClock"), read afresh for each subscriber.</summary>
    public IObservable<int> OnUpdateSkinVideo
    {
        get
        {
            skinVideo.Value = PlayerPrefs.GetInt("VideoUnClock");
            return skinVideo;
        }
    }

    protected override void AwakeValidly()
    {
        Exp = PlayerPrefs.GetInt("Exp");
        PlayCount = PlayerPrefs.GetInt("PlayCount");
        rank.Value = PlayerPrefs.GetInt("Rank");
    }

    public void RecordRound(int order, int gainedExp, int kills)
    {
        playerOrder = order;
        PlayCount++;
        Exp += gainedExp;
        int newRank = 0;
        while (Exp >= totalRequireExp[newRank])
        {
            newRank++;
        }
        PlayerPrefs.SetInt("Exp", Exp);
        PlayerPrefs.SetInt("PlayCount", PlayCount);
        PlayerPrefs.SetInt("Rank", newRank);
        rank.Value = newRank;
        UpdateKillPerOneGame(kills);
    }

    /// <summary>The player's kills in the round so far.</summary>
    public void UpdateKillPerOneGame(int kills)
    {
        killPerOneGame.Value = kills;
    }
}
