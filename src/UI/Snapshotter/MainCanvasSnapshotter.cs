// Files of Belsavel.Game name the class as Snapshotter.MainCanvasSnapshotter with only
// "using Belsavel.UI;", which does not bring in a namespace: this alias lets that form find it.
global using Snapshotter = Belsavel.UI.Snapshotter;

using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.UI.Snapshotter
{
    /// <summary>
    /// Puts a still picture of the screen behind the views and pauses the main camera, which
    /// draws nothing meanwhile. Each PauseAndDisplay is undone by the SnapshotRemovalBehavior of
    /// the dialog shown over it; the picture goes when the last one is dismissed.
    /// </summary>
    public class MainCanvasSnapshotter : MonoBehaviour
    {
        private static MainCanvasSnapshotter _instance;

        private int _pauseCount;
        private Camera _pausedCamera;
        private int _cullingMask;

        public static void PauseAndDisplay()
        {
            if (_instance == null)
            {
                var snapshot = new GameObject("MainCanvasSnapshot", typeof(RectTransform));
                // Drawn under the canvases of the view managers.
                snapshot.AddComponent<Canvas>().sortingOrder = -1;
                snapshot.AddComponent<RawImage>().texture = new Texture2D(Screen.width, Screen.height);
                _instance = snapshot.AddComponent<MainCanvasSnapshotter>();
                _instance.PauseCamera();
            }
            _instance._pauseCount++;
        }

        internal static void RemoveAndUnpause()
        {
            if (_instance == null || --_instance._pauseCount > 0)
            {
                return;
            }

            if (_instance._pausedCamera != null)
            {
                _instance._pausedCamera.cullingMask = _instance._cullingMask;
            }
            Destroy(_instance.gameObject);
            _instance = null;
        }

        private void PauseCamera()
        {
            _pausedCamera = Camera.main;
            if (_pausedCamera != null)
            {
                _cullingMask = _pausedCamera.cullingMask;
                _pausedCamera.cullingMask = 0;
            }
        }
    }
}
