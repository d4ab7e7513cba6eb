/*
 * Generic base for object pools of MonoBehaviours. poolObj is a template that Reset deactivates
 * and clones poolSize times under the template's own parent. A pooled object counts as free
 * whenever its GameObject is inactive, so callers return an object just by deactivating it.
 * GetNext hands out the first free object and grows the pool when none is free. Start builds the
 * pool on its own unless Reset was already called.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class IPooler<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary>
    /// Turns true once Start has run; a pool filled earlier by Reset already works before then.
    /// </summary>
    public bool IsReady { get; private set; }
    public T poolObj;
    public int poolSize = 1;
    /// <summary>
    /// Counts objects that GetNext added beyond the initial poolSize.
    /// </summary>
    [SerializeField] private int extras;

    private List<T> pool;
    
    #region MonoObject Pooling

    private void AddPoolObjects()
    {
        pool.Add(Instantiate(poolObj, poolObj.transform.parent, false));
    }

    public void Reset()
    {
        // Deactivating the template first makes every clone start inactive, so all of them count
        // as free.
        poolObj.gameObject.SetActive(false);
        pool = new List<T>();

        for (int i = 0; i < poolSize; ++i)
        {
            AddPoolObjects();
        }
    }

    public T GetNext()
    {
        // The pool is null until Reset has run, so a call before that returns null instead of
        // throwing.
        if (pool == null) return null;
        // Linear search in list order; the first inactive object wins.
        T next = pool.Find(x => !x.gameObject.activeSelf);

        // Example: with poolSize 2 and both objects active, a third request clones a new one,
        // keeps it for reuse and raises extras to 1.
        if (next == null)
        {
            next = Instantiate(poolObj, poolObj.transform.parent, false);
            pool.Add(next);
            ++extras;
        }

        // Activating runs the object's OnEnable, which is where subclasses such as Netherspawn
        // reset themselves.
        next.gameObject.SetActive(true);

        return next;
    }

    #endregion

    void Start()
    {
        // A pool that its maker has already filled keeps its objects.
        if (pool == null)
            Reset();
        IsReady = true;
    }
}
