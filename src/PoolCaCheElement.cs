/*
 * Base class for pooled objects: OutPool remembers the owning pool, and InPool returns the object
 * to that pool, optionally after a delay.
 */
using UnityEngine;

public class PoolCaCheElement : MonoBehaviour, IPoolCaCheElement
{
    protected PoolCaCheObj poolCache;

    public virtual void InPool(float delayTime = 0)
    {
        if (poolCache != null)
            poolCache.Push(this, delayTime);
    }
    public virtual void OutPool(PoolCaCheObj _poolCache)
    {
        poolCache = _poolCache;
    }
}
