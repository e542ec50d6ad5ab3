/*
 * Turns a press on a UI element into a hold. Pointer down starts a coroutine that waits HoldDelay
 * seconds and then calls the listener's OnBeginHold; a drag or pointer up cancels it. OnEndHold is
 * sent only if the hold had actually begun, so a quick tap produces no listener calls.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Belsavel.UI
{
    public class HoldHandler : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        public float HoldDelay{ private get; set; }

        // The listener is responsible for the memory management of this object
        public IHoldHandler Listener{ private get; set; }

        private bool _isHolding;

        public void OnPointerDown(PointerEventData eventData)
        {
            _isHolding = false;
            StartCoroutine(StartHoldAfterDelay());
        }

        public void OnDrag(PointerEventData eventData)
        {
            CancelHold();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            CancelHold();
        }

        private void StartHold()
        {
            _isHolding = true;
            if(Listener != null)
            {
                Listener.OnBeginHold();
            }
        }

        private void CancelHold()
        {
            // Each pointer down starts its own timer; this stops all of them, so no OnBeginHold
            // arrives after a cancel.
            StopAllCoroutines();
            if(_isHolding == true)
            {
                _isHolding = false;
                if(Listener != null)
                {
                    Listener.OnEndHold();
                }
            }
        }

        private IEnumerator StartHoldAfterDelay()
        {
            yield return new WaitForSeconds(HoldDelay);
            StartHold();
        }
    }
}
