using Belsavel.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.UI
{
    /// <summary>
    /// A text with an optional icon that plays its TweenController once (one second by default)
    /// and then destroys itself.
    /// </summary>
    public class FloatingTextView : MonoBehaviour
    {
        [SerializeField]
        private FontController _label;

        [SerializeField]
        private Image _icon;

        public void Configure(string text, string iconName)
        {
            _label.text = text;
            _icon.gameObject.SetActive(!string.IsNullOrEmpty(iconName));
            if(!string.IsNullOrEmpty(iconName))
            {
                _icon.AsyncLoadSprite(iconName);
            }
        }

        public void Play()
        {
            gameObject.GetOrAddComponent<TweenController>().PlayOneShot(delegate ()
            {
                Destroy(gameObject);
            });
        }
    }
}
