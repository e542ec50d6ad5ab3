using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// A view made by ViewManager.ReuseOrCreate. Once hidden and dismissed it stays, inactive, with
    /// its ViewManager, which hands it out again for the same prefab name.
    /// </summary>
    [RequireComponent(typeof(ViewShowHideHelper))]
    public class ReusableView : MonoBehaviour
    {
        internal ViewManager Manager { get; set; }

        internal string PrefabName { get; set; }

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

        /// <summary>
        /// A view that no manager made stays inactive where it is.
        /// </summary>
        internal void Release()
        {
            if (Manager != null)
            {
                Manager.AddReusableView(this);
            }
        }
    }
}
