using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// A view made by ViewManager.Create. It is destroyed once it has been hidden and dismissed.
    /// </summary>
    [RequireComponent(typeof(ViewShowHideHelper))]
    public class Dialog : MonoBehaviour
    {
        public void Show()
        {
            GetComponent<ViewShowHideHelper>().Show();
        }

        public void Hide()
        {
            GetComponent<ViewShowHideHelper>().Hide();
        }

        public void SubscribeToViewEvents(IViewEventSubscriber subscriber)
        {
            GetComponent<ViewShowHideHelper>().Subscribe(subscriber);
        }

        public void UnsubscribeToViewEvents(IViewEventSubscriber subscriber)
        {
            GetComponent<ViewShowHideHelper>().Unsubscribe(subscriber);
        }
    }
}
