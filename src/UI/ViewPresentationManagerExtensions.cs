using System;

namespace Belsavel.UI
{
    public static class ViewPresentationManagerExtensions
    {
        /// <summary>
        /// Queues the action that shows a view. The view controller removes the same action when
        /// the view is dismissed.
        /// </summary>
        public static void Push(this ViewPresentationManager manager, Action show, ViewPresentation type)
        {
            manager.AddPresentation(show, type);
        }

        public static void Remove(this ViewPresentationManager manager, Action show)
        {
            manager.RemovePresentation(show);
        }
    }
}
