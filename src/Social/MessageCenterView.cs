/*
 * Connects the message center dialog's collection view to its controller, which serves as both
 * data provider and element callback subscriber, then reloads the list; the close button asks the
 * same controller to hide the dialog.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Social
{
    /// <summary>
    /// The message center's list and close button; Configure fills the list.
    /// </summary>
    public class MessageCenterView : MonoBehaviour, IConfigurable<MessageCenterViewController>
    {
        [SerializeField]
        private GameObject _collectionContainer;

        private MessageCenterViewController _controller;

        public void Configure(MessageCenterViewController controller)
        {
            _controller = controller;
            var collectionView = _collectionContainer.GetComponent<CollectionView>();
            collectionView.ElementCallbackSubscriber = controller;
            collectionView.DataProvider = controller;
            collectionView.ReloadData();
        }

        public void OnClosePressed()
        {
            // Configure must run first, since it is what sets the controller.
            _controller.CloseDialog();
        }
    }
}
