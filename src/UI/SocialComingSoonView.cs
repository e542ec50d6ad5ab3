/*
 * Gives the coming-soon dialog a close handler that asks its controller, set through Configure, to
 * hide the dialog.
 */
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
    public class SocialComingSoonView : MonoBehaviour, IConfigurable<SocialComingSoonViewController>
    {
        private SocialComingSoonViewController _controller;

        public void Configure(SocialComingSoonViewController inputController)
        {
            _controller = inputController;
        }

        public void OnClosePressed()
        {
            _controller.CloseDialog();
        }
    }
}
