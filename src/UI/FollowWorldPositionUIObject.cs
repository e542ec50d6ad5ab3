/*
 * Places a UI element over a fixed world position rather than a transform. In each LateUpdate it
 * projects that position through the main camera onto the parent canvas and adds a canvas-space
 * offset. The canvas is looked up again whenever it is missing, and the element destroys itself if
 * none is found.
 */
using UnityEngine;

namespace Belsavel.UI
{
    public class FollowWorldPositionUIObject : MonoBehaviour
    {
        [SerializeField]
        private Vector3 _offset;

        private Canvas _uiCanvas;
        private RectTransform _canvasRect;

        /// <summary>
        /// Until it is assigned, this defaults to the world origin, so the element tracks that
        /// point.
        /// </summary>
        public Vector3 WorldPosition{ private get; set; }
        
        public Vector3 Offset
        {
            get
            {
                return _offset;
            }

            set
            {
                _offset = value;
            }
		}

        void Start()
        {
            _uiCanvas = GetComponentInParent<Canvas>();
            if(_uiCanvas != null)
            {
                _canvasRect = _uiCanvas.transform as RectTransform;
            }
        }

        void LateUpdate()
        {
            // On some reconstructions, the canvas still exist but our icon is not within the canvas.
            if(_uiCanvas == null)
            {
                _uiCanvas = GetComponentInParent<Canvas>();
                if(_uiCanvas != null)
                {
                    _canvasRect = _uiCanvas.transform as RectTransform;
                }
            }

            if(_uiCanvas == null || _canvasRect == null)
            {
                Destroy(gameObject);
                return;
            }
            
            var worldPoint = this.WorldPosition;
            
            Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, worldPoint);
            
            Vector3 tmpPoint;
            // The element only moves when the screen point hits the canvas plane; otherwise it
            // keeps its previous position.
            if(RectTransformUtility.ScreenPointToWorldPointInRectangle(_canvasRect, screenPoint, _uiCanvas.worldCamera, out tmpPoint))
            {
                transform.position = tmpPoint + _offset;
            }
        }
    }

}
