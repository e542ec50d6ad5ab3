using Belsavel.Audio;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// The settings dialog's music and sound toggles. They show the player's volume settings, and
    /// turning one off or on sets its volume to 0 or 1.
    /// </summary>
    public class SettingsView : MonoBehaviour
    {
        [SerializeField]
        private Toggle _musicToggle;

        [SerializeField]
        private Toggle _soundToggle;

        private void Awake()
        {
            _musicToggle.isOn = PlayerPrefs.GetFloat(AudioController.kMusicVolumeKey, 1f) > 0f;
            _soundToggle.isOn = PlayerPrefs.GetFloat(AudioController.kSFXVolumeKey, 1f) > 0f;
        }

        public void OnMusicToggled(bool isOn)
        {
            PlayerPrefs.SetFloat(AudioController.kMusicVolumeKey, isOn ? 1f : 0f);
            AudioController.Instance.UpdateMusicVolumeWithUserSettings();
        }

        public void OnSoundToggled(bool isOn)
        {
            PlayerPrefs.SetFloat(AudioController.kSFXVolumeKey, isOn ? 1f : 0f);
            AudioController.Instance.UpdateSFXVolumeWithUserSettings();
        }
    }
}
