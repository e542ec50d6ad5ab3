using System;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// Makes views from prefabs by name. The callback gets the view's component of type T, which
    /// is added when the prefab lacks it, and runs when the prefab has loaded.
    /// </summary>
    public static class ViewManagerExtensions
    {
        /// <summary>
        /// Always makes a new view.
        /// </summary>
        public static void Create<T>(this ViewManager viewManager, string prefabName, Action<T> callback) where T : Component
        {
            viewManager.LoadView(prefabName, (view) =>
            {
                T component = view.GetOrAddComponent<T>();
                if (callback != null)
                {
                    callback(component);
                }
            });
        }

        /// <summary>
        /// Hands out a hidden view made from the same prefab at once, if there is one; otherwise
        /// makes a new one, which goes back to this manager when it is hidden.
        /// </summary>
        public static void ReuseOrCreate<T>(this ViewManager viewManager, string prefabName, Action<T> callback) where T : ReusableView
        {
            ReusableView reused = viewManager.TakeReusableView(prefabName);
            T reusedComponent = reused != null ? reused.GetComponent<T>() : null;
            if (reusedComponent != null)
            {
                if (callback != null)
                {
                    callback(reusedComponent);
                }
                return;
            }

            Create<T>(viewManager, prefabName, (component) =>
            {
                component.Manager = viewManager;
                component.PrefabName = prefabName;
                if (callback != null)
                {
                    callback(component);
                }
            });
        }
    }
}
