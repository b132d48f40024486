/*
 * Wraps a pooled TrailRenderer that follows an anchor until it is cast off, then returns itself to
 * its ComponentPool after a set time or when the result state ends. Init must run after renting,
 * and CastOffTrail starts the countdown.
 */
using UnityEngine;
using DG.Tweening;
using UniRx;

[RequireComponent(typeof(TrailRenderer))]
public class TrailForPool: MonoBehaviour
{
    private ComponentPool<TrailForPool> pool;
    private TrailRenderer trail;
    private Transform target;
    private float lifetime;

    public float startWidth {
        get { return trail.startWidth;}
        set { trail.startWidth = value;}
    }
    public float time {
        get { return trail.time;}
        set { trail.time = value;}
    }

    private float deleteTime;
    private bool isFirstStart = true;
    private System.IDisposable resultEnd, gameStart;

    /// <summary>
    /// Subscriptions live only while the trail is enabled: the end of the result state empties and
    /// returns the trail, and game start sets its length to 5 s.
    /// </summary>
    void OnEnable()
    {
        isFirstStart = false;
        
        trail = GetComponent<TrailRenderer>();
        resultEnd = StateManager.Result.OnEnd.Subscribe( _ => {
            trail.time = 0;
            if (pool != null)
                pool.Return(this);
        });

        gameStart = StateManager.Game.OnStart.Subscribe( _ =>
        {
          trail.time = 5;
        });
    }

    void OnDisable()
    {
        // A trail back in the pool listens no more; OnEnable subscribes again when it is rented.
        resultEnd.Dispose();
        gameStart.Dispose();
    }

    void Update()
    {
        if(GameObject.Find("UI").transform.Find("IngameUI").gameObject.activeSelf)
        {
            // Elapsed time counts only while IngameUI is active; after CastOffTrail(2), for
            // example, the trail is cleared and returned once 2 s of in-game time pass.
            if(lifetime > deleteTime)
            {
                trail.time = 0;
                if (pool != null)
                    pool.Return(this);
            }
            lifetime+= Time.deltaTime;
            if(target != null)
                transform.position = target.transform.position;
        }
    }

    public void Init(float lifetime, Transform anchor,ComponentPool<TrailForPool> pool)
    {
        if(trail == null){
            trail = GetComponent<TrailRenderer>();
        }
        // A very large limit keeps an attached trail from expiring; the parameter sets the trail
        // length, while the lifetime field restarts its count from 0.
        deleteTime = 100000000;
        trail.time  = lifetime;
        this.lifetime = 0;
        this.pool = pool;
        target = anchor;
    }
    public void CastOffTrail(float deletetime)
    {
        target = null;
        deleteTime = deletetime;
        lifetime = 0;
    }
}
