/*
 * Receives pointer down and up, and the begin, drag and end phases of dragging a UI object, each
 * with Unity's PointerEventData.
 */
using UnityEngine.EventSystems;

namespace Belsavel.Game
{
    public interface IDragUIObjectListener
    {
        void OnPointerDown(PointerEventData eventData);
        void OnUIObjectBeginDrag(PointerEventData eventData);
        void OnUIObjectDrag(PointerEventData eventData);
        void OnUIObjectEndDrag(PointerEventData eventData);
        void OnPointerUp(PointerEventData eventData);
    }
}
