using System;
using UnityEngine;

public abstract class PoolingObject<T> : MonoBehaviour where T : PoolingObject<T>
{
    private Action<T> returnToPool;

    public void SetPool(Action<T> returnToPool)
    {
        this.returnToPool = returnToPool;
    }

    /// <summary>
    /// Resets the object, hides it and hands it back to the pool that made it.
    /// </summary>
    public void ReturnToPool()
    {
        BeforeReturnToPool();
        gameObject.SetActive(false);
        returnToPool((T)this);
    }

    protected virtual void BeforeReturnToPool()
    {
    }
}
