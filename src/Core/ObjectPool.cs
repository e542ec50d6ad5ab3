using System.Collections.Generic;

using UnityEngine;

namespace Belsavel.Core
{
    /// <summary>
    /// Keeps inactive objects under a key for reuse instead of creating them again. A stored object
    /// is deactivated under the pool, and its IRecyclable components get OnStore; a reused one is
    /// activated again, and they get OnReuse.
    /// </summary>
    public class ObjectPool : Singleton<ObjectPool>
    {
        private readonly Dictionary<string, Stack<GameObject>> _pools = new Dictionary<string, Stack<GameObject>>();

        /// <summary>
        /// Returns false, leaving the object alone, when it is null or the key already holds limit
        /// objects.
        /// </summary>
        public bool AddObject(GameObject obj, string key, int limit)
        {
            if (obj == null)
            {
                return false;
            }

            Stack<GameObject> pool;
            if (!_pools.TryGetValue(key, out pool))
            {
                pool = new Stack<GameObject>();
                _pools[key] = pool;
            }

            if (pool.Count >= limit)
            {
                return false;
            }

            foreach (IRecyclable recyclable in obj.GetComponentsInChildren<IRecyclable>(true))
            {
                recyclable.OnStore();
            }

            obj.SetActive(false);
            obj.transform.SetParent(transform, false);
            pool.Push(obj);
            return true;
        }

        /// <summary>
        /// A stored object for the key, active and without a parent, or null when there is none.
        /// </summary>
        public GameObject InstantiateObject(string key)
        {
            return Reuse(key, null);
        }

        /// <summary>
        /// A stored object for the key, active and parented to onObject, or null when there is none.
        /// </summary>
        public GameObject InstantiateOnObject(GameObject onObject, string key)
        {
            return Reuse(key, onObject.transform);
        }

        private GameObject Reuse(string key, Transform parent)
        {
            Stack<GameObject> pool;
            if (!_pools.TryGetValue(key, out pool))
            {
                return null;
            }

            // Objects destroyed while they were stored are skipped.
            while (pool.Count > 0)
            {
                GameObject obj = pool.Pop();
                if (obj != null)
                {
                    obj.transform.SetParent(parent, false);
                    obj.SetActive(true);

                    foreach (IRecyclable recyclable in obj.GetComponentsInChildren<IRecyclable>(true))
                    {
                        recyclable.OnReuse();
                    }
                    return obj;
                }
            }

            return null;
        }
    }
}
