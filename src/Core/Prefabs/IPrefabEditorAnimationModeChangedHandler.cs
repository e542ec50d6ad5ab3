/*
 * Extends IEventSystemHandler, so Unity's ExecuteEvents can deliver OnAnimationModeChanged to it.
 */
using UnityEngine.EventSystems;

namespace Belsavel.Core.Prefabs
{
    public interface IPrefabEditorAnimationModeChangedHandler : IEventSystemHandler
    {
        void OnAnimationModeChanged();
    }
}
