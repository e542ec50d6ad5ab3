using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// Finds view managers by the name of their object. A manager that does not exist yet is made
    /// on first use: an object of that name with a Canvas and a ViewManager.
    /// </summary>
    public static class ViewManagerRegistry
    {
        private const string kMainViewManagerName = "MainViewManager";

        private static readonly Dictionary<string, ViewManager> _viewManagers = new Dictionary<string, ViewManager>();

        public static ViewManager MainViewManager
        {
            get { return NamedViewManager(kMainViewManagerName); }
        }

        public static ViewManager NamedViewManager(string name)
        {
            ViewManager viewManager;
            if (!_viewManagers.TryGetValue(name, out viewManager) || viewManager == null)
            {
                var managerObject = new GameObject(name, typeof(RectTransform));
                managerObject.AddComponent<Canvas>();
                viewManager = managerObject.AddComponent<ViewManager>();
                _viewManagers[name] = viewManager;
            }
            return viewManager;
        }

        internal static void Register(ViewManager viewManager)
        {
            _viewManagers[viewManager.gameObject.name] = viewManager;
        }

        internal static void Unregister(ViewManager viewManager)
        {
            ViewManager registered;
            if (_viewManagers.TryGetValue(viewManager.gameObject.name, out registered) && registered == viewManager)
            {
                _viewManagers.Remove(viewManager.gameObject.name);
            }
        }
    }
}
