/*
 * Turns this object each frame about the Z axis so the side chosen as forward points at the target
 * RectTransform; nothing happens while the target is null.
 */
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.UI
{
    /// <summary>
    /// Works for RectTransform attached to a target in a UI/View
    /// </summary>
    public class RotateTowardsRectTransform : MonoBehaviour
    {
        [SerializeField]
        private RectTransform _target;

        [SerializeField]
        private Direction _forward = Direction.RIGHT;

        public RectTransform Target
        {
            get
            {
                return _target;
            }

            set
            {
                _target = value;
            }
        }

        void Update()
        {
            if(Target != null)
            {
                Vector3 direction = Target.position - this.transform.position;
                // Atan2 gives the direction's angle from the positive X axis, which suits a RIGHT
                // forward; the switch offsets it for other sides, e.g. a target straight above
                // gives 90 degrees, and an UP forward subtracts 90 to reach 0.
                float rotationAngle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                switch(_forward)
                {
                    case Direction.UP:
                        rotationAngle -= 90.0f;
                        break;

                    case Direction.DOWN:
                        rotationAngle += 90.0f;
                        break;

                    case Direction.LEFT:
                        rotationAngle += 180.0f;
                        break;
                }
                this.transform.rotation = Quaternion.AngleAxis(rotationAngle, Vector3.forward);
            }
        }
    }
}
