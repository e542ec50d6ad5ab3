using UnityEngine;

namespace Belsavel.UI
{
    public interface IViewHideBeginSubscriber : IViewEventSubscriber
    {
        /// <summary>
        /// Called when the view starts to hide.
        /// </summary>
        void OnViewHideBegin(GameObject view);
    }
}
