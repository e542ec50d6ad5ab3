/*
 * The root component of the neighbor slider. Awake finds the CollectionView, and Configure makes
 * the controller its data provider and element callback subscriber and hides the failure panel.
 * The button handlers forward to the controller.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;
using Cocos2dConstants;

namespace Belsavel.Game
{
    public class NeighborView : MonoBehaviour,
                                IConfigurable<NeighborViewController>
    {
        [SerializeField]
        private GameObject _collectionContainer;

        [SerializeField]
        private GameObject _connectionFailedView;

        private CollectionView _collectionView;
        private NeighborViewController _controller;

        void Awake()
        {
            // Configure uses this reference, so Awake must have run before the controller calls
            // Configure.
            _collectionView = _collectionContainer.gameObject.GetComponent<CollectionView>();
        }

        public void Configure(NeighborViewController controller)
        {
            _controller = controller;
            _collectionView.ElementCallbackSubscriber = _controller;
            _collectionView.DataProvider = _controller;

            _connectionFailedView.SetActive(false);
        }

        public void ShowFailedView()
        {
            _connectionFailedView.SetActive(true);
        }

        public void Refresh()
        {
            _collectionView.ReloadData();
        }

        public void OnClosePressed()
        {
            _controller.CloseSlider();
        }

        public void OnAddFriendsPressed()
        {
            _controller.ShowAddsFriend();
        }
    }
}
