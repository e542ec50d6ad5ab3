using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// Shows how far a quest chain has got, as progress out of goal, in a view made from the prefab
    /// inside a container.
    /// </summary>
    public class ChainProgressBarViewController
    {
        private const string kPrefabExtension = ".prefab";

        private string _prefabName;
        private int _progress;
        private int _goal;
        private ChainProgressBarView _view;

        public ChainProgressBarViewController(string prefabName)
        {
            _prefabName = prefabName;
        }

        /// <summary>
        /// Shows the new values at once if the view is shown.
        /// </summary>
        public void SetProgressData(int progress, int goal)
        {
            _progress = progress;
            _goal = goal;
            Refresh();
        }

        /// <summary>
        /// Makes the view inside parent, or reuses the one already there.
        /// </summary>
        public void ShowView(GameObject parent)
        {
            _view = parent.GetComponentInChildren<ChainProgressBarView>(true);
            if(_view == null)
            {
                GameObject prefab = AssetManager.Instance.LoadAsset(_prefabName + kPrefabExtension, false).Asset<GameObject>();
                if(prefab == null)
                {
                    Debug.LogError("ChainProgressBarViewController: no prefab " + _prefabName);
                    return;
                }
                _view = Object.Instantiate(prefab, parent.transform, false).GetComponent<ChainProgressBarView>();
            }
            _view.gameObject.SetActive(true);
            Refresh();
        }

        private void Refresh()
        {
            if(_view != null)
            {
                _view.Configure(_progress, _goal);
            }
        }
    }
}
