/*
 * Connects the invite dialog's widgets to a NeighborAddFriendsViewController. Configure makes the
 * controller both data provider and element callback subscriber of the CollectionView on the
 * container, and hides the failure panel. After that, filter input, select-all, send and close are
 * forwarded to the controller, which drives the view back through Refresh, ShowFailedView and
 * SetAllSelected. Configure must run first, since every other method uses the fields it sets.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// The invite dialog: the list of friends to send requests to, a filter, a select-all toggle,
    /// send and close buttons, and a panel shown when the friends could not be loaded.
    /// </summary>
    public class NeighborAddFriendsView : MonoBehaviour, IConfigurable<NeighborAddFriendsViewController>
    {
        [SerializeField]
        private GameObject _collectionContainer;

        [SerializeField]
        private GameObject _failedView;

        [SerializeField]
        private Toggle _selectAllToggle;

        private CollectionView _collectionView;
        private NeighborAddFriendsViewController _controller;

        public void Configure(NeighborAddFriendsViewController controller)
        {
            _controller = controller;
            // GetComponent gives null if the container has no CollectionView, and the next line
            // would then throw.
            _collectionView = _collectionContainer.GetComponent<CollectionView>();
            _collectionView.ElementCallbackSubscriber = controller;
            _collectionView.DataProvider = controller;
            _failedView.SetActive(false);
        }

        public void ShowFailedView()
        {
            _failedView.SetActive(true);
        }

        public void Refresh()
        {
            _collectionView.ReloadData();
        }

        public void SetAllSelected(bool allSelected)
        {
            _selectAllToggle.SetIsOn(allSelected);
        }

        public void OnFilterChanged(string input)
        {
            _controller.FilterWithInput(input);
        }

        public void OnSelectAllToggled(bool selectAll)
        {
            // Only changes the toggle reports as touched call SelectAll; changes made through
            // SetAllSelected for which WasTouched is false are not sent back to the controller.
            if (_selectAllToggle.WasTouched())
            {
                _controller.SelectAll(selectAll);
            }
        }

        public void OnSendPressed()
        {
            _controller.ActionButtonTapped();
        }

        public void OnClosePressed()
        {
            _controller.CloseDialog();
        }
    }
}
