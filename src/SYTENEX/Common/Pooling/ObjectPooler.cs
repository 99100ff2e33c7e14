using System.Collections.Generic;
using UnityEngine;

namespace SYTENEX.Common.Pooling
{
    /// <summary>
    /// Keeps the objects made from each prefab and hands out an inactive one, making a new one
    /// when every object is in use. An object goes back to its pool by being deactivated. Created
    /// on first use and kept across scene loads; the pooled objects themselves live in the scene
    /// and are dropped from the pool when it unloads.
    /// </summary>
    public class ObjectPooler : MonoBehaviour
    {
        private static ObjectPooler instance;

        private readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

        public static ObjectPooler Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<ObjectPooler>();
                    if (instance == null)
                    {
                        GameObject go = new GameObject();
                        go.name = "ObjectPooler";
                        instance = go.AddComponent<ObjectPooler>();
                        DontDestroyOnLoad(instance);
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Returns an inactive object for the caller to place and activate, or null when the item
        /// has no prefab.
        /// </summary>
        public GameObject GetPooledObject(ObjectPoolItem item)
        {
            if (item.poolItem == null)
            {
                return null;
            }

            List<GameObject> pool = GetPool(item.poolItem);
            for (int i = 0; i < pool.Count; i++)
            {
                if (!pool[i].activeSelf)
                {
                    return pool[i];
                }
            }

            return CreatePooledObject(item.poolItem, pool);
        }

        /// <summary>
        /// Makes objects until the item's pool holds amountToPool of them.
        /// </summary>
        public void PreloadObjectPoolItem(ObjectPoolItem item)
        {
            if (item.poolItem == null)
            {
                return;
            }

            List<GameObject> pool = GetPool(item.poolItem);
            while (pool.Count < item.amountToPool)
            {
                CreatePooledObject(item.poolItem, pool);
            }
        }

        /// <summary>
        /// Takes back a UI object handed out by DontDestroyObjectItem: it is deactivated and moved
        /// under the pooler, so it outlives the scene of the panel that showed it.
        /// </summary>
        public void PushDontDestroyObjectItem(GameObject g)
        {
            g.SetActive(false);
            g.transform.SetParent(transform);
        }

        private List<GameObject> GetPool(GameObject prefab)
        {
            List<GameObject> pool;
            if (!pools.TryGetValue(prefab, out pool))
            {
                pool = new List<GameObject>();
                pools.Add(prefab, pool);
            }

            // Objects destroyed with their scene read as null and leave the pool here.
            pool.RemoveAll(pooled => pooled == null);
            return pool;
        }

        private GameObject CreatePooledObject(GameObject prefab, List<GameObject> pool)
        {
            GameObject pooled = Instantiate(prefab);
            pooled.SetActive(false);
            pool.Add(pooled);
            return pooled;
        }
    }
}
