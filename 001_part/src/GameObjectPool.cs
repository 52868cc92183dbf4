/*
 * Pools Unity GameObjects in one static dictionary keyed by prefab name, shared by every caller.
 * GetObject reuses the first pooled clone not in use and reactivates it, or instantiates a new
 * clone if there is none. ClearObject hands all clones of a prefab back by marking them free and
 * hiding them. Clones are never destroyed, so the pool only grows.
 */
using System.Collections.Generic;
using UnityEngine;



public class GameObjectPool
{
    public static GameObject GetGameObject(GameObject prefab)
    {        
        // Only the GameObject is returned, so the caller has no PoolItem to release on its own and
        // can only free it through ClearObject.
        return GetObject(prefab).obj;
    }

    /// <summary>
    /// Keyed by name alone, so two different prefabs with the same name share one list.
    /// </summary>
    private static Dictionary<string, List<PoolItem>> pool = new Dictionary<string, List<PoolItem>>();

    public static PoolItem GetObject(GameObject prefab)
    {             
        PoolItem item = null;

        if(pool.ContainsKey(prefab.name))
        {
            bool hasItem = false;

            // Scans in insertion order and takes the first free item.
            foreach (var poolItem in pool[prefab.name])
            {
                if(!poolItem.isUse)
                {
                    item = poolItem;
                    poolItem.isUse = true;
                    poolItem.obj.SetActive(true);
                    hasItem = true;
                    break;
                }
            }

            // Every clone is busy, so a new one is made and marked in use right away.
            if(!hasItem)
            {                
                GameObject go = GameObject.Instantiate(prefab);
                item = new PoolItem(true, go);
                pool[prefab.name].Add(item);
            }
        }
        else
        {
            // First request for this name: create the list, then the first clone.
            pool.Add(prefab.name, new List<PoolItem>());            
            GameObject go = GameObject.Instantiate(prefab);
            item = new PoolItem(true, go);
            pool[prefab.name].Add(item);
        }

        return item;
    }

    /// <summary>
    /// Names never pooled are ignored.
    /// </summary>
    public static void ClearObject(GameObject prefab)
    {
        if(pool.ContainsKey(prefab.name))
        {
            foreach (var item in pool[prefab.name])
            {
                item.Destroy();
            }
        }
    }

    public class PoolItem
    {
        public bool isUse;
        public GameObject obj;
        public PoolItem(bool isUse, GameObject obj)
        {
            this.isUse = isUse;
            this.obj = obj;
        }

        /// <summary>
        /// Only hides and frees the object for reuse; it is not destroyed.
        /// </summary>
        public void Destroy()
        {
            isUse = false;
            obj.SetActive(false);
        }
    }
}
