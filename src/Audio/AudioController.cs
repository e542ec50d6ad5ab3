using System.Collections;
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.Audio
{
    /// <summary>
    /// Plays the background music and the sound effects, loaded by file name ("B2bg.ogg"). The
    /// player's volume settings (0 to 1, default 1) are kept in PlayerPrefs: at 0 the music is
    /// stopped and no effect is played.
    /// </summary>
    public class AudioController : Singleton<AudioController>
    {
        public const string kMusicVolumeKey = "MusicVolume";
        public const string kSFXVolumeKey = "SFXVolume";

        private AudioSource _musicSource;
        private AudioSource _sfxSource;
        private string _musicFileName;

        private void Awake()
        {
            _musicSource = gameObject.AddComponent<AudioSource>();
            _sfxSource = gameObject.AddComponent<AudioSource>();
            UpdateMusicVolumeWithUserSettings();
            UpdateSFXVolumeWithUserSettings();
        }

        /// <summary>
        /// Makes fileName the background music. loadAsync loads the clip over the next frames
        /// instead of at once. When fileName is already the music, it goes on playing unless
        /// restart is set.
        /// </summary>
        public void PlayBGMusic(string fileName, bool loop, bool loadAsync, bool restart)
        {
            _musicSource.loop = loop;
            if (fileName == _musicFileName && !restart)
            {
                return;
            }

            _musicFileName = fileName;
            _musicSource.Stop();
            _musicSource.clip = null;
            AssetLoadRequest request = AssetManager.Instance.LoadAsset(fileName, loadAsync);
            if (request.IsFinished)
            {
                SetMusicClip(fileName, request);
            }
            else
            {
                StartCoroutine(WaitForMusicClip(fileName, request));
            }
        }

        public void UpdateMusicVolumeWithUserSettings()
        {
            _musicSource.volume = PlayerPrefs.GetFloat(kMusicVolumeKey, 1f);
            RefreshMusic();
        }

        public void UpdateSFXVolumeWithUserSettings()
        {
            _sfxSource.volume = PlayerPrefs.GetFloat(kSFXVolumeKey, 1f);
        }

        public void PlaySFX(string fileName)
        {
            PlaySFX(fileName, 1f, 0f);
        }

        /// <summary>
        /// volume scales the effects volume setting; the effect starts after delay seconds.
        /// </summary>
        public void PlaySFX(string fileName, float volume, float delay)
        {
            if (_sfxSource.volume <= 0f || volume <= 0f)
            {
                return;
            }

            AudioClip clip = AssetManager.Instance.LoadAsset(fileName, false).Asset<AudioClip>();
            if (clip == null)
            {
                Debug.LogWarning("AudioController: no sound " + fileName);
            }
            else if (delay > 0f)
            {
                StartCoroutine(PlaySFXAfter(clip, volume, delay));
            }
            else
            {
                _sfxSource.PlayOneShot(clip, volume);
            }
        }

        private IEnumerator WaitForMusicClip(string fileName, AssetLoadRequest request)
        {
            yield return request;
            SetMusicClip(fileName, request);
        }

        /// <summary>
        /// A clip that arrives after another music was asked for is dropped.
        /// </summary>
        private void SetMusicClip(string fileName, AssetLoadRequest request)
        {
            if (fileName != _musicFileName)
            {
                return;
            }

            AudioClip clip = request.Asset<AudioClip>();
            if (clip == null)
            {
                Debug.LogWarning("AudioController: no music " + fileName);
                return;
            }
            _musicSource.clip = clip;
            RefreshMusic();
        }

        private void RefreshMusic()
        {
            if (_musicSource.volume <= 0f)
            {
                _musicSource.Stop();
            }
            else if (_musicSource.clip != null && !_musicSource.isPlaying)
            {
                _musicSource.Play();
            }
        }

        private IEnumerator PlaySFXAfter(AudioClip clip, float volume, float delay)
        {
            yield return new WaitForSeconds(delay);
            _sfxSource.PlayOneShot(clip, volume);
        }
    }
}
