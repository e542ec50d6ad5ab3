/*
 * Configure copies the controller's message, icon and action text into the view and starts the
 * auto-close timer. Either button press cancels that timer and hands the press to the controller.
 */
using Belsavel.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.UI
{
    /// <summary>
    /// The message slider's labels and buttons. It hides itself after _secondsShown (0 keeps it
    /// until a press).
    /// </summary>
    public class MessageSliderView : MonoBehaviour, IConfigurable<MessageSliderViewController>
    {
        [SerializeField]
        private FontController _messageLabel;

        [SerializeField]
        private Image _icon;

        [SerializeField]
        private GameObject _actionButton;

        [SerializeField]
        private FontController _actionButtonLabel;

        [SerializeField]
        private float _secondsShown = 3f;

        private MessageSliderViewController _controller;

        public void Configure(MessageSliderViewController controller)
        {
            _controller = controller;
            _messageLabel.text = controller.Message;
            if(!string.IsNullOrEmpty(controller.IconName))
            {
                _icon.AsyncLoadSprite(controller.IconName);
            }

            // The button shows whenever the text is not null; an empty string still shows it, with
            // an empty label.
            _actionButton.SetActive(controller.ActionButtonText != null);
            if(controller.ActionButtonText != null)
            {
                _actionButtonLabel.text = controller.ActionButtonText;
            }

            // Clearing first means that configuring again replaces the earlier timer instead of
            // adding a second close.
            CancelInvoke();
            if(_secondsShown > 0f)
            {
                // The auto-close calls OnClosePressed by name, so it takes the same path as the
                // close button.
                Invoke("OnClosePressed", _secondsShown);
            }
        }

        public void OnClosePressed()
        {
            // This stops a pending auto-close from calling Close again after a press.
            CancelInvoke();
            _controller.Close();
        }

        public void OnActionPressed()
        {
            CancelInvoke();
            _controller.PerformAction();
        }
    }
}
