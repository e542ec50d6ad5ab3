/*
 * Configure fills the title, message and button labels from the controller and sets whether the
 * cancel button shows. Each button press calls the controller's Confirm or Cancel.
 */
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// The message dialog's labels and buttons. The buttons forward to the controller, so Configure
    /// must run before any press.
    /// </summary>
    public class MessageView : MonoBehaviour, IConfigurable<MessageViewController>
    {
        [SerializeField]
        private FontController _titleLabel;

        [SerializeField]
        private FontController _messageLabel;

        [SerializeField]
        private FontController _confirmButtonLabel;

        [SerializeField]
        private FontController _cancelButtonLabel;

        [SerializeField]
        private GameObject _cancelButton;

        private MessageViewController _controller;

        public void Configure(MessageViewController controller)
        {
            _controller = controller;
            _titleLabel.text = controller.Title;
            _messageLabel.text = controller.Message;
            // A null text leaves the prefab's label as it is, while an empty string clears it.
            if(controller.ConfirmButtonText != null)
            {
                _confirmButtonLabel.text = controller.ConfirmButtonText;
            }
            if(controller.CancelButtonText != null)
            {
                _cancelButtonLabel.text = controller.CancelButtonText;
            }
            _cancelButton.SetActive(controller.ShowCancelButton);
        }

        public void OnConfirmPressed()
        {
            // _controller is null until Configure runs, so an earlier press would throw.
            _controller.Confirm();
        }

        public void OnClosePressed()
        {
            _controller.Cancel();
        }
    }
}
