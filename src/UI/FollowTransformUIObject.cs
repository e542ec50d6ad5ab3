/*
 * Pins a UI element over a world-space transform by projecting the target through the main camera
 * onto the parent canvas in every LateUpdate. It finds its canvas lazily and destroys itself when
 * none is found. When the target is lost it calls targetLostCallback and may destroy itself.
 * Optional settings copy the target's rotation and scale the element with camera zoom, and the
 * screen size, refreshed on orientation changes, only serves to skip points far off screen.
 */
using System;
using UnityEngine;

namespace Belsavel.UI
{
    public class FollowTransformUIObject : MonoBehaviour, IFollowUIObject
    {
        //@note: the screen width/height will be changed when device orientation is changed
        private int _screenWidth;
        private int _screenHeight;

        private Canvas _uiCanvas;
        private RectTransform _canvasRect;

	    /// <summary>
	    /// Read in UpdatePosition: zoomBaseScale multiplies the zoom-derived scale, and zoomLimit
	    /// caps it only when hasZoomLimit is set.
	    /// </summary>
	    public bool changeScaleWhenZoom;
        public float zoomBaseScale;
        public bool followRotation;
        public Action targetLostCallback;
        public bool hasZoomLimit;
        public float zoomLimit;

        [SerializeField]
        private Vector3 _offset;

        [SerializeField]
        private Vector3 _worldSpaceOffset;

        [SerializeField]
        private bool _destroyIfTargetLost = true;

        public Transform TargetTransform{ private get; set; }

        public Vector3 Offset
        {
            get
            {
                return _offset;
            }

            set
            {
                if(value != _offset)
                {
                    _offset = value;
                    UpdatePosition();
                }
            }
        }

        public Vector3 WorldSpaceOffset
        {
            get
            {
                return _worldSpaceOffset;
            }
            set
            {
                if(value != _worldSpaceOffset)
                {
                    _worldSpaceOffset = value;
                    UpdatePosition();
                }
            }
        }

        public bool DestroyIfTargetLost
        {
            get
            {
                return _destroyIfTargetLost;
            }

            set
            {
                _destroyIfTargetLost = value;
            }
        }
        
        void Awake()
        {
            RefreshScreenSize();
            // Subscribed in Awake and removed in OnDestroy, so the cached screen size follows
            // rotations for the component's whole lifetime.
            Singleton<DeviceOrientationEventManager>.Instance.DeviceOrientationChanged += RefreshScreenSize;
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
            UpdatePosition();
        }
        
        void OnDestroy()
        {
            Singleton<DeviceOrientationEventManager>.Instance.DeviceOrientationChanged -= RefreshScreenSize;
        }
        
        private void RefreshScreenSize()
        {
             _screenWidth = Screen.width;
             _screenHeight = Screen.height;
        }

        private void UpdatePosition()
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
            
            //@note: fix for iOS8 crash
            if(_uiCanvas == null || _canvasRect == null)
            {
                // Without a canvas there is nowhere to project to, so the element is destroyed in
                // the same frame the lookup fails.
                Destroy(gameObject);
                return;
            }

            // With DestroyIfTargetLost off, the callback fires again on every frame the target
            // stays lost, because nothing here clears the target.
            if(TargetTransform == null || TargetTransform.gameObject.activeInHierarchy == false)
            {
                if(targetLostCallback != null)
                {
                    targetLostCallback();
                }
                if(DestroyIfTargetLost)
                {
                    Destroy(gameObject);
                }
                return;
            }
            
            //@note: fix for iOS6 null pointer
            if(Camera.main == null)
            {
                return;
            }

            var worldPoint = TargetTransform.position + _worldSpaceOffset;
            
            Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, worldPoint);
            // Points more than one screen width or height past an edge are skipped and the element
            // keeps its last placement, e.g. on a 1080-wide screen x below -1080 or above 2160.
            if(IsOutsideSafeScreenBounds(screenPoint))
            {
                return;
            }

            // Projects a point one world unit to the camera's right of the target; below, it
            // measures how many screen pixels one world unit covers.
            Vector2 rightUnitScreenPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, TargetTransform.position + Camera.main.transform.right);
            Vector3 tmpPoint;
            if(RectTransformUtility.ScreenPointToWorldPointInRectangle(_canvasRect, screenPoint, _uiCanvas.worldCamera, out tmpPoint))
            {
                transform.position = tmpPoint + _offset;
                if(followRotation)
                {
                     transform.rotation = TargetTransform.rotation;
                }

                if(changeScaleWhenZoom)
                {
                    // Scale is that pixel span as a fraction of the screen times zoomBaseScale,
                    // e.g. a 108-pixel horizontal span on a 1080-wide screen gives 0.1, so
                    // zoomBaseScale 10 yields scale 1; zooming in widens the span and grows the
                    // element.
                    Vector2 deltaScreenPos = rightUnitScreenPoint - screenPoint;
                    Vector2 normalizedDeltaScreenPos = new Vector2(deltaScreenPos.x / Screen.width, deltaScreenPos.y / Screen.height);
                    float scale = normalizedDeltaScreenPos.magnitude * zoomBaseScale;
                    if(hasZoomLimit)
                    {
                        scale = Mathf.Min(zoomLimit, scale);
                    }
                    transform.localScale = new Vector3(scale, scale, scale);
                }
            }
        }

        private bool IsOutsideSafeScreenBounds(Vector2 screenPoint)
        {
            return screenPoint.x < -_screenWidth || screenPoint.x > _screenWidth * 2f || screenPoint.y < -_screenHeight || screenPoint.y > _screenHeight * 2f;
        }
    }

}
