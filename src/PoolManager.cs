using System;
using UniRx;
using UnityEngine;

/// <summary>
/// Holds one reusable pool for each effect type, all parented under this object.
/// </summary>
public class PoolManager : HyperCasual.SingletonMonoBehaviour<PoolManager> {
    [SerializeField]
    private SnowBall snowballPrefab           = default;
    [SerializeField]
    private ParticleForPool snowballCrashEffectPrefab = default;
    [SerializeField]
    private ParticleForPool blowEffectPrefab          = default;
    [SerializeField]
    private TrailForPool    wheelTrailPrefab          = default;

    public ComponentPool<SnowBall>    snowballPool { get; private set; }
    public ComponentPool<ParticleForPool> crashEffectPool { get; private set; }
    public ComponentPool<ParticleForPool> blowEffectPool { get; private set; }
    public ComponentPool<TrailForPool> wheelTrailPool { get; private set; }

    void Awake() {
        // The pools are built in Awake, so they exist before any Start that draws from them.
        snowballPool        = new ComponentPool<SnowBall>(this.transform, snowballPrefab);
        crashEffectPool     = new ComponentPool<ParticleForPool>(this.transform, snowballCrashEffectPrefab);
        blowEffectPool      = new ComponentPool<ParticleForPool>(this.transform, blowEffectPrefab);
        wheelTrailPool      = new ComponentPool<TrailForPool>(this.transform, wheelTrailPrefab);

        // Preload counts scale with the player count: 3 snowballs, 5 crash effects, 3 blow effects
        // and 6 trails per player. For example, 4 players preload 12, 20, 12 and 24.
        // GameRuleController must already exist in Awake.
        snowballPool.PreloadAsync(GameRuleController.Instance.PlayerNum * 3, 1).Subscribe();
        crashEffectPool.PreloadAsync(GameRuleController.Instance.PlayerNum * 5, 1).Subscribe();
        blowEffectPool.PreloadAsync(GameRuleController.Instance.PlayerNum * 3, 1).Subscribe();
        wheelTrailPool.PreloadAsync(GameRuleController.Instance.PlayerNum * 3 * 2, 1).Subscribe();
    }
}
