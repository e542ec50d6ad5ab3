/*
 * Preloads prefab instances into ObjectPool: each one is loaded with AssetManager's local async
 * load in a coroutine on CoroutineHelper, instantiated and offered to the pool, and the callback
 * is told whether the pool kept it.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Belsavel.Core
{
    public class PrefabPooler
    {
        private const int kObjectPoolLimit = 5;

        /// <summary>
        /// Starts numTimes independent loads; the order they finish in is not tied to the index
        /// each callback reports.
        /// </summary>
        public static void PoolPrefabBatched(string prefabName, int numTimes, Action<int, bool> callback = null, int objectPoolLimit = kObjectPoolLimit)
        {
            callback = callback ?? delegate (int a, bool b) {};

            for (int i = 0; i < numTimes; ++i)
            {
                // The loop variable is copied because the closure would otherwise see its final
                // value.
                int index = i;
                PoolPrefab(prefabName, delegate(bool success) {
                        callback(index, success);
                    }, objectPoolLimit);
            }
        }

        public static void PoolPrefab(string prefabName, Action<bool> callback = null, int objectPoolLimit = kObjectPoolLimit)
        {
            callback = callback ?? delegate(bool a) {};

            CoroutineHelper.StartCoroutine(InstantiateObjectAsync(prefabName, delegate (GameObject newObject) {
                bool added = ObjectPool.Instance.AddObject(newObject, prefabName, objectPoolLimit);
                // An instance the pool does not accept is destroyed rather than left in the scene;
                // the callback gets AddObject's result.
                if (!added && newObject != null)
                {
                    UnityEngine.Object.Destroy(newObject);
                }
                callback(added);
            }));
        }

        private static IEnumerator InstantiateObjectAsync(string prefabName, Action<GameObject> callback = null)
        {
            callback = callback ?? delegate(GameObject a) {};

            AssetLoadRequest request = AssetManager.Instance.LoadLocalAssetAsync(prefabName + ".prefab");
            // The request is polled once per frame until finished instead of being run as a
            // coroutine.
            while (!request.IsFinished)
            {
                yield return null;
            }

            GameObject loadedObject = null;

            if (string.IsNullOrEmpty(request.Error))
            {
                GameObject requestObject = request.Asset<GameObject>();
                if (requestObject != null)
                {
                    loadedObject = UnityEngine.Object.Instantiate(requestObject);
                }
            }

            callback(loadedObject);
        }
    }
}
