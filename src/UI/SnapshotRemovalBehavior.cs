using Belsavel.UI.Snapshotter;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// Added to a dialog shown after MainCanvasSnapshotter.PauseAndDisplay: when the dialog is
    /// dismissed, or destroyed before that, the snapshot is removed once.
    /// </summary>
    public class SnapshotRemovalBehavior : MonoBehaviour, IViewEventSubscriber, IViewDismissSubscriber
    {
        private bool _isRemoved;

        private void Awake()
        {
            gameObject.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
        }

        private void OnDestroy()
        {
            ViewShowHideHelper helper = GetComponent<ViewShowHideHelper>();
            if (helper != null)
            {
                helper.Unsubscribe(this);
            }
            RemoveSnapshot();
        }

        public void OnViewDismiss(GameObject view)
        {
            RemoveSnapshot();
        }

        private void RemoveSnapshot()
        {
            if (!_isRemoved)
            {
                _isRemoved = true;
                MainCanvasSnapshotter.RemoveAndUnpause();
            }
        }
    }
}
