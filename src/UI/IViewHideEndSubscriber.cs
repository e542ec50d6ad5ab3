using UnityEngine;

namespace Belsavel.UI
{
    public interface IViewHideEndSubscriber : IViewEventSubscriber
    {
        /// <summary>
        /// Called when the view has finished hiding and is no longer visible.
        /// </summary>
        void OnViewHideEnd(GameObject view);
    }
}
