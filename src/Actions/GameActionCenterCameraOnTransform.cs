using UnityEngine;
using Belsavel.CameraTools;

namespace Belsavel.Actions
{
    /// <summary>Glides the board camera until the transform is at the middle of the view.</summary>
    public class GameActionCenterCameraOnTransform
    {
        private readonly Transform _target;

        public GameActionCenterCameraOnTransform(Transform target)
        {
            _target = target;
        }

        /// <summary>Does nothing without a board camera or once the target is gone.</summary>
        public void Execute()
        {
            CameraController cameraController = Object.FindObjectOfType<CameraController>();
            if (cameraController != null && _target != null)
            {
                cameraController.CenterOn(_target.position);
            }
        }
    }
}
