using System.Collections;
using UnityEngine;

/// <summary>
/// A pooled effect: shown at its parent's position, then back to the pool when its time is up.
/// </summary>
public class ParticleForPool : MonoBehaviour
{
    public void Play(float duration, ComponentPool<ParticleForPool> pool, Transform parent)
    {
        transform.position = parent.position;
        StartCoroutine(ReturnAfter(duration, pool));
    }

    IEnumerator ReturnAfter(float duration, ComponentPool<ParticleForPool> pool)
    {
        yield return new WaitForSeconds(duration);
        pool.Return(this);
    }
}
