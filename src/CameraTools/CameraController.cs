using System;
using System.Collections;
using UnityEngine;

namespace Belsavel.CameraTools
{
    /// <summary>
    /// The board camera. Its layer mask chooses the layers that taps reach (edit modes narrow it to
    /// the ground or the walls). Moves of the camera raise OnCameraMoveStarted and OnCameraMoveEnded.
    /// </summary>
    public class CameraController : MonoBehaviour
    {
        private const float kMoveDuration = 0.5f;

        public static event Action OnCameraMoveStarted = delegate {};
        public static event Action OnCameraMoveEnded = delegate {};

        private static LayerMask _layerMask = ~LayerMask.GetMask("Ignore Raycast");

        private Coroutine _move;

        public static LayerMask GetLayerMask()
        {
            return _layerMask;
        }

        public static void SetLayerMask(LayerMask layerMask)
        {
            _layerMask = layerMask;
        }

        /// <summary>Whether a tap on an object of that layer reaches it.</summary>
        internal static bool ReachesLayer(int layer)
        {
            return (_layerMask & (1 << layer)) != 0;
        }

        /// <summary>
        /// Glides the camera sideways, keeping its distance, until the point is at the middle of the
        /// view. A move under way is replaced.
        /// </summary>
        internal void CenterOn(Vector3 worldPoint)
        {
            Vector3 local = transform.InverseTransformPoint(worldPoint);
            Vector3 destination = transform.position + transform.right * local.x + transform.up * local.y;
            if (_move != null)
            {
                StopCoroutine(_move);
            }
            else
            {
                OnCameraMoveStarted();
            }
            _move = StartCoroutine(Move(transform.position, destination));
        }

        private IEnumerator Move(Vector3 from, Vector3 to)
        {
            for (float t = 0f; t < kMoveDuration; t += Time.deltaTime)
            {
                transform.position = Vector3.Lerp(from, to, t / kMoveDuration);
                yield return null;
            }
            transform.position = to;
            _move = null;
            OnCameraMoveEnded();
        }
    }
}
