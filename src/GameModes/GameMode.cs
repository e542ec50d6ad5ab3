using System;
using System.Collections.Generic;
using System.Linq;

namespace Belsavel.GameModes
{
    /// <summary>
    /// A mode of the board (playing, designing, editing one item...). At most one runs at a time,
    /// switched by the GameModeManager. Each mode instance keeps the listeners it was enabled with;
    /// a mode type may add listeners of its own (StaticListeners) and raise its own events.
    /// </summary>
    public abstract class GameMode
    {
        private readonly List<IGameModeListener> _listeners = new List<IGameModeListener>();

        public static bool IsActive(Type gameModeType)
        {
            GameMode current = Singleton<GameModeManager>.Instance.CurrentGameMode;
            return current != null && gameModeType.IsInstanceOfType(current);
        }

        public static bool IsActive<T>() where T : GameMode
        {
            return IsActive(typeof(T));
        }

        /// <summary>Listeners registered with the mode type rather than passed in when it is enabled.</summary>
        protected virtual IEnumerable<IGameModeListener> StaticListeners
        {
            get { return Enumerable.Empty<IGameModeListener>(); }
        }

        /// <summary>Runs after the listeners' DidEnterGameMode.</summary>
        protected virtual void OnDidEnter()
        {
        }

        /// <summary>Runs after the listeners' WillLeaveGameMode.</summary>
        protected virtual void OnWillLeave()
        {
        }

        internal void Enter(IEnumerable<IGameModeListener> listeners)
        {
            AddListeners(listeners);
            Send(Listeners, l => l.WillEnterGameMode());
            Singleton<GameModeManager>.Instance.CurrentGameMode = this;
            Send(Listeners, l => l.DidEnterGameMode());
            OnDidEnter();
        }

        /// <summary>
        /// The mode is enabled again while it runs: its listeners get the reenter pair, and the
        /// listeners new to it get the enter pair instead.
        /// </summary>
        internal void Reenter(IEnumerable<IGameModeListener> listeners)
        {
            List<IGameModeListener> existing = Listeners;
            List<IGameModeListener> added = AddListeners(listeners);
            Send(existing, l => l.WillReenterGameMode());
            Send(added, l => l.WillEnterGameMode());
            Send(existing, l => l.DidReenterGameMode());
            Send(added, l => l.DidEnterGameMode());
        }

        internal void Leave()
        {
            List<IGameModeListener> listeners = Listeners;
            Send(listeners, l => l.WillLeaveGameMode());
            OnWillLeave();
            Singleton<GameModeManager>.Instance.CurrentGameMode = null;
            Send(listeners, l => l.DidLeaveGameMode());
            foreach (IGameModeListener listener in _listeners)
            {
                listener.IsSubscribed = false;
            }
            _listeners.Clear();
        }

        private List<IGameModeListener> Listeners
        {
            get { return _listeners.Union(StaticListeners).ToList(); }
        }

        private List<IGameModeListener> AddListeners(IEnumerable<IGameModeListener> listeners)
        {
            List<IGameModeListener> added = new List<IGameModeListener>();
            foreach (IGameModeListener listener in listeners ?? Enumerable.Empty<IGameModeListener>())
            {
                if (listener == null || _listeners.Contains(listener))
                {
                    continue;
                }
                _listeners.Add(listener);
                listener.IsSubscribed = true;
                // A listener the mode type already has is not new to it.
                if (!StaticListeners.Contains(listener))
                {
                    added.Add(listener);
                }
            }
            return added;
        }

        /// <summary>A listener whose component was destroyed meanwhile is skipped.</summary>
        private static void Send(List<IGameModeListener> listeners, Action<IGameModeListener> call)
        {
            foreach (IGameModeListener listener in listeners)
            {
                if (listener is UnityEngine.Object unityObject && unityObject == null)
                {
                    continue;
                }
                call(listener);
            }
        }
    }
}
