using UnityEngine;

namespace Belsavel.CameraTools
{
    /// <summary>
    /// Keeps the camera's height (its zoom) between the two limits, once they are set (a maximum
    /// above zero).
    /// </summary>
    public class CameraBoundaryChecker : MonoBehaviour
    {
        public float cameraMinHeight;
        public float cameraMaxHeight;

        private void LateUpdate()
        {
            if (cameraMaxHeight <= 0f)
            {
                return;
            }
            Vector3 position = transform.position;
            float height = Mathf.Clamp(position.y, cameraMinHeight, cameraMaxHeight);
            if (height != position.y)
            {
                transform.position = new Vector3(position.x, height, position.z);
            }
        }
    }
}
