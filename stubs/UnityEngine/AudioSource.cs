// Stand-in for the Unity engine's AudioSource: nothing is heard. Each sound it starts is written to
// standard output as "Audio: playing NAME ...".
using System.Globalization;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        private bool _playing;
        private float _playStartTime;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;

        /// <summary>From Play until Stop, or until the clip's length has passed when it does not loop.</summary>
        public bool isPlaying { get { return _playing && clip != null && (loop || Time.time - _playStartTime < clip.length); } }

        public void Play()
        {
            if (clip == null) return;
            _playing = true;
            _playStartTime = Time.time;
            Debug.Log("Audio: playing " + clip.name + (loop ? " (loop)" : "") + " at volume " + Format(volume));
        }

        public void Stop() { _playing = false; }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            Debug.Log("Audio: playing " + clip.name + " once at volume " + Format(volume * volumeScale));
        }

        private static string Format(float value) { return value.ToString("0.##", CultureInfo.InvariantCulture); }
    }
}
