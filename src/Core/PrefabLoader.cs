/*
 * Instantiates prefabs under a parent object, taking an instance from ObjectPool when one is
 * available and otherwise loading the prefab through AssetManager in a coroutine, with a fallback
 * prefab or a plain cube if loading fails. PrefabLoader sits on the parent, keeps the prefab name,
 * fallback and callback, and restarts an interrupted load when re-enabled. PrefabLoadRequest is
 * the handle InstantiateOnObject returns; cancelling it stops the loader only if no newer request
 * has replaced it. DestroyObject returns instances to the pool, destroying any the pool refuses.
 */
using System;
using System.Collections;

using UnityEngine;

namespace Belsavel.Core
{
    public class PrefabLoadRequest
    {
        private PrefabLoader _prefabLoader;

        public PrefabLoadRequest(PrefabLoader loader)
        {
            _prefabLoader = loader;
        }

        /// <summary>
        /// Only the latest request on a loader may cancel it, so an old handle cannot stop a newer
        /// load; the reference is then dropped so a second Cancel does nothing.
        /// </summary>
        public void Cancel()
        {
            if (_prefabLoader != null)
            {
                if (_prefabLoader.LastLoadRequest == this)
                {
                    _prefabLoader.CancelInstantiation();
                }
                _prefabLoader = null;
            }
        }
    }

    public class PrefabLoader : MonoBehaviour 
    {
        [SerializeField]
        private string _prefabName;

        [SerializeField]
        private GameObject _fallbackPrefab;

        [SerializeField]
        private bool _worldPositionStays;

        private Action<GameObject> _callback;
        private bool _isLoading;
        /// <summary>
        /// Together with _isLoading this lets OnEnable restart a load whose coroutine Unity stopped
        /// when the object was disabled.
        /// </summary>
        private bool _wasDisabled;
        private string _objectPoolingPrefix = string.Empty;
        /// <summary>
        /// Pool size limit passed to ObjectPool when the instance DestroyObject returns an object.
        /// </summary>
        private int _objectPoolingLimit = 1;

        public PrefabLoadRequest LastLoadRequest { get; private set; }

        public string ObjectPoolingPrefix
        {
            get { return _objectPoolingPrefix; }
            set { _objectPoolingPrefix = value; }
        }

        public int ObjectPoolingLimit
        {
            get { return _objectPoolingLimit; }
            set { _objectPoolingLimit = value; }
        }

        protected virtual void Awake()
        {
            // A prefab name set in the inspector is instantiated as soon as the component wakes.
            if (!string.IsNullOrEmpty(_prefabName))
            {
                InstantiateObject();
            }
        }

        private void OnEnable()
        {
            if (_isLoading && _wasDisabled)
            {
                InstantiateObject();
            }
            _wasDisabled = false;
        }

        private void OnDisable()
        {
            _wasDisabled = true;
        }

        public bool InstantiateObject(string prefabName, GameObject fallbackPrefab, Action<GameObject> callback)
        {
            _prefabName = prefabName;
            _fallbackPrefab = fallbackPrefab;
            _callback = callback;

            return InstantiateObject();
        }

        public bool InstantiateObject(string prefabName, Action<GameObject> callback)
        {
            return InstantiateObject(prefabName, _fallbackPrefab, callback);
        }

        /// <summary>
        /// The pool key is ObjectPoolingPrefix plus the prefab name, the same key InstantiateObject
        /// looks up.
        /// </summary>
        public void DestroyObject(GameObject obj, string prefabName)
        {
            bool addedToPool = ObjectPool.Instance.AddObject(obj, ObjectPoolingPrefix + prefabName, ObjectPoolingLimit);
            if (!addedToPool && obj != null)
            {
                Destroy(obj);
            }
        }

        public static PrefabLoadRequest InstantiateOnObject(GameObject onObject, string prefabName, 
                                                            Action<GameObject> callback, string objectPoolPrefx = "")
        {
            PrefabLoadRequest request = null;

            if (string.IsNullOrEmpty(prefabName) || onObject == null)
            {
                // Null comes back both for an empty name or missing object and when a pooled
                // instance was delivered at once, so callers must check before cancelling.
                return request;
            }

            GameObject pooledObject = ObjectPool.Instance.InstantiateOnObject(onObject, objectPoolPrefx + prefabName);

            if (pooledObject != null)
            {
                if (callback != null)
                {
                    callback(pooledObject);
                }
            }
            else
            {
                // Reusing the object's existing loader means a new request replaces its stored
                // name and callback, and LastLoadRequest then points at the new handle.
                PrefabLoader loader = onObject.GetOrAddComponent<PrefabLoader>();
                request = new PrefabLoadRequest(loader);
                loader.LastLoadRequest = request;
                loader.InstantiateObject(prefabName, callback);
            }

            return request;
        }

        public static void DestroyObject(GameObject obj, string poolKey, int poolLimit)
        {
            bool addedToPool = ObjectPool.Instance.AddObject(obj, poolKey, poolLimit);
            if (!addedToPool && obj != null) 
            {
                Destroy(obj);
            }
        }

        /// <summary>
        /// The callback of a cancelled load is never invoked; nothing happens when no load is
        /// running.
        /// </summary>
        public void CancelInstantiation()
        {
            if (_isLoading)
            {
                StopAllCoroutines();
                _isLoading = false;
            }
        }

        private bool InstantiateObject()
        {
            // Returns false only when the component is inactive; a pooled instance is delivered at
            // once, otherwise the load continues asynchronously and true is returned.
            if (!isActiveAndEnabled)
            {
                return false;
            }

            GameObject obj = ObjectPool.Instance.InstantiateObject(ObjectPoolingPrefix + _prefabName);

            if (obj != null) 
            {
                obj.transform.SetParent(transform, _worldPositionStays);

                if (_callback != null)
                {
                    _callback(obj);
                }
            }
            else
            {
                // Current field values are passed in, so changing them later does not affect this
                // load.
                StartCoroutine(InstantiateObjectAsync(_prefabName, _fallbackPrefab, _worldPositionStays, _callback));
            }

            return true;
        }

        private IEnumerator InstantiateObjectAsync(string prefabName, GameObject fallbackPrefab, bool worldPositionStays, Action<GameObject> callback)
        {
            _isLoading = true;

            AssetLoadRequest request = AssetManager.Instance.LoadAsset(prefabName + ".prefab", true);
            yield return StartCoroutine(request);

            // Cleared right after the wait, so cancelling after this point has no effect.
            _isLoading = false;

            GameObject obj = null;

            if (string.IsNullOrEmpty(request.Error))
            {
                GameObject requestObject = request.Asset<GameObject>();
                if (requestObject != null)
                {
                    obj = Instantiate(requestObject);
                }
            }

            if (obj == null)
            {
                // The fallback means the callback always receives an object, even when loading
                // fails.
                obj = InstantiateFallbackPrefab(fallbackPrefab);
            }

            obj.transform.SetParent(transform, worldPositionStays);

            if (callback != null)
            {
                callback(obj);
            }
        }

        private GameObject InstantiateFallbackPrefab(GameObject fallbackPrefab)
        {
            if (fallbackPrefab != null)
            {
                return Instantiate(fallbackPrefab);
            }
            else
            {
                GameObject obj = GameObject.CreatePrimitive(PrimitiveType.Cube);
                // The cube's collider is removed so the placeholder does not collide with
                // anything.
                obj.RemoveComponent<BoxCollider>();
                return obj;
            }
        }
    }
}
