using System;
using System.Collections.Generic;
using Belsavel.Core.GameContext;

namespace Belsavel.Core.Initialization
{
    /// <summary>
    /// The start that the app's scenes share: it loads the game data. On its first frame, after
    /// every start object's Awake (so AppInit has subscribed and set the model loader), it creates
    /// the GameContextController, which runs the loader on its own first frame. OnSharedInitFinished
    /// is raised once, when the loaded game context has arrived.
    /// </summary>
    public class SharedInit : Singleton<SharedInit>
    {
        public static event Action OnSharedInitFinished = delegate { };

        private bool _isLoading;

        private void Start()
        {
            _isLoading = true;
            GameContextController.OnGameContextUpdated += HandleGameContextUpdated;
            GameContextController gameContextController = GameContextController.Instance;
        }

        protected override void OnDestroy()
        {
            StopLoading();
            base.OnDestroy();
        }

        private void HandleGameContextUpdated(Dictionary<string, object> updatedKeys)
        {
            StopLoading();
            OnSharedInitFinished();
        }

        private void StopLoading()
        {
            if (_isLoading)
            {
                _isLoading = false;
                GameContextController.OnGameContextUpdated -= HandleGameContextUpdated;
            }
        }
    }
}
