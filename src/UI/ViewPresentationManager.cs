using System;
using System.Collections.Generic;

namespace Belsavel.UI
{
    /// <summary>
    /// Presents views one after another. A view controller pushes the action that shows its view
    /// (ViewPresentationManagerExtensions.Push) and removes the same action when its view is
    /// dismissed. An Immediate presentation is shown at once. A Background one waits until the
    /// manager is initialized and every presentation shown before it has been removed.
    /// </summary>
    public class ViewPresentationManager : Singleton<ViewPresentationManager>
    {
        private readonly List<Action> _shown = new List<Action>();
        private readonly List<Action> _waiting = new List<Action>();
        private bool _isInitialized;

        /// <summary>
        /// Lets Background presentations show. Called once the game's first screen has loaded.
        /// </summary>
        public void Initialize()
        {
            _isInitialized = true;
        }

        internal void AddPresentation(Action show, ViewPresentation type)
        {
            if (type == ViewPresentation.Immediate)
            {
                Show(show);
            }
            else
            {
                _waiting.Add(show);
            }
        }

        /// <summary>
        /// Takes the action off the shown presentations, or else off the waiting ones; an action
        /// not pushed is ignored. Actions are equal when they call the same method on the same
        /// object. The next Background presentation is shown on the next frame.
        /// </summary>
        internal void RemovePresentation(Action show)
        {
            if (!_shown.Remove(show))
            {
                _waiting.Remove(show);
            }
        }

        private void Update()
        {
            if (_isInitialized && _shown.Count == 0 && _waiting.Count > 0)
            {
                Action next = _waiting[0];
                _waiting.RemoveAt(0);
                Show(next);
            }
        }

        private void Show(Action show)
        {
            _shown.Add(show);
            show();
        }
    }
}
