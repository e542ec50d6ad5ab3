using Belsavel.Core;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// Shows a board object's build progress in a bar inside that object. The bar fills as the time
    /// left runs out of the maturity (both in seconds, as given when the controller is made).
    /// </summary>
    public class ProgressBarViewController
    {
        private const string kPrefabName = "ProgressBarView.prefab";

        private GameObject _parentObject;
        private long _timeLeft;
        private long _maturity;
        private ProgressBarView _view;

        public ProgressBarViewController(GameObject parentObject, long timeLeft, long maturity)
        {
            _parentObject = parentObject;
            _timeLeft = timeLeft;
            _maturity = maturity;
        }

        /// <summary>
        /// Shows the bar, made inside the parent object the first time. A bar already in the object
        /// (one hidden by an earlier controller) is reused and counts from this controller's times.
        /// </summary>
        public static void PresentWithViewInObject(ProgressBarViewController controller)
        {
            controller.ShowView();
        }

        private void ShowView()
        {
            if(_view == null)
            {
                _view = _parentObject.GetComponentInChildren<ProgressBarView>(true);
                if(_view == null)
                {
                    GameObject prefab = AssetManager.Instance.LoadAsset(kPrefabName, false).Asset<GameObject>();
                    if(prefab == null)
                    {
                        Debug.LogError("ProgressBarViewController: no prefab " + kPrefabName);
                        return;
                    }
                    _view = Object.Instantiate(prefab, _parentObject.transform, false).GetComponent<ProgressBarView>();
                }
                _view.gameObject.SetActive(true);
                _view.Configure(_timeLeft, _maturity);
            }
            else
            {
                _view.gameObject.SetActive(true);
            }
        }

        public void SetActive(bool active)
        {
            if(_view != null)
            {
                _view.gameObject.SetActive(active);
            }
        }
    }
}
