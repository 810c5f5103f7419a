/* An object pool that spawns a given prefab */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PrefabPool
{
    private List<GameObject> pool;
    private int maxPoolSize;
    private GameObject prefabRef;
    private GameObject poolHolder;

    /// <summary>
    /// maxPoolSize 0 means the pool size is unbounded; initialPoolSize objects are created up
    /// front.
    /// </summary>
    public PrefabPool(string name, GameObject prefabRef, int initialPoolSize = 0, int maxPoolSize = 0)
    {
        this.prefabRef = prefabRef;
        this.maxPoolSize = maxPoolSize;
        this.poolHolder = new GameObject(name);

        this.pool = new List<GameObject>();

        //make a number of copies of the prefab in advance
        while(initialPoolSize > 0)
        {
            AddToPool(CreateNewPrefab());
            --initialPoolSize;
        }
    }

    public GameObject GetPrefab()
    {
        // Reuses a pooled object when one is available, otherwise instantiates a fresh one.
        return (pool.Count > 0) ? RetrieveFromPool() : CreateNewPrefab();
    }

    public void ReleasePrefab(GameObject prefab)
    {
        // Once the cap is reached, a released object is not kept by the pool but destroyed.
        if(maxPoolSize == 0 || pool.Count < maxPoolSize)
        {
            AddToPool(prefab);
        }
        else
        {
            GameObject.Destroy(prefab);
        }
    }

    private GameObject CreateNewPrefab()
    {
        return GameObject.Instantiate(prefabRef);
    }

    private void AddToPool(GameObject prefab)
    {
        pool.Add(prefab);
        // Inactive and parented under the holder while it waits in the pool.
        prefab.SetActive(false);
        prefab.transform.SetParent(poolHolder.transform, false);
    }

    private GameObject RetrieveFromPool()
    {
        GameObject prefab = null;

        if (pool.Count > 0)
        {
            // Takes from the end of the list, so the most recently released object is reused first
            // and removal is cheap.
            prefab = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);

            prefab.SetActive(true);
            // Detached to the scene root; callers set their own parent.
            prefab.transform.SetParent(null, false);
        }

        return prefab;
    }
}
