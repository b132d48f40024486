/*
 * Pools copies of a component prefab through UniRx's ObjectPool. When the pool needs a new object,
 * it clones the prefab and places it under the given parent transform.
 */
using UniRx.Toolkit;
using UnityEngine;

public class ComponentPool<T> : ObjectPool<T> where T : Component
{
    private readonly T prefab;
    private readonly Transform parentTransform;

    public ComponentPool(Transform parentTransform, T prefab)
    {
        this.parentTransform = parentTransform;
        this.prefab = prefab;
    }

    protected override T CreateInstance()
    {
        // The clone is made from the prefab's own GameObject, so its children come with it.
        T component = Object.Instantiate(prefab);
        component.transform.SetParent(parentTransform);

        return component;
    }
}
