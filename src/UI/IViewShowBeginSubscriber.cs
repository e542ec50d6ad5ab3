using UnityEngine;

namespace Belsavel.UI
{
    public interface IViewShowBeginSubscriber : IViewEventSubscriber
    {
        /// <summary>
        /// Called when the view starts to show, after it is made active.
        /// </summary>
        void OnViewShowBegin(GameObject view);
    }
}
