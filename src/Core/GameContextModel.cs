using Belsavel.Core.GameContext;

namespace Belsavel.Core
{
    /// <summary>
    /// A singleton model fed by one game-context key: the controller hands it the key's message
    /// when the data is present or arrives, and again after each update of the key.
    /// </summary>
    /// <typeparam name="TMessage">The key's message type (may be an interface the message implements).</typeparam>
    /// <typeparam name="TModel">The model class itself.</typeparam>
    public class GameContextModel<TMessage, TModel> : Singleton<TModel>, IGameContextModel where TModel : GameContextModel<TMessage, TModel>
    {
        /// <summary>
        /// The key's current message; null until the data arrives.
        /// </summary>
        public TMessage Data;

        /// <summary>
        /// The game-context key the model is registered under.
        /// </summary>
        public string propertyName;

        private GameContextController _gameContextController;

        /// <summary>
        /// The key used by the one-argument InitGameContextModel.
        /// </summary>
        protected virtual string DefaultKey
        {
            get { return typeof(TModel).Name; }
        }

        /// <summary>
        /// Registers the model under its DefaultKey as user data.
        /// </summary>
        public virtual void InitGameContextModel(GameContextController gc)
        {
            InitGameContextModel(gc, DefaultKey, CacheDataType.User);
        }

        /// <summary>
        /// Registers the model with the controller for the key. A model registered again moves to
        /// the new key.
        /// </summary>
        public void InitGameContextModel(GameContextController gc, string key, CacheDataType cacheDataType, bool cacheOnly = false)
        {
            if (_gameContextController != null)
            {
                _gameContextController.UnregisterGameContextModel(propertyName, SetGameContextData);
            }
            _gameContextController = gc;
            propertyName = key;
            gc.RegisterGameContextModel(key, cacheDataType, cacheOnly, SetGameContextData);
        }

        public virtual bool HasData()
        {
            return Data != null;
        }

        /// <summary>
        /// Called by the controller with the key's message. A message of another type is ignored.
        /// </summary>
        private void SetGameContextData(object data)
        {
            if (data is TMessage)
            {
                Data = (TMessage)data;
                HandleDataUpdated(Data);
            }
        }

        /// <summary>
        /// Called after Data was set from the game context.
        /// </summary>
        protected virtual void HandleDataUpdated(TMessage data)
        {
        }

        protected override void OnDestroy()
        {
            if (_gameContextController != null)
            {
                _gameContextController.UnregisterGameContextModel(propertyName, SetGameContextData);
                _gameContextController = null;
            }
            base.OnDestroy();
        }
    }
}
