/*
 * Keeps a UI RectTransform on a target transform's world position plus an offset, updating in
 * every LateUpdate. When the target is null or inactive in the hierarchy, it destroys its own
 * object unless DestroyIfTargetLost is off, in which case it stays where it last was.
 */
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// Works for RectTransform attached to a target in a UI/View
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class FollowRectTransformUIObject : MonoBehaviour, IFollowUIObject
    {
        [SerializeField]
        private Vector3 _offset = Vector3.zero;

        private bool _destroyIfTargetLost = true;

        private RectTransform _rectTransform;

        public Transform TargetTransform{ private get; set; }

        public Vector3 Offset
        {
            get
            {
                return _offset;
            }

            set
            {
                // Changing the offset repositions at once instead of waiting for the next
                // LateUpdate; assigning the same value does nothing.
                if(value != _offset)
                {
                    _offset = value;
                    UpdatePosition();
                }
            }
        }

        public Vector3 WorldSpaceOffset{ private get; set; }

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

        private RectTransform RectTransform
        {
            get
            {
                if(_rectTransform == null)
                {
                    _rectTransform = GetComponent<RectTransform>();
                }

                return _rectTransform;
            }
        }

        private void LateUpdate()
        {
            UpdatePosition();
        }

        private void UpdatePosition()
        {
            if(TargetTransform == null || TargetTransform.gameObject.activeInHierarchy == false)
            {
                if(DestroyIfTargetLost)
                {
                    Destroy(gameObject);
                }
                return;
            }

            // The offset is added in world space with no camera projection, so this only lines up
            // when the target and the UI share the same space.
            RectTransform.position = TargetTransform.position + Offset;

        }
    }
}
