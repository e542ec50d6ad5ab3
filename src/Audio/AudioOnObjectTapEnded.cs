using UnityEngine;

namespace Belsavel.Audio
{
    /// <summary>
    /// Plays AudioFilename as a sound effect when a tap on its object ends.
    /// </summary>
    public class AudioOnObjectTapEnded : MonoBehaviour
    {
        public string AudioFilename;

        private void OnObjectTapEnded()
        {
            if (!string.IsNullOrEmpty(AudioFilename))
            {
                AudioController.Instance.PlaySFX(AudioFilename);
            }
        }
    }
}
