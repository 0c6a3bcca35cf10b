using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the scene's pools. Awake fills each pool with poolSize inactive copies of its
/// objectToPool, parented to this object; pools grow through AddObjectToPool.
/// </summary>
public class PoolManager : MonoBehaviour
{
    private static PoolManager instance;

    public List<Pool> pools = new List<Pool>();

    void Awake()
    {
        instance = this;
        foreach (Pool pool in pools)
        {
            pool.pooledObjects = new List<GameObject>();
            for (int i = 0; i < pool.poolSize; i++)
            {
                AddObjectToPool(pool);
            }
        }
    }

    /// <summary>
    /// Adds one inactive copy of the pool's object and returns it.
    /// </summary>
    public static GameObject AddObjectToPool(Pool pool)
    {
        GameObject obj = Instantiate(pool.objectToPool, instance.transform);
        obj.SetActive(false);
        pool.pooledObjects.Add(obj);
        return obj;
    }

    /// <summary>
    /// Returns null when no pool has that name.
    /// </summary>
    public static Pool GetPoolByName(string name)
    {
        return instance.pools.Find(pool => pool.name == name);
    }
}
