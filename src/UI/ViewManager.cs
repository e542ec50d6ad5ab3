using System;
using System.Collections.Generic;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// Sits on a canvas object and makes views under it from prefabs, by name. The views are its
    /// children: the last child is drawn on top. Hidden reusable views stay here, inactive, until
    /// ReuseOrCreate (ViewManagerExtensions) hands them out again.
    /// </summary>
    public class ViewManager : MonoBehaviour
    {
        private readonly Dictionary<string, List<ReusableView>> _reusableViews = new Dictionary<string, List<ReusableView>>();

        private void Awake()
        {
            ViewManagerRegistry.Register(this);
        }

        private void OnDestroy()
        {
            ViewManagerRegistry.Unregister(this);
        }

        public void CreateAtWorldPoint(string prefabName, Vector3 worldPoint, Action<GameObject> callback)
        {
            CreateAtScreenPoint(prefabName, RectTransformUtility.WorldToScreenPoint(Camera.main, worldPoint), callback);
        }

        public void CreateAtScreenPoint(string prefabName, Vector3 screenPoint, Action<GameObject> callback)
        {
            LoadView(prefabName, (view) =>
            {
                view.transform.position = ScreenToCanvasPoint(screenPoint);
                if (callback != null)
                {
                    callback(view);
                }
            });
        }

        public void MoveToTop(GameObject view)
        {
            view.transform.SetAsLastSibling();
        }

        public void MoveToBottom(GameObject view)
        {
            view.transform.SetAsFirstSibling();
        }

        /// <summary>
        /// The views under this manager that are active, from the bottom to the top. Hidden
        /// reusable views are not among them.
        /// </summary>
        public List<GameObject> GetAttachedViews()
        {
            var views = new List<GameObject>();
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf)
                {
                    views.Add(child.gameObject);
                }
            }
            return views;
        }

        /// <summary>
        /// Instantiates the prefab on top of the other views and hands it over, named after the
        /// prefab. The callback runs when the prefab has loaded, which may be a later frame.
        /// </summary>
        internal void LoadView(string prefabName, Action<GameObject> callback)
        {
            PrefabLoader.InstantiateOnObject(gameObject, prefabName, (view) =>
            {
                view.name = prefabName;
                view.transform.SetAsLastSibling();
                callback(view);
            });
        }

        /// <summary>
        /// A hidden view made from that prefab, made active again and put on top, or null.
        /// </summary>
        internal ReusableView TakeReusableView(string prefabName)
        {
            List<ReusableView> views;
            if (!_reusableViews.TryGetValue(prefabName, out views))
            {
                return null;
            }

            while (views.Count > 0)
            {
                ReusableView view = views[0];
                views.RemoveAt(0);
                if (view != null)
                {
                    view.gameObject.SetActive(true);
                    view.transform.SetAsLastSibling();
                    return view;
                }
            }
            return null;
        }

        internal void AddReusableView(ReusableView view)
        {
            List<ReusableView> views;
            if (!_reusableViews.TryGetValue(view.PrefabName, out views))
            {
                views = new List<ReusableView>();
                _reusableViews[view.PrefabName] = views;
            }

            if (!views.Contains(view))
            {
                views.Add(view);
            }
        }

        private Vector3 ScreenToCanvasPoint(Vector3 screenPoint)
        {
            RectTransform rectTransform = transform as RectTransform;
            if (rectTransform == null)
            {
                return screenPoint;
            }

            Canvas canvas = GetComponent<Canvas>();
            Camera canvasCamera = canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay ? canvas.worldCamera : null;
            Vector3 worldPoint;
            RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, screenPoint, canvasCamera, out worldPoint);
            return worldPoint;
        }
    }
}
