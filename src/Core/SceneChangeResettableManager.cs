using UnityEngine;

namespace Belsavel.Core
{
    /// <summary>
    /// When a scene has loaded, tells every active ISceneChangeResettable component to clear the
    /// state that must not carry over. It does nothing until initialized.
    /// </summary>
    public class SceneChangeResettableManager : Singleton<SceneChangeResettableManager>
    {
        private bool _initialized;

        public void Initialize()
        {
            // Kept across scene loads, so that it is there when the next scene has loaded.
            DontDestroyOnLoad(gameObject);
            _initialized = true;
        }

        private void OnLevelWasLoaded(int level)
        {
            if (!_initialized)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>())
            {
                ISceneChangeResettable resettable = behaviour as ISceneChangeResettable;
                if (resettable != null)
                {
                    resettable.ResetOnSceneChange();
                }
            }
        }
    }
}
