/*
 * Serializable pool entry. Each GetPooledObject overload scans pooledObjects and reuses the first
 * object that is inactive in the hierarchy. When none is free and willGrow is set, it asks
 * PoolManager.AddObjectToPool for a new one; otherwise it returns null. The overloads differ only
 * in whether the object is activated and placed.
 */
using System.Collections.Generic;
using UnityEngine;

    [System.Serializable]
    
    public class Pool
    {
    
        public string name = string.Empty;
    
        [Space(5)]
        public GameObject objectToPool;
    
        public List<GameObject> pooledObjects;
    
        public int poolSize = 10;
    
        public bool willGrow = true;
    
    
        #region Difference Overload Methods Actives Objects
    
        /// <summary>
        /// Returns the object without activating it, so the caller must activate it or the next
        /// call hands out the same object.
        /// </summary>
        public GameObject GetPooledObject()
        {
            for (int i = 0; i < pooledObjects.Count; i++)
            {
                // activeInHierarchy is also false under an inactive parent, so such an object
                // counts as free.
                if (!pooledObjects[i].activeInHierarchy)
                {
                    return pooledObjects[i];
                }
            }
        
            if (willGrow)
            {
                return PoolManager.AddObjectToPool(this);
            }
        
            return null;
        }
    
        /// <summary>
        /// Passing false leaves the object inactive and still free for the next request.
        /// </summary>
        public GameObject GetPooledObject(bool activateObject)
        {
            for (int i = 0; i < pooledObjects.Count; i++)
            {
                if (!pooledObjects[i].activeInHierarchy)
                {
                    pooledObjects[i].SetActive(activateObject);
                    return pooledObjects[i];
                }
            }
        
            if (willGrow)
            {
                GameObject newObj = PoolManager.AddObjectToPool(this);
                newObj.SetActive(activateObject);
                return newObj;
            }
        
            return null;
        }
    
        /// <summary>
        /// The position is set before activation, so the object is enabled already in place.
        /// </summary>
        public GameObject GetPooledObject(Vector3 position, bool activateObject = true)
        {
            for (int i = 0; i < pooledObjects.Count; i++)
            {
                if (!pooledObjects[i].activeInHierarchy)
                {
                    pooledObjects[i].transform.position = position;
                    pooledObjects[i].SetActive(activateObject);
                    return pooledObjects[i];
                }
            }
        
            if (willGrow)
            {
                GameObject newObj = PoolManager.AddObjectToPool(this);
                newObj.transform.position = position;
                newObj.SetActive(activateObject);
                return newObj;
            }
        
            return null;
        }
        #endregion
    
    }
