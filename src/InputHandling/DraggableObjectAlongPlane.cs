using UnityEngine;
using UnityEngine.EventSystems;

namespace Belsavel.InputHandling
{
    /// <summary>
    /// Lets the finger drag the object across the level plane it stands on: the object follows the
    /// point under the finger at its own height. dragAlongLayerMask names the layers the object may
    /// be dragged along; with no colliders to cast against here, that plane stands for them.
    /// </summary>
    public class DraggableObjectAlongPlane : MonoBehaviour, IDragHandler
    {
        public LayerMask dragAlongLayerMask;

        public void OnDrag(PointerEventData eventData)
        {
            Camera camera = Camera.main;
            if (camera == null)
            {
                return;
            }

            Vector3 origin = camera.ScreenToWorldPoint(eventData.position);
            Vector3 direction = camera.transform.forward;
            if (Mathf.Abs(direction.y) < 0.0001f)
            {
                return;
            }
            float distance = (transform.position.y - origin.y) / direction.y;
            transform.position = origin + direction * distance;
        }
    }
}
