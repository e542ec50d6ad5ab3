using System.Collections.Generic;

namespace Belsavel.GameModes
{
    /// <summary>
    /// One item is being moved, rotated, stored or sold. Besides the item's own listeners, the
    /// listeners added here hear every edit session.
    /// </summary>
    public class EditableItemEditMode : GameMode
    {
        private static readonly List<IGameModeListener> _staticListeners = new List<IGameModeListener>();

        public static void AddListener(IGameModeListener<EditableItemEditMode> listener)
        {
            if (!_staticListeners.Contains(listener))
            {
                _staticListeners.Add(listener);
            }
        }

        public static void RemoveListener(IGameModeListener<EditableItemEditMode> listener)
        {
            _staticListeners.Remove(listener);
        }

        protected override IEnumerable<IGameModeListener> StaticListeners
        {
            get { return _staticListeners; }
        }
    }
}
