using UnityEngine;

namespace Belsavel.UI
{
    public interface IViewDismissSubscriber : IViewEventSubscriber
    {
        /// <summary>
        /// Called last, once the view has been hidden: the view is then destroyed, or kept for reuse.
        /// </summary>
        void OnViewDismiss(GameObject view);
    }
}
